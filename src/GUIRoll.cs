using UnityEngine;

namespace Crosstales.Games.LD36
{
    /// <summary>
    /// Shows the roll canvas only during Roll.
    /// </summary>
    public class GUIRoll : MonoBehaviour
    {

        public GameObject RollCanvas;

        // Update is called once per frame
        void Update()
        {
            RollCanvas.SetActive(Context.Data.State == State.Roll);
        }
    }
}
