/*
 * Shows the play canvas with live time and speed while in Play, and keeps its audio running. In
 * every other state the canvas is hidden and the audio stopped.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Crosstales.Games.LD36
{
    public class GUIPlay : MonoBehaviour
    {

        public GameObject PlayCanvas;
        public AudioSource Source;

        public Text ElapsedTime;
        public Text CurrentSpeed;


        // Update is called once per frame
        void Update()
        {
            if (Context.Data.State == State.Play)
            {
                PlayCanvas.SetActive(true);
                ElapsedTime.text = Context.Data.Playtime.ToString("0.000 s");
                CurrentSpeed.text = (Context.Data.CurrentSpeed * 3.6f).ToString("0.0 km/h");

                // Restarted whenever it is not playing, so a clip that ends starts over as long as
                // Play lasts.
                if (!Source.isPlaying)
                {
                    Source.Play();
                }
            }
            else
            {
                PlayCanvas.SetActive(false);

                if (Source.isPlaying)
                {
                    Source.Stop();
                }
            }
        }


    }
}
