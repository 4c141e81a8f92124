using System;

namespace ZenriZo.GameLogic
{
    /*
     * One toy of the collection: its sprites lie in the Resources folder named by LevelType.
     */
    [Serializable]
    public class Toy
    {
        public int Id;
        public int Level;
        public string LevelType;
        public string ImageName;
        public string SmallImageName;
        public int Points;
        public float ImageShelfOffset;

        public Toy(int id, int level, string levelType, int number)
        {
            Id = id;
            Level = level;
            LevelType = levelType;
            ImageName = levelType + "_" + number;
            SmallImageName = levelType + "_small_" + number;
            Points = 10 * (level + 1);
            ImageShelfOffset = 30f;
        }
    }
}
