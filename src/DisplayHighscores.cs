using UnityEngine;
using UnityEngine.UI;
using Crosstales.Games.LD36;

/// <summary>
/// Fills the highscore table from the Highscores component on this object, refreshing every 5 s.
/// Scores arrive as seconds times 100000.
/// </summary>
public class DisplayHighscores : MonoBehaviour
{
    public int IntScore;
    public float FloatScore;

    public Text[] nameFields;                    //Reference to the Text component.
    public Text[] highscoreFields;


    Highscores highscoresManager;                           //Reference to the Highscores component.

    void Start()
    {
        for (int i = 0; i < nameFields.Length; i++)
        {
            // Placeholder until the first download completes.
            nameFields[i].text = "Fetching...";
        }
        //Get the attached Highscores component
        highscoresManager = GetComponent<Highscores>();

        //Call the RefreshHighscores method every 5 seconds.
        InvokeRepeating("RefreshHighscores", 0.1f, 5f);
    }

    //Callback which fires once the highscores are downloaded.
    public void OnHighscoresDownloaded(Highscore[] highscoreList)
    {
        for (int i = 0; i < nameFields.Length; i++)
        {
            if (highscoreList != null)
            {
                if (i < highscoreList.Length)
                {
                    IntScore = highscoreList[i].score;
                    // Converts back to seconds: 500000 becomes 5.
                    FloatScore = IntScore / 100000f;
                    if (GetComponent<Highscores>().Highscoretype == HighscoreType.Track1)
                    {
                        Context.Data.WR1Name = highscoreList[0].username.Split(';')[0];
                        Context.Data.WR1Score = highscoreList[0].score;
                    }
                    else if (GetComponent<Highscores>().Highscoretype == HighscoreType.Track2)
                    {
                        Context.Data.WR2Name = highscoreList[0].username.Split(';')[0];
                        Context.Data.WR2Score = highscoreList[0].score;
                    }
                    else if (GetComponent<Highscores>().Highscoretype == HighscoreType.Track3)
                    {
                        Context.Data.WR3Name = highscoreList[0].username.Split(';')[0];
                        Context.Data.WR3Score = highscoreList[0].score;
                    }
                    // Red bold marks the current player's row when its score is this run's Playtime,
                    // to within the score's unit of 0.00001 s. Green marks the player's other rows.
                    if (highscoreList[i].username.Split(';')[0] == Context.Data.Username && Mathf.Abs(FloatScore - Context.Data.Playtime) < 0.00001f)
                    {
                        nameFields[i].text = "<b><color=#ff0000ff>" + highscoreList[i].username.Split(';')[0] + "</color></b>";
                        highscoreFields[i].text = "<b><color=#ff0000ff>" + FloatScore + "</color></b>";

                    }
                    else if (highscoreList[i].username.Split(';')[0] == Context.Data.Username)
                    {
                        nameFields[i].text = "<color=#00ff00ff>" + highscoreList[i].username.Split(';')[0] + "</color>";
                        highscoreFields[i].text = "<color=#00ff00ff>" + FloatScore + "</color>";

                    }
                    else
                    {
                        nameFields[i].text = highscoreList[i].username.Split(';')[0];
                        highscoreFields[i].text = "" + FloatScore;
                    }
                }
                else
                {
                    nameFields[i].text = "-";
                }
            }
        }
        // Rows beyond the downloaded count, or all rows when the list is null, show "-" and no score.
        for (int i = highscoreList != null ? highscoreList.Length : 0; i < nameFields.Length; i++)
        {
            nameFields[i].text = "-";
            highscoreFields[i].text = "";
        }
    }

    public void RefreshHighscores()
    {
        highscoresManager.DownloadHighscores();
    }
}
