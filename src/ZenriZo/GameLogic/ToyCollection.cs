using System.Collections.Generic;

namespace ZenriZo.GameLogic
{
    /*
     * All toys of the game: eight a level, ids 1..96 in level order.
     * A level group is four levels, one toy collection shelf.
     */
    public class ToyCollection
    {
        public const int toysPerLevel = 8;
        public static ToyCollection instance = new ToyCollection();

        private List<Toy> toys = new List<Toy>();

        public ToyCollection()
        {
            for (int level = 0; level < LevelStatus.levelNumber; level++)
            {
                for (int n = 1; n <= toysPerLevel; n++)
                {
                    toys.Add(new Toy(toys.Count + 1, level, LevelsConf.instance.GetLevelType(level), n));
                }
            }
        }

        public List<Toy> getToysByLevel(int level)
        {
            return toys.FindAll(t => t.Level == level);
        }

        public List<Toy> getToysByLevelGroup(int levelGroup)
        {
            return toys.FindAll(t => t.Level / 4 == levelGroup);
        }

        public Toy getToyById(int toyId)
        {
            return toys.Find(t => t.Id == toyId);
        }
    }
}
