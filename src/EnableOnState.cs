/*
 * Each frame, activates every listed object while the state equals ActiveState and deactivates it
 * otherwise.
 */
using UnityEngine;

namespace Crosstales.Games.LD36
{
    public class EnableOnState : MonoBehaviour
    {
        public State ActiveState;
        public GameObject[] GameObjects;


        void Update()
        {
            foreach (GameObject obj in GameObjects)
            {
                obj.SetActive(Context.Data.State == ActiveState);

            }
        }


    }
}
