/*
 * Shows the draw canvas only in Draw, with the seconds left.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Crosstales.Games.LD36
{
    public class GUIDraw : MonoBehaviour
    {

        public GameObject DrawCanvas;
        public Text DrawTime;

        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if (Context.Data.State == State.Draw)
            {
                DrawCanvas.SetActive(true);
                // Format "0" rounds to whole seconds: with a DrawTime of 10, 3.6 s elapsed shows
                // "6".
                DrawTime.text = (Constants.DrawTime - Context.Data.DrawTimeElapsed).ToString("0");
            }
            else
            {
                DrawCanvas.SetActive(false);
            }
        }
    }
}
