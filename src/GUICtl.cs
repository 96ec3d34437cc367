/*
 * Draws an immediate-mode overlay each OnGUI pass with the title, version, distance to the start,
 * travelled distance, speeds and an optional logo.
 */
using UnityEngine;

namespace Crosstales.Games.LD36
{
    public class GUICtl : MonoBehaviour
    {

        public Texture Logo;

        public GameObject Ball;
        public GameObject Startplace;

        void OnGUI()
        {
            GUI.Label(new Rect(8, 8, 128, 24), "Roll the wheel");

            GUI.Label(new Rect(8, 32, 128, 24), "Version: " + Constants.GAME_VERSION);
            // Straight-line distance between the two objects minus 2. "#,0.0" gives one decimal
            // with a group separator: 1234.56 shows as 1,234.6.
            GUI.Label(new Rect(8, 104, 256, 24), "Distance to start: " + string.Format("{0:#,0.0}m", (Vector3.Distance(Startplace.transform.position, Ball.transform.position)) - 2));


            GUI.Label(new Rect(8, 128, 256, 24), "Total distance: " + string.Format("{0:#,0.0}m", Context.Data.DistanceTravelled));
            // Multiplying by 3.6 converts m/s to km/h: 5 m/s shows as 18.0.
            GUI.Label(new Rect(8, 152, 256, 24), "Speed: " + string.Format("{0:#,0.0}km/h", Context.Data.CurrentSpeed * 3.6f));
            // Shows 0 until Playtime is positive, which avoids a division by zero.
            GUI.Label(new Rect(8, 176, 256, 24), "Avg. speed: " + string.Format("{0:#,0.0}km/h", Context.Data.Playtime > 0 ? Context.Data.DistanceTravelled / Context.Data.Playtime * 3.6f : 0));

            if (Logo != null)
            {
                // Bottom-right corner with an 8-pixel margin.
                GUI.DrawTexture(new Rect(Screen.width - Logo.width - 8, Screen.height - Logo.height - 8, Logo.width, Logo.height), Logo);
            }
        }
    }
}
