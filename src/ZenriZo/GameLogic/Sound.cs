using UnityEngine;

namespace ZenriZo.GameLogic
{
    /*
     * Tells the scripts whether sound is on: it is unless the player turned it off.
     */
    public class Sound : MonoBehaviour
    {
        public bool isSoundOn()
        {
            return PlayerPrefs.GetInt(GameConsts.PrefSoundKey) != GameConsts.PrefSoundOff;
        }
    }
}
