/*
 * Shows the fail canvas only while the state is Failed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Crosstales.Games.LD36
{
    public class GUIFail : MonoBehaviour
    {

        public GameObject FailCanvas;
        public AudioSource Source;
        /// <summary>
        /// Never reset, so the fail sound plays at most once per component lifetime.
        /// </summary>
        bool played;

        // Update is called once per frame
        void Update()
        {
            if (Context.Data.State == State.Failed)
            {
                FailCanvas.SetActive(true);
                if (!played)
                {
                    Source.Play();
                    played = true;
                }
            }
            else
            {
                FailCanvas.SetActive(false);
            }
        }
    }
}
