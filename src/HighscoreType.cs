namespace Crosstales.Games.LD36
{
    /// <summary>
    /// The track that a highscore list belongs to.
    /// </summary>
    public enum HighscoreType
    {
        Track1,
        Track2,
        Track3
    }
}
