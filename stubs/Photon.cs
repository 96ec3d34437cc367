// Stand-in for the Photon networking plug-in: only the base class that the scripts derive from.
// The networking service itself is not rebuilt.
namespace Photon
{
    public class PunBehaviour : UnityEngine.MonoBehaviour
    {
    }
}
