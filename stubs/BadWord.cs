// Stand-in for the Bad Word Filter plug-in: a short list of bad words, matched as whole words in
// any case.
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Crosstales.BadWord
{
    public enum ManagerMask { All }

    public static class BWFManager
    {
        private static readonly string[] badWords = { "arse", "bastard", "bitch", "crap", "damn", "fuck", "shit" };

        public static bool Contains(string text, ManagerMask mask)
        {
            return Regex.Split(text.ToLowerInvariant(), @"\W+").Any(word => Array.IndexOf(badWords, word) >= 0);
        }
    }
}
