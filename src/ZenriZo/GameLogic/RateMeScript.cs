using UnityEngine;

namespace ZenriZo.GameLogic
{
    /*
     * Shows the rate popup and remembers that it was shown.
     */
    public class RateMeScript : MonoBehaviour
    {
        public Transform rateMePopup;

        public void ShowRateMe()
        {
            rateMePopup.gameObject.SetActive(true);
            PlayerPrefs.SetInt(GameConsts.PrefRateKey, 1);
        }
    }
}
