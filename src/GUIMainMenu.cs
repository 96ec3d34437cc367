/*
 * Runs the main menu. It shows and stores the player name, and each Transition method moves one
 * sub-screen in or out through its transition component. The name is put into the input field at
 * Start from Context.Data. When UserNameChanged accepts a name, it writes it back to Context.Data
 * and to PlayerPrefs under "Username". The six transition methods share no state.
 */
using UnityEngine;
using UnityEngine.UI;
using FlipWebApps.BeautifulTransitions.Scripts.Transitions.GameObject;

namespace Crosstales.Games.LD36
{
    public class GUIMainMenu : MonoBehaviour
    {
        public InputField UserName;
        public Text UserNameInvalid;

        public TransitionGameObjectBase MenuScreen;
        public TransitionGameObjectBase TutorialScreen;
        public TransitionGameObjectBase HighscoreScreen;
        public TransitionGameObjectBase CreditsScreen;
        public TransitionGameObjectBase QuitScreen;
        public TransitionGameObjectBase StageScreen;

        void Start()
        {
            UserName.text = Context.Data.Username;
        }

        /// <summary>
        /// The bad-word check reads the input field's text, while the value stored is the userName
        /// argument. A flagged name shows "Invalid name!" and leaves the stored name unchanged. Any
        /// other name clears the message and is saved immediately.
        /// </summary>
        public void UserNameChanged(string userName)
        {
            if (Crosstales.BadWord.BWFManager.Contains(UserName.text, Crosstales.BadWord.ManagerMask.All))
                UserNameInvalid.text = "Invalid name!";
            else
            {
                UserNameInvalid.text = string.Empty;
                Context.Data.Username = userName;
                PlayerPrefs.SetString("Username", Context.Data.Username);
            }
        }

        /// <summary>
        /// Each Transition method moves its screen in by default; pass false to move it out.
        /// </summary>
        public void TransitionMenuScreen(bool transitionIn = true)
        {
            if (transitionIn)
            {
                MenuScreen.TransitionIn();
            }
            else
            {
                MenuScreen.TransitionOut();
            }
        }

        public void TransitionTutorialScreen(bool transitionIn = true)
        {
            if (transitionIn)
            {
                TutorialScreen.TransitionIn();
            }
            else
            {
                TutorialScreen.TransitionOut();
            }
        }

        public void TransitionHighscoreScreen(bool transitionIn = true)
        {
            if (transitionIn)
            {
                HighscoreScreen.TransitionIn();
            }
            else
            {
                HighscoreScreen.TransitionOut();
            }
        }

        public void TransitionCreditsScreen(bool transitionIn = true)
        {
            if (transitionIn)
            {
                CreditsScreen.TransitionIn();
            }
            else
            {
                CreditsScreen.TransitionOut();
            }
        }

        public void TransitionQuitScreen(bool transitionIn = true)
        {
            if (transitionIn)
            {
                QuitScreen.TransitionIn();
            }
            else
            {
                QuitScreen.TransitionOut();
            }
        }

        public void TransitionStageScreen(bool transitionIn = true)
        {
            if (transitionIn)
            {
                StageScreen.TransitionIn();
            }
            else
            {
                StageScreen.TransitionOut();
            }
        }
    }
}
