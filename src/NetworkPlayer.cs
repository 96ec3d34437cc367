using UnityEngine;
using System.Collections.Generic;

namespace Crosstales.Games.LD36
{
    /// <summary>
    /// A multiplayer participant: whether it has drawn, and the vertices of its drawing.
    /// </summary>
    public class NetworkPlayer : MonoBehaviour
    {
        public bool Drawed;
        public List<Vector3> Positions = new List<Vector3>();
        public List<Vector2> Positionsv2 = new List<Vector2>();
        public List<float> posx = new List<float>();
        public List<float> posy = new List<float>();
    }
}
