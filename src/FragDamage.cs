/*
 * Drives state changes on contact. Entering a "target" trigger in Play finishes the run, and
 * touching "start" in Roll moves to Prepare.
 */
using UnityEngine;

namespace Crosstales.Games.LD36
{
    public class FragDamage : MonoBehaviour
    {

        void OnTriggerEnter(Collider collision)
        {
            if (Context.Data.State == State.Play)
            {
                if (collision.transform.tag.Equals(Tag.target.ToString()))
                {
                    Context.Data.State = State.Finished;
                }
            }
        }

        void OnCollisionEnter(Collision collision)
        {
            if (Context.Data.State == State.Roll)
            {

                if (collision.transform.tag.Equals(Tag.start.ToString()))
                {
                    Context.Data.State = State.Prepare;
                }


            }
            else
            {
                // In every state except Roll, each collision sends Damage(1) to the other object;
                // SendMessageOptions.DontRequireReceiver means objects without a handler are
                // ignored.
                collision.gameObject.SendMessage("Damage", 1f, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
