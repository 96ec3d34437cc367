/*
 * Shows the prepare countdown while in Prepare, rounded to whole seconds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Crosstales.Games.LD36
{
    public class GUIPrepare : MonoBehaviour
    {

        public GameObject PrepareCanvas;
        public AudioSource Source;
        public Text PrepareTime;
        /// <summary>
        /// Never reset, so the prepare sound plays at most once per component lifetime.
        /// </summary>
        private bool played;
        // Update is called once per frame
        void Update()
        {
            if (Context.Data.State == State.Prepare)
            {

                PrepareCanvas.SetActive(true);
                PrepareTime.text = (Constants.PrepareTime - Context.Data.PrepareTimeElapsed).ToString("0");

                if (!played)
                {
                    Source.Play();
                    played = true;
                }

            }
            else
            {
                PrepareCanvas.SetActive(false);
            }
        }
    }
}
