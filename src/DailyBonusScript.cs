/*
 * Shows the daily bonus popup only when the PlayerPrefs flag OpenDailyBonus is 1, and clears the
 * flag so it appears once. Today's coins come from BonusCoins at position BonusDaysInRow−1 and are
 * added to the stored total. Collecting saves the total and today's date, hides the popup,
 * animates ten coins and raises UserCoins one coin at a time. With AutoPlay on, a timer collects
 * on its own after 12 seconds unless the player collects first.
 */
using UnityEngine;
using System;
using System.Collections;

using UnityEngine.UI;

using ZenriZo.GameLogic;

public class DailyBonusScript : MonoBehaviour {
	
	
	public Transform canvasDailyBonus;
	public Transform coins;
	public Transform collect;
	public Transform coinsTxt;


	/// <summary>
	/// One entry per day in a row; day 3 gives 40 coins.
	/// </summary>
	public static int[] BonusCoins = new int[] {10, 20, 40, 100};
	int daysInRow = 1;
	int totalbonus;
	int todayBonus;
	public string soundSourceTag = "Sound";
	/// <summary>
	/// Stays true until collectClicked, which stops any pending auto-collect.
	/// </summary>
	bool timerCheck = true;
	Sound oSound;
	internal GameObject soundSource;

	void Start () {
		oSound = gameObject.AddComponent<Sound>();
		if (GameObject.FindGameObjectWithTag(soundSourceTag))
		{
			soundSource = GameObject.FindGameObjectWithTag(soundSourceTag);
		}
		ShowDailyBonus();


	}

	void Update () {

	}
	
	void ShowDailyBonus()
	{
		if (PlayerPrefs.GetInt ("OpenDailyBonus") == 1)
		{
			AudioClip clip = (AudioClip)Resources.Load("Music/Achievement", typeof(AudioClip)); 
			PlayAudioClipSound(clip);
			
			totalbonus = PlayerPrefs.GetInt("TotalBonus", 0);
			// Cleared right away, so the popup is not shown again on the next Start even if never
			// collected.
			PlayerPrefs.SetInt ("OpenDailyBonus", 0);

			daysInRow = PlayerPrefs.GetInt("BonusDaysInRow");
			// BonusDaysInRow must be 1–4; a missing key reads as 0 and gives index −1, which
			// throws.
			todayBonus = BonusCoins[daysInRow - 1];


			(canvasDailyBonus.Find("Panel/PopupImg/Header")).gameObject.GetComponent<Text>().text = Translate.Instance.getString("daily_bonus");
			(canvasDailyBonus.Find("Panel/PopupImg/ImgToday/TxtToday")).gameObject.GetComponent<Text>().text = Translate.Instance.getString("today"); 
			(canvasDailyBonus.Find("Panel/PopupImg/ImgTotal/TxtTotal")).gameObject.GetComponent<Text>().text = Translate.Instance.getString("total"); 
			(canvasDailyBonus.Find("Panel/PopupImg/TxtComeBack")).gameObject.GetComponent<Text>().text = Translate.Instance.getString("come_back"); 
			(canvasDailyBonus.Find("Panel/PopupImg/BtnCollect/TxtBtnCollect")).gameObject.GetComponent<Text>().text = Translate.Instance.getString("collect"); 
			(canvasDailyBonus.Find("Panel/PopupImg/ImgToday/TodayBonusNum")).gameObject.GetComponent<Text>().text = todayBonus.ToString();
			
			// Today's coins are counted in the shown total here but are saved only by
			// collectClicked.
			totalbonus = totalbonus + todayBonus;
			
			(canvasDailyBonus.Find("Panel/PopupImg/ImgTotal/TotalBonusNum")).gameObject.GetComponent<Text>().text = totalbonus.ToString();
			
			if (canvasDailyBonus != null)
			{
				// With daysInRow 2: day 1 is opened but not selected, day 2 is selected, and days
				// 3–4 show the bonus_quote image without coins.
				for (int i=1; i<=4; i++)
				{
					Debug.Log("DAY: " + i+"daysinArray: " + daysInRow + "bonusCoins: " + BonusCoins[i-1]);
					if (daysInRow == i)
					{
						SetDayImage(i, true, i <= daysInRow, BonusCoins[i-1]);
					}
					else
					{
						SetDayImage(i, false, i <= daysInRow, BonusCoins[i-1]);
					}
				}

				canvasDailyBonus.gameObject.SetActive(true);
			}
		}
	}



