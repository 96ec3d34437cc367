/*
 * Fails the run when the body stays nearly still too long. In Roll the check runs at once; in Play
 * it waits until Playtime passes 1 s. Any other state clears the counter.
 */
using UnityEngine;

namespace Crosstales.Games.LD36
{
    public class FailController : MonoBehaviour
    {

        /// <summary>
        /// Seconds the speed has stayed below the limit; any faster frame sets it back to 0.
        /// </summary>
        private float counter;

        void Update()
        {
            if (Context.Data.State == State.Roll || Context.Data.State == State.Play)
            {
                if (Context.Data.State == State.Play)
                {
                    if (Context.Data.Playtime > 1)
                        checkTimeOut();
                }
                else
                {
                    checkTimeOut();
                }

            }
            else
            {
                counter = 0;
            }
        }

        /// <summary>
        /// Fails the run on the first slow frame after counter passes 2 s. At 60 fps, that takes
        /// roughly 121 frames in a row below 0.2.
        /// </summary>
        void checkTimeOut()
        {
            if (Context.Data.CurrentSpeed < 0.2f)
            {
                if (counter > 2f)
                {
                    Context.Data.State = State.Failed;
                    Debug.Log("Failed because of time out: " + Context.Data.Playtime);
                }
                else
                {
                    counter += Time.deltaTime;
                }
            }
            else
            {
                counter = 0;
            }
        }



    }
}
