/*
 * Writes messages to the Unity console only when the static debug flag is true; it starts false.
 */
using UnityEngine;

namespace ZenriZo.GameLogic
{

    public static class Log
    {
        static bool debug = false;
        public static void MyLog(string msg)
        {
            if (debug)
            {
                Debug.Log(msg);
            }
        }


    }

}
