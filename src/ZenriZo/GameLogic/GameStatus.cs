/*
 * Serializable progress data. GameStatus pairs the opened toy ids with one record per level, and
 * ToyCollectionScript loads and saves it under "UserGameStat". Level holds a level's stars, high
 * score, score thresholds, time bonus and status, and new instances start with defaults such as
 * 200 and 100 points. LevelConf is a plain pair of resource names for a level's background and toy
 * images.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace ZenriZo.GameLogic{
/*
 * This class holds the game status:
 * list of all collected toys
 * Level info list
 * 
 * 
 * This class can be Serialize
 */
    [Serializable]
    public class GameStatus{

	//Collected Toys
	[Tooltip("List of all opened toys ID")]
	public List<int> openToysIds = new List<int>();


	//Levels Info
	[Tooltip("List of all opened Levels")]
	public List<Level> levelsInfo = new List<Level>();

}

}

/*
 * This is basic level status info
 * 
 */
namespace ZenriZo.GameLogic
{
    [Serializable]
    public class Level
    { 


        [Tooltip("Stars win on this level")]
        public int starsNum;

        [Tooltip("High scores")]
        public int highScore;

        [Tooltip("The score needed to win this level")]
        public int scoreToNextLevel = 200;

        [Tooltip("The time bonus for finishing this level")]
        public float timeBonus = 5f;

        /// <summary>
        /// New records start with LevelStatus.statusClose.
        /// </summary>
        [Tooltip("Level Status Open/Closed/Finished")]
        public int status = LevelStatus.statusClose;

        [Tooltip("The score needed to win this level")]
        public int MaxLevelScore = 200;

        [Tooltip("The score needed to win this level with one star")]
        public int MinLevelScore = 100;

        [Tooltip("List of all opened toys ID")]
        private List<int> openToysIds = new List<int>();
    }

    public class LevelConf
    {
        public string BackgroundImage;
        public string ToyLevelImage;

        public LevelConf(string backgroundImage, string toyLevelImage)
        {
            BackgroundImage = backgroundImage;
            ToyLevelImage = toyLevelImage;
        }

    }
}
