/*
 * Runs the timed parts of the state flow: it starts each run in Draw and moves to Roll when the
 * draw time runs out. It moves Prepare to Play when the prepare time runs out and adds up Playtime
 * while playing. The Roll to Prepare step comes from FragDamage.
 */
using UnityEngine;

namespace Crosstales.Games.LD36
{
    public class GC : MonoBehaviour
    {

        /// <summary>
        /// Clears the per-run values so a reloaded scene starts fresh.
        /// </summary>
        void Start()
        {
            Context.Data.Playtime = 0;
            Context.Data.DistanceTravelled = 0;
            Context.Data.DrawTimeElapsed = 0;
            Context.Data.PrepareTimeElapsed = 0;
            Context.Data.State = State.Draw;
        }

        void Update()
        {
            if (Context.Data.State == State.Draw)
            {
                Context.Data.DrawTimeElapsed += Time.deltaTime;

                if (Context.Data.DrawTimeElapsed > Constants.DrawTime)
                {
                    ConfirmDrawing();
                }

            }
            // The checks run in sequence, so on the frame Prepare turns into Play, that frame's
            // time already counts toward Playtime.
            if (Context.Data.State == State.Prepare)
            {
                Context.Data.PrepareTimeElapsed += Time.deltaTime;

                if (Context.Data.PrepareTimeElapsed > Constants.PrepareTime)
                {
                    Context.Data.State = State.Play;
                }

            }
            if (Context.Data.State == State.Play)
            {
                Context.Data.Playtime += Time.deltaTime;
            }
        }

        /// <summary>
        /// Also callable directly to end drawing before the timer runs out.
        /// </summary>
        public void ConfirmDrawing()
        {
            Context.Data.State = State.Roll;
        }
    }
}
