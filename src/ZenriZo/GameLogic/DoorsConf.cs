/*
 * Toy counts that open doors: door 0 needs 26 and door 1 needs 54. Any other id throws
 * IndexOutOfRangeException.
 */
namespace ZenriZo.GameLogic
{
    public class DoorsConf
    {
        public int doorsCount = 2;


        public int getToysToOpenDoor(int doorId)
        {
            int[] toysToOpenDoor = {26,54};
            return toysToOpenDoor[doorId];
        }
    }
}
