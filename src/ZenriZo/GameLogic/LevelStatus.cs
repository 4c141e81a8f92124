namespace ZenriZo.GameLogic
{
    /*
     * A level's status as saved in Level.status, and the number of levels.
     * Levels are numbered 1..12 in PlayerPrefs and indexed 0..11 in lists.
     */
    public static class LevelStatus
    {
        public const int statusClose = 0;
        public const int statusOpen = 1;
        public const int statusComplete = 2;

        public const int levelNumber = 12;
    }
}
