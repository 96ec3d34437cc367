/*
 * Scene navigation for UI buttons, loading by build index. Reload restarts the active scene, and
 * the fixed indices 0 to 3 select the menu and the three levels.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Crosstales.Games.LD36
{
    public class GUIControl : MonoBehaviour
    {
        public void Reload()
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }

        public void MainMenu()
        {
            SceneManager.LoadScene(0);
        }

        public void Level01()
        {
            SceneManager.LoadScene(1);
        }

        public void Level02()
        {
            SceneManager.LoadScene(2);
        }

        public void Level03()
        {
            SceneManager.LoadScene(3);
        }

        /// <summary>
        /// Does nothing inside the editor; Application.Quit runs only in a built player.
        /// </summary>
        public void Quit()
        {
            if (Application.isEditor)
            {
            }
            else
            {
                Application.Quit();
            }
        }

    }
}
