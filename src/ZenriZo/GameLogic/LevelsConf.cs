/*
 * Keeps twelve level entries, built in order from a fixed list of types, each pairing a background
 * name with its type. The getters index that list by zero-based level. getLevelEggs combines
 * ToyCollection's toys into one level's eighteen eggs.
 */
using System.Collections.Generic;

namespace ZenriZo.GameLogic
{
    /*
     * Each level's background sprite and type, the Resources folder of its egg and toy sprites.
     */
    public class LevelsConf
    {
        public const int eggsNumber = 18;
        public static LevelsConf instance = new LevelsConf();

        private List<LevelConf> levels = new List<LevelConf>();

        public LevelsConf()
        {
            string[] types = { "animals", "cars", "dolls", "dinosaurs", "robots", "princesses",
                               "space", "sea", "farm", "music", "sweets", "sports" };
            for (int i = 0; i < types.Length; i++)
            {
                // Index i gets "background" + (i + 1). For example, level 0 is background1 with
                // type animals.
                levels.Add(new LevelConf("background" + (i + 1), types[i]));
            }
        }

        /// <summary>
        /// A level outside 0 to 11 throws ArgumentOutOfRangeException.
        /// </summary>
        public string GetLevelBackgroundImage(int level)
        {
            return levels[level].BackgroundImage;
        }

        public string GetLevelType(int level)
        {
            return levels[level].ToyLevelImage;
        }

        // The level's eight toys and ten more drawn from the toys of the levels up to it, shuffled.
        public List<Toy> getLevelEggs(int level)
        {
            // Starts from the level's own eight toys. The pool holds every toy of levels 0 up to
            // this one, so the ten extra eggs may repeat toys. For level 0, all ten come from its
            // own eight.
            List<Toy> eggs = ToyCollection.instance.getToysByLevel(level);
            List<Toy> pool = new List<Toy>();
            for (int i = 0; i <= level; i++)
            {
                pool.AddRange(ToyCollection.instance.getToysByLevel(i));
            }
            while (eggs.Count < eggsNumber)
            {
                eggs.Add(pool[UnityEngine.Random.Range(0, pool.Count)]);
            }
            // A Fisher–Yates shuffle, where j ranges from 0 to i inclusive because the integer
            // Range excludes its upper bound.
            for (int i = eggs.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                Toy tmp = eggs[i];
                eggs[i] = eggs[j];
                eggs[j] = tmp;
            }
            return eggs;
        }
    }
}
