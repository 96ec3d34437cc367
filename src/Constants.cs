namespace Crosstales.Games.LD36
{
    /// <summary>
    /// Fixed values of the game. Times are in seconds.
    /// </summary>
    public static class Constants
    {
        public const string GAME_VERSION = "1.0.0";

        public const float DrawTime = 30f;
        public const float PrepareTime = 3f;
    }
}
