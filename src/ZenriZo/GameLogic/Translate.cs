/*
 * Holds one shared table of English texts by key. getString returns a text, or the key itself when
 * it is missing, so an unknown key shows up as its raw name instead of failing.
 */
using System.Collections.Generic;

namespace ZenriZo.GameLogic
{
    /*
     * The game's texts by key, in English. An unknown key is returned as it is.
     */
    public class Translate
    {
        public static Translate Instance = new Translate();

        /// <summary>
        /// toys_to_process contains a {0} placeholder, which getString returns unfilled.
        /// </summary>
        private Dictionary<string, string> texts = new Dictionary<string, string>
        {
            { "How_old_are_you", "How old are you?" },
            { "options", "Options" },
            { "auto_play", "Auto play" },
            { "sound", "Sound" },
            { "score_text", "Score" },
            { "coins_text", "Coins" },
            { "level_text", "Level" },
            { "summary_text", "summary" },
            { "toy_collection", "Toy collection" },
            { "toys_to_process", "You need {0} toys to open the door" },
            { "under_open", "Opened" },
            { "under_all", "Needed" },
            { "daily_bonus", "Daily bonus" },
            { "today", "Today" },
            { "total", "Total" },
            { "come_back", "Come back tomorrow for more coins!" },
            { "collect", "Collect" },
            { "day", "Day" },
            { "cancel", "Cancel" },
            { "buy", "Buy" }
        };

        public string getString(string key)
        {
            string text;
            // The lookup is case-sensitive, so "Options" is not found and comes back as "Options".
            // A null key makes TryGetValue throw.
            return texts.TryGetValue(key, out text) ? text : key;
        }
    }
}
