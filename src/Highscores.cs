using UnityEngine;
using System.Collections;

namespace Crosstales.Games.LD36
{
    /// <summary>
    /// Fetches the track's leaderboard from URL, one "username|score" entry a line, best first,
    /// and hands it to the DisplayHighscores on this object. A list that can't be had is handed on
    /// as null.
    /// </summary>
    public class Highscores : MonoBehaviour
    {
        public HighscoreType Highscoretype;
        public string URL;

        public void DownloadHighscores()
        {
            StartCoroutine(DownloadHighscoresFromDatabase());
        }

        IEnumerator DownloadHighscoresFromDatabase()
        {
            WWW www = new WWW(URL);
            yield return www;

            Highscore[] highscoreList = null;
            if (string.IsNullOrEmpty(www.error))
            {
                highscoreList = FormatHighscores(www.text);
            }
            else
            {
                Debug.Log("Error downloading highscores: " + www.error);
            }
            GetComponent<DisplayHighscores>().OnHighscoresDownloaded(highscoreList);
        }

        Highscore[] FormatHighscores(string textStream)
        {
            string[] entries = textStream.Split(new char[] { '\n', '\r' }, System.StringSplitOptions.RemoveEmptyEntries);
            Highscore[] highscoreList = new Highscore[entries.Length];

            for (int i = 0; i < entries.Length; i++)
            {
                string[] entryInfo = entries[i].Split('|');
                highscoreList[i] = new Highscore(entryInfo[0], int.Parse(entryInfo[1]));
            }
            return highscoreList;
        }
    }
}
