/*
 * Any collision with an object tagged "Player" fails the run, whatever the current state.
 */
using UnityEngine;

namespace Crosstales.Games.LD36
{
    public class KillController : MonoBehaviour
    {

        void OnCollisionEnter(Collision collision)
        {
            if (collision.transform.tag.Equals("Player"))
            {
                Context.Data.State = State.Failed;
            }
        }
    }
}
