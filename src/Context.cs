using UnityEngine;

namespace Crosstales.Games.LD36
{
    /// <summary>
    /// Holds the one GameData that every controller shares. The player name starts as the one
    /// saved in PlayerPrefs under "Username".
    /// </summary>
    public static class Context
    {
        public static GameData Data = new GameData { Username = PlayerPrefs.GetString("Username") };
    }
}
