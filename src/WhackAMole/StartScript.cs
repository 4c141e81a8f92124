/*
 * Runs the start menu. Start seeds default settings in PlayerPrefs, syncs the settings checkboxes,
 * hides the quit and help canvases on mobile, shows the age prompt when no birth year is stored,
 * and records a daily-bonus offer. With auto play on, a coroutine chain pulses the play button
 * three times, counts down on its label and then loads "Levels". The checkbox sprites double as
 * state: the toggles compare the current sprite with "check" to decide which way to flip. Update
 * polls the purchase flag every frame to show or hide the remove-ads button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using ZenriZo.GameLogic;
using Picker;

namespace WhackAMole
{
    public class StartScript : MonoBehaviour
    {
        public Transform CanvasQuit = null;
        public Transform CanvasStart = null;
        public Transform CanvasHowToPlay = null;
        public Transform CanvasUserAge = null;
        public Transform CanvasSettings = null;
        public Transform BtnPlayEggAnim = null;
        /// <summary>
        /// Picker that SetUserAge reads the chosen age from.
        /// </summary>
        [SerializeField] private MassivePickerScrollRect m_ScrollRect;
        void Awake()
        {
            Input.multiTouchEnabled = false;    // disable multi touch, so player can touch only  1 mole at a time https://docs.unity3d.com/ScriptReference/Input-multiTouchEnabled.html
        }

        // Use this for initialization
        void Start()
        {
            // 0 means the key was never stored, so the first run defaults to on. Any stored value
            // gets the "checkoff" sprite here, and StartAutoPlay switches it to "check" when the
            // value is on.
            if (PlayerPrefs.GetInt("AutoPlay") == 0)
                PlayerPrefs.SetInt("AutoPlay", GameConsts.PrefAutoPlayOn);
            else
                CanvasSettings.Find("Settings/BtnAutoPlay").GetComponent<Image>().sprite = Resources.Load<Sprite>("checkoff");

            // Both "never stored" (0) and "on" count as on and store on. Any other value shows the
            // "checkoff" sprite.
            if (PlayerPrefs.GetInt(GameConsts.PrefNotificationKey) == 0 || PlayerPrefs.GetInt(GameConsts.PrefNotificationKey) == GameConsts.PrefNotificationOn)
            {
                PlayerPrefs.SetInt(GameConsts.PrefNotificationKey, GameConsts.PrefNotificationOn);
                CanvasSettings.Find("Settings/BtnNotification").GetComponent<Image>().sprite = Resources.Load<Sprite>("check");
            }
            else
                CanvasSettings.Find("Settings/BtnNotification").GetComponent<Image>().sprite = Resources.Load<Sprite>("checkoff");


            // Enable/disable Quit button
            if ((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer))
            {
                // Only on Android and iPhone are the quit and how-to canvases hidden and the start
                // canvas shown. Other platforms keep the scene's layout.
                if (CanvasQuit)
                    CanvasQuit.gameObject.SetActive(false);
                if (CanvasHowToPlay)
                    CanvasHowToPlay.gameObject.SetActive(false);
                if (CanvasStart)
                    CanvasStart.gameObject.SetActive(true);
            }
            if (CanvasUserAge != null)
            {
                CanvasUserAge.Find("Date/DateImg/YearsTxt").GetComponent<Text>().text = Translate.Instance.getString("How_old_are_you");

                // Birth year 0 means no age has been given. The age canvas replaces the start
                // screen, and auto play waits until SetUserAge.
                if (GetBirthYear() == 0)
                {
                    CanvasUserAge.gameObject.SetActive(true);
                    CanvasStart.gameObject.SetActive(false);
                }
                else
                {
                    CanvasUserAge.gameObject.SetActive(false);
                    StartAutoPlay();
                }
            }


            OfferDailyBonus();

            Debug.Log("OnGUI     " + GetBirthYear());
            // Keeps the screen from dimming while the menu waits, including through the auto-play
            // countdown.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        // Offers the daily bonus once a day: one more day in a row after yesterday's, else day 1.
        void OfferDailyBonus()
        {
            // TryParse leaves DateTime.MinValue when a pref is missing or unparsable, so that case
            // counts as never collected or offered.
            DateTime lastCollected, lastOffered;
            DateTime.TryParse(PlayerPrefs.GetString(GameConsts.PrefLastDtBonusCollectedKey), out lastCollected);
            DateTime.TryParse(PlayerPrefs.GetString(GameConsts.PrefLastDtBonusOfferedKey), out lastOffered);
            // Returns early when today's bonus was already collected or offered, so Start can run
            // again the same day without a new offer.
            if (lastCollected.Date == DateTime.Now.Date || lastOffered.Date == DateTime.Now.Date)
                return;
            int daysInRow = 1;
            if (lastCollected.Date == DateTime.Now.Date.AddDays(-1))
                daysInRow = Math.Min(PlayerPrefs.GetInt(GameConsts.PrefBonusDaysInRow) + 1, DailyBonusScript.BonusCoins.Length);
            PlayerPrefs.SetInt(GameConsts.PrefBonusDaysInRow, daysInRow);
            // Raises the offer flag and records today as offered. The early return above relies on
            // that date.
            PlayerPrefs.SetInt(GameConsts.PrefOpenDailyBonusKey, 1);
            PlayerPrefs.SetString(GameConsts.PrefLastDtBonusOfferedKey, Convert.ToString(DateTime.Now.Date));
        }

        /// <summary>
        /// Does nothing unless auto play is on. Otherwise it marks the checkbox and starts the
        /// pulse and countdown timeline.
        /// </summary>
        void StartAutoPlay()
        {
            if (PlayerPrefs.GetInt("AutoPlay") == GameConsts.PrefAutoPlayOn)
            {
                CanvasSettings.Find("Settings/BtnAutoPlay").GetComponent<Image>().sprite = Resources.Load<Sprite>("check");
                playTimer();
            }

        }

        /// <summary>
        /// With playTimer's arguments (3, 5, 3), the button pulses at 3, 8 and 13 s. AutoPlay is
        /// re-read before the countdown, so switching it off during the wait skips the countdown
        /// and the scene load.
        /// </summary>
        IEnumerator PlayEggAnimThenCount(float firstDelay, float delay, int countNum)
        {
            yield return new WaitForSeconds(firstDelay);
            BtnPlayEggAnim.GetComponent<Animation>().Play("StartPlay");
            yield return new WaitForSeconds(delay);
            BtnPlayEggAnim.GetComponent<Animation>().Play("StartPlay");
            yield return new WaitForSeconds(delay);
            BtnPlayEggAnim.GetComponent<Animation>().Play("StartPlay");
            if (PlayerPrefs.GetInt("AutoPlay") == GameConsts.PrefAutoPlayOn)
            {
                startCountAnim(countNum);
            }


        }
        /// <summary>
        /// After the delay, writes num onto the play button's label.
        /// </summary>
        IEnumerator ShowCountNum(float delay, int num)
        {

            yield return new WaitForSeconds(delay);
            Debug.Log("time2");
            GameObject.Find("BtnPlay/Text").gameObject.GetComponent<Text>().text = num.ToString();
        }

        //Start LOAD GAME Scene
        IEnumerator LoadLevelsScene(float delay)         //Delay before start
        {
            yield return new WaitForSeconds(delay);
            SceneManager.LoadScene("Levels");
        }

        public void playTimer()
        {
            // Timeline: first pulse after 3 s, then two more pulses 5 s apart, then a countdown
            // from 3.
            StartCoroutine(PlayEggAnimThenCount(3f, 5f, 3));
        }

        /// <summary>
        /// Schedules every step at once, each measured from now. For countNum 3 it shows 3 at 1 s,
        /// 2 at 2 s and 1 at 3 s, then loads "Levels" at 4 s. A countNum of 0 loads after 1 s with
        /// no numbers shown.
        /// </summary>
        public void startCountAnim(int countNum)
        {

            float time = 1f;
            for (int i = countNum; i > -1; i--)
            {
                if (i == 0)
                {
                    StartCoroutine(LoadLevelsScene(time));
                }
                else
                {
                    StartCoroutine(ShowCountNum(time, i));
                    time++;
                }

            }

        }
        //END LOAD GAME
        public void settingsPopup()
        {
            // Shows the settings panel and fills its labels with translated strings each time it
            // opens.
            CanvasSettings.Find("Settings").gameObject.SetActive(true);
            CanvasSettings.Find("Settings/TxtOptions").gameObject.GetComponent<Text>().text = Translate.Instance.getString("options");
            CanvasSettings.Find("Settings/TxtAutoPlay").gameObject.GetComponent<Text>().text = Translate.Instance.getString("auto_play"); ;
            CanvasSettings.Find("Settings/TxtSound").gameObject.GetComponent<Text>().text = Translate.Instance.getString("sound");
        }

        public void toggleAutoplay()
        {
            // The checkbox sprite is the state being tested. PlayerPrefs.Save writes the choice at
            // once. Toggling does not start or stop a running timeline, which re-checks the pref
            // only before its countdown.
            if (CanvasSettings.Find("Settings/BtnAutoPlay").GetComponent<Image>().sprite == Resources.Load<Sprite>("check"))
            {
                CanvasSettings.Find("Settings/BtnAutoPlay").GetComponent<Image>().sprite = Resources.Load<Sprite>("checkoff");
                PlayerPrefs.SetInt("AutoPlay", GameConsts.PrefAutoPlayOff);
                PlayerPrefs.Save();
            }
            else
            {
                CanvasSettings.Find("Settings/BtnAutoPlay").GetComponent<Image>().sprite = Resources.Load<Sprite>("check");
                PlayerPrefs.SetInt("AutoPlay", GameConsts.PrefAutoPlayOn);
                PlayerPrefs.Save();
            }
        }

        public void toggleNotification()
        {
            // Same sprite-as-state toggle as toggleAutoplay, for the notification preference.
            if (CanvasSettings.Find("Settings/BtnNotification").GetComponent<Image>().sprite == Resources.Load<Sprite>("check"))
            {
                CanvasSettings.Find("Settings/BtnNotification").GetComponent<Image>().sprite = Resources.Load<Sprite>("checkoff");
                PlayerPrefs.SetInt(GameConsts.PrefNotificationKey, GameConsts.PrefNotificationOff);
                PlayerPrefs.Save();
            }
            else
            {
                CanvasSettings.Find("Settings/BtnNotification").GetComponent<Image>().sprite = Resources.Load<Sprite>("check");
                PlayerPrefs.SetInt(GameConsts.PrefNotificationKey, GameConsts.PrefNotificationOn);
                PlayerPrefs.Save();
            }
        }




        // Update is called once per frame
        void Update()
        {
            // A missing or 0 "gamePurchased" value keeps the remove-ads button visible. It is
            // checked every frame, so a purchase hides the button right away.
            if (PlayerPrefs.GetInt("gamePurchased", 0) == 0)
                CanvasStart.Find("StartBtns/BtnRemoveAds").gameObject.SetActive(true);
            else
                CanvasStart.Find("StartBtns/BtnRemoveAds").gameObject.SetActive(false);

            // Escape opens the quit canvas, when one is assigned, and hides the play and more-apps
            // buttons behind it.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (CanvasQuit)
                    CanvasQuit.gameObject.SetActive(true);
                StartButtons(false);
            }
        }

        public void StartButtons(bool enable)
        {
            CanvasStart.Find("StartBtns/BtnPlay").gameObject.SetActive(enable);
            CanvasStart.Find("StartBtns/Moreapps").gameObject.SetActive(enable);
        }


        /// <summary>
        /// The age is the second Text inside the selected picker item, and the birth year is stored
        /// as the current year minus that age. When the item has fewer than two Text children, age
        /// stays 0 and the current year is stored. Int32.Parse throws on non-numeric text.
        /// </summary>
        public void SetUserAge()
        {
            int age = 0;
            MassivePickerItem selectedObj = m_ScrollRect.GetSelectedPickerItem();
            Text[] selectedObjText = selectedObj.GetComponentsInChildren<Text>();
            if (selectedObjText.Length > 1)
            {
                age = Int32.Parse(selectedObjText[1].text);
            }
            PlayerPrefs.SetInt("UserBirthYearKey", DateTime.Now.Year - age);
            Debug.Log("UserBirthYearKey     " + GetBirthYear());
            CanvasUserAge.gameObject.SetActive(false);
            CanvasStart.gameObject.SetActive(true);
            StartAutoPlay();
        }
        private int GetBirthYear()
        {
            return PlayerPrefs.GetInt("UserBirthYearKey");
        }

        public void PauseGame()
        {
            // Deactivating this object stops Update from being called, including the Escape and
            // remove-ads checks.
            this.gameObject.SetActive(false);
        }

        public void UnPauseGame()
        {
            this.gameObject.SetActive(true);
        }

        public void DisableCanvas(Transform canvas)
        {
            canvas.gameObject.SetActive(false);
        }

        /// <summary>
        /// Starts the timeline whatever the AutoPlay pref says. Only the countdown step checks the
        /// pref.
        /// </summary>
        public void DisableCanvasActivePlay(Transform canvas)
        {
            canvas.gameObject.SetActive(false);
            playTimer();

        }

        public void EnableCanvas(Transform canvas)
        {
            canvas.gameObject.SetActive(true);
        }

        public void StartLevels()
        {
            // Sets "OpenNextLevel" to 1 before loading "Levels".
            PlayerPrefs.SetInt("OpenNextLevel", 1);
            SceneManager.LoadScene("Levels");
        }

        public void MoregamesURL()
        {
            if ((Application.platform == RuntimePlatform.Android))
            {
                Application.OpenURL("market://search?q=ZenriZo");
            }
            else
            {
                Application.OpenURL("market://search?q=ZenriZo");
            }
        }

        public void RemoveAdsApp()
        {
            Application.OpenURL("market://details?id=zenrizo.com.surpriseeggs2");

        }

        public void ClickExit()
        {
            // Saves prefs first, because killing the process skips the normal shutdown path.
            PlayerPrefs.Save();
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }
    }
}