	/// <summary>
	/// Each opened or selected day adds a collect listener to its button. Under AutoPlay each such
	/// day starts its own timer; the first timer to finish collects and clears timerCheck, so the
	/// later timers skip.
	/// </summary>
	void SetDayImage(int num, bool selected, bool opened, int coins)
	{
		(canvasDailyBonus.Find("Panel/PopupImg/ButtonDay"+num)).gameObject.GetComponent<Image>().enabled = selected;
		(canvasDailyBonus.Find("Panel/PopupImg/ButtonDay"+num+"/DayText")).gameObject.GetComponent<Text>().text = Translate.Instance.getString("day") + " " + num;
		if (opened || selected)
		{
			(canvasDailyBonus.Find("Panel/PopupImg/ButtonDay"+num+"/Image")).gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("bonus_coin");
			(canvasDailyBonus.Find("Panel/PopupImg/ButtonDay"+num+"/Image")).gameObject.GetComponent<Transform>().localScale = new Vector3(0.7f, 0.7f, 0.7f);
			(canvasDailyBonus.Find("Panel/PopupImg/ButtonDay"+num+"/CoinsText")).gameObject.SetActive(true);
			(canvasDailyBonus.Find("Panel/PopupImg/ButtonDay"+num+"/CoinsText")).gameObject.GetComponent<Text>().text = coins.ToString();
			
			
			(canvasDailyBonus.Find("Panel/PopupImg/ButtonDay"+num)).gameObject.GetComponent<Button>().onClick.AddListener(() => {collectClicked();});
			if (PlayerPrefs.GetInt("AutoPlay") == GameConsts.PrefAutoPlayOn)
			{
				playtimer();
			}
		}
		else
		{

			(canvasDailyBonus.Find("Panel/PopupImg/ButtonDay"+num+"/Image")).gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("bonus_quote");
			(canvasDailyBonus.Find("Panel/PopupImg/ButtonDay"+num+"/Image")).gameObject.GetComponent<Transform>().localScale = new Vector3(0.9f, 0.9f, 0.9f);
			(canvasDailyBonus.Find("Panel/PopupImg/ButtonDay"+num+"/CoinsText")).gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Can run from a day button or the auto timer; both lead here, and timerCheck is cleared so a
	/// pending auto timer does not collect again.
	/// </summary>
	public void collectClicked()
	{

		AudioClip clip = (AudioClip)Resources.Load("Music/DailyBonus", typeof(AudioClip)); 
		PlayAudioClipSound(clip);
		
		
		PlayerPrefs.SetInt("TotalBonus", totalbonus);
		
		// The date is stored as midnight of today, formatted with the current culture.
		PlayerPrefs.SetString("LastDateBonusCollected", Convert.ToString(DateTime.Now.Date));
		canvasDailyBonus.gameObject.SetActive(false);
		coinstimer();
		timerCheck = false;
		substractAnim();


		
	}


	IEnumerator animtime(float delay, int substract){

		yield return new WaitForSeconds(delay);
		anim(substract);
	}
	/// <summary>
	/// Reads UserCoins once, then schedules one write per coin. With 50 coins and a bonus of 20, it
	/// writes 51 at 1.00 s, 52 at 1.04 s, and so on up to 70 at 1.76 s, saving each value as it
	/// goes.
	/// </summary>
	public void substractAnim(){
		float delay = 1f;


		int substract = PlayerPrefs.GetInt("UserCoins");

		for (int i = 0; i< todayBonus;i++){
			substract +=1;
			StartCoroutine(animtime(delay, substract));
			delay +=0.04f;
		}
	}

	public void anim(int substract){
		coinsTxt.gameObject.GetComponent<Text>().text = substract.ToString();
		PlayerPrefs.SetInt("UserCoins", substract);
	}

	public void PlayAudioClipSound(AudioClip soundClip)
	{
		// Plays only when a sound object was found by tag, the clip loaded and Sound reports sound
		// on.
		if ((soundSource != null) && (soundClip != null) && oSound.isSoundOn())
		{

			soundSource.GetComponent<AudioSource>().PlayOneShot(soundClip);

		}
	}

	/// <summary>
	/// Plays the animation on children Coin1 to Coin10, 0.08 s apart; a missing child throws.
	/// </summary>
	IEnumerator timercoins(float delay){
		for (int i = 1; i <11; i++) {
			yield return new WaitForSeconds(delay);
			coins.Find ("Coin" + i).GetComponent<Animation> ().Play ();
		}
	}
	public void coinstimer(){
		StartCoroutine(timercoins(0.08f));
	}
	/// <summary>
	/// Plays the collect animation at 4 s and 8 s, then collects at 12 s unless the player already
	/// has.
	/// </summary>
	IEnumerator timerplay(float delay){
		
		yield return new WaitForSeconds(delay);
		collect.GetComponent<Animation>().Play();
		yield return new WaitForSeconds(delay);
		collect.GetComponent<Animation>().Play();
		yield return new WaitForSeconds(delay);

		if (timerCheck){
			collectClicked();
		}
	}
	public void playtimer(){
		StartCoroutine(timerplay(4f));
	}



}
