/*
 * Turns this object once at start to face Target; nothing rotates it afterwards.
 */
using UnityEngine;

namespace Crosstales.Lab.Rollerball
{
    public class LookAt : MonoBehaviour
    {
        public Transform Target;
        public Vector3 old;

        void Start()
        {
            transform.LookAt(Target);
        }

        void Update()
        {
        }
    }
}
