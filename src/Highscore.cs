namespace Crosstales.Games.LD36
{
    /// <summary>
    /// One leaderboard entry. The score is the time in seconds times 100000.
    /// </summary>
    public struct Highscore
    {
        public string username;
        public int score;

        public Highscore(string username, int score)
        {
            this.username = username;
            this.score = score;
        }
    }
}
