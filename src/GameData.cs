/*
 * Plain holder for a run's shared values: state with its previous value, timers, speed, distance,
 * player slots, per-track records and the player name.
 */
using UnityEngine;

namespace Crosstales.Games.LD36
{
    public sealed class GameData
    {
        private State state;
        public State State
        {
            get
            {
                return state;
            }
            // Each assignment records the old value first, even when nothing changes: setting Play
            // while in Play leaves both State and PreviousState at Play.
            set
            {
                PreviousState = state;
                state = value;
            }
        }

        public State PreviousState { get; set; }

        public bool P1;
        public string P1Name;
        public State P1State;

        public bool P2;
        public string P2Name;
        public State P2State;

        public bool P3;
        public string P3Name;
        public State P3State;

        public bool P4;
        public string P4Name;
        public State P4State;

        public string WR1Name;
        /// <summary>
        /// Record scores are in hundred-thousandths of a second, as downloaded; displays divide by
        /// 100000.
        /// </summary>
        public float WR1Score;

        public string WR2Name;
        public float WR2Score;

        public string WR3Name;
        public float WR3Score;


        /// <summary>
        /// Seconds spent in Play, summed by GC each frame.
        /// </summary>
        public float Playtime;

        public float Runtime;

        public int Flags;
        public int FoundFlags;

        public float DistanceTravelled;
        public float CurrentSpeed;


        public GameObject CurrentFlag;
        public float CurrentFlagDistance;

        public float DrawTimeElapsed;
        public float PrepareTimeElapsed;

        public string Username = string.Empty;
    }
}
