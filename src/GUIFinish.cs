/*
 * Shows the finish screen in Finished. The rockets appear at once and the canvas after 1 s. The
 * run's time, distance and average speed are shown next to the track's record time, and a sound
 * plays once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Crosstales.Games.LD36
{
    public class GUIFinish : MonoBehaviour
    {
        public GameObject FinishCanvas;
        public AudioSource Source;

        public Text ElapsedTime;
        public Text Travelled;
        public Text AvgSpeed;

        public Text WR;

        public GameObject Rockets;

        public HighscoreType Track;



        bool played;
        /// <summary>
        /// Seconds spent in Finished; it is not reset when the state changes.
        /// </summary>
        float elapsedTime;


        void Update()
        {
            if (Context.Data.State == State.Finished)
            {
                elapsedTime += Time.deltaTime;

                Rockets.SetActive(true);

                if (elapsedTime > 1f)
                {
                    FinishCanvas.SetActive(true);
                }
                ElapsedTime.text = Context.Data.Playtime.ToString("0.000 s");
                Travelled.text = Context.Data.DistanceTravelled.ToString("0.0 m");
                AvgSpeed.text = (Context.Data.DistanceTravelled / Context.Data.Playtime * 3.6f).ToString("0.0 km/h");

                if (Track == HighscoreType.Track1)
                {
                    // Record scores are stored in hundred-thousandths of a second, so 1234567
                    // shows as 12.34567 s.
                    WR.text = Context.Data.WR1Score / 100000 + " s";
                }
                else if (Track == HighscoreType.Track2)
                {
                    WR.text = Context.Data.WR2Score / 100000 + " s";
                }
                else
                {
                    WR.text = Context.Data.WR3Score / 100000 + " s";
                }

                if (!played)
                {
                    Source.Play();
                    played = true;
                }
            }
            else
            {
                Rockets.SetActive(false);
                FinishCanvas.SetActive(false);
            }
        }


    }
}
