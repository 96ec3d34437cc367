// Stand-in for the Beautiful Transitions plug-in: a transition shows or hides its GameObject at
// once, with no animation.
namespace FlipWebApps.BeautifulTransitions.Scripts.Transitions.GameObject
{
    public class TransitionGameObjectBase : UnityEngine.MonoBehaviour
    {
        public void TransitionIn()
        {
            gameObject.SetActive(true);
        }

        public void TransitionOut()
        {
            gameObject.SetActive(false);
        }
    }
}
