/*
 * Drives the level-select screen, where levels come in groups of four and a door after each group
 * opens once enough toys are collected. Start loads the saved GameStatus from user prefs through
 * MySerialization, creating or extending it, then paints level buttons, door images, coin and toy
 * counters and scrolls to the current level. Door and level images use the toy count remembered
 * from the previous visit in the static prevOpenToysCount, so OpenDoor can spot a newly reached
 * threshold and play the door-opening sequence, which unlocks the next level. If auto-play is on,
 * Start may immediately animate the next level button and load the Main scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenriZo.GameLogic;

public class StartLevelScreen : MonoBehaviour {
	public Transform canvasLevels;
	public Transform canvasCamera;
	public bool OpenNextLevel;

	/// <summary>
	/// Toy count from the last time this screen ran in this process; -1 until Start has finished
	/// once. Being static, it survives the scene reloads between levels.
	/// </summary>
	public static int prevOpenToysCount = -1;

	/// <summary>
	/// One-based level number read from the "CurrentLvl" pref, clamped into
	/// 1..LevelStatus.levelNumber in Start.
	/// </summary>
	private int currentLvl = 1;
	/// <summary>
	/// Result of getNextOpenLevel, which Start may overwrite with the last level number.
	/// </summary>
	private int nextLvlToOpen;
	private List <Level> levelsInfo = new List<Level>();
	private object objGameStatus; 
	private GameStatus oGameStatus;
	private AdsScript googleAds;
	private int coins;


	//score
	public Transform scoreLbl;
	public string scoreTxt;
	private int score;


	private Sound oSound;
	private List <int> openedToysIds = new List<int>();
	internal GameObject soundSource;
	public string soundSourceTag = "Sound";
	private int levelNumber = 1;
	private int doorNum = 1;
	private DoorsConf doorsConf = new DoorsConf();
	/// <summary>
	/// Toy count used for painting doors and group locks; equals prevOpenToysCount unless that is
	/// still -1.
	/// </summary>
	private int openedToys;

	// Use this for initialization
	void Start () {
		//score
		score = PlayerPrefs.GetInt ("UserScore");
		scoreTxt = Translate.Instance.getString ("score_text");
		setScoreTxt ();

		oSound = gameObject.AddComponent<Sound>();

		if(GameObject.FindGameObjectWithTag(soundSourceTag))
		{
			soundSource = GameObject.FindGameObjectWithTag(soundSourceTag);
		}

		MySerialization mySer = gameObject.AddComponent<MySerialization>();

		// A null result means no saved progress, so a fresh status with only level 1 open is built
		// and saved at once.
		objGameStatus =  mySer.LoadObjFromUserPref("UserGameStat");

		if (objGameStatus == null)
		{
			InitializeLevelsInfo();
			mySer.SaveObjToUserPref ("UserGameStat", oGameStatus);
		} 
		else 
		{
			oGameStatus = objGameStatus as GameStatus;
			// Saved progress from a build with fewer levels gets the missing entries appended
			// before anything indexes levelsInfo.
			InitializeNewLevels(mySer);
		}
	


		// SetOpenedToys must run before InitializeLevelsImages and SetDoorImages, since both read
		// openedToys.
		SetOpenedToys ();
		InitializeLevelsImages();

		currentLvl = PlayerPrefs.GetInt("CurrentLvl");


		// A missing pref reads as 0, so a first run starts on level 1.
		if (currentLvl == 0)
		{
			currentLvl = 1;
		}
		else if (currentLvl > LevelStatus.levelNumber)
		{
			currentLvl = LevelStatus.levelNumber;
		}

		coins = PlayerPrefs.GetInt("UserCoins");

		SetCoinsTxt ();
		SetBearTxt (oGameStatus.openToysIds.Count);
		SetDoorImages ();
		nextLvlToOpen = getNextOpenLevel ();

		// levelsInfo is zero-based, so levelsInfo[currentLvl] is the level after the current one;
		// if it is already open the next level is opened automatically, otherwise the saved
		// "OpenNextLevel" flag decides.
		if (currentLvl == LevelStatus.levelNumber) 
		{
			OpenNextLevel = false;
		} 
		else if (oGameStatus.levelsInfo [currentLvl].status == LevelStatus.statusOpen) 
		{
			OpenNextLevel = true;
		} 
		else 
		{
			OpenNextLevel = (PlayerPrefs.GetInt ("OpenNextLevel") > 0) ? true : false;
		}

		ShowScrollToNextLvlPos ();

		if (OpenNextLevel && currentLvl == LevelStatus.levelNumber)
		{
			nextLvlToOpen = LevelStatus.levelNumber;
		}

        // Auto-open needs four things: the next level is opened, the current level is the one
        // getNextOpenLevel found, no daily bonus is pending and the auto-play pref is on, plus the
        // target level (nextLvlToOpen - 1 as a zero-based index) must be open.
        if (OpenNextLevel && currentLvl == nextLvlToOpen && PlayerPrefs.GetInt("OpenDailyBonus") == 0 &&
            PlayerPrefs.GetInt("AutoPlay") == GameConsts.PrefAutoPlayOn && oGameStatus.levelsInfo[nextLvlToOpen - 1].status == LevelStatus.statusOpen)
        {			
			OpenLevelScene();
		}

        // Written only after the doors have been painted, so the next visit compares against this
        // count.
        prevOpenToysCount = oGameStatus.openToysIds.Count;
		
		PlayerPrefs.Save ();
	}

	//Score system
	private void setScoreTxt(){
		this.scoreLbl.GetComponent<Text> ().text = scoreTxt + ": " + this.score.ToString ();
	}

	/// <summary>
	/// Counts how many of the group's toys are in the opened list; levelGroup is the zero-based
	/// group index (level index / 4).
	/// </summary>
	private int getOpenEggsPerLevelGroup(int levelGroup)
	{
		List<Toy> levelToys = ToyCollection.instance.getToysByLevelGroup(levelGroup);

		int num = levelToys.Count(t => oGameStatus.openToysIds.Contains(t.Id));

		return num;
	}

	/// <summary>
	/// Scrolls the level strip so the current level is in view, capped at the second-to-last
	/// button. Levels 1 and 2 just shift Content by one unit; for later levels the shift is the
	/// button's x position minus 40% of the screen width, which moves the button to that point of
	/// the screen.
	/// </summary>
	private void ShowScrollToNextLvlPos()
	{
		int levelToShow = currentLvl;

		if (currentLvl > LevelStatus.levelNumber - 1)
		{
			levelToShow = LevelStatus.levelNumber - 1;
		}

		float scrollPos;

		if (levelToShow <= 2)
		{
			scrollPos = 1.0f;
		}
		else
		{
			scrollPos = canvasLevels.Find("ScrollView/Content/BtnLevel" + levelToShow.ToString()).gameObject.transform.position.x - 	Screen.width / 2.5f;
		}

		GameObject.Find("Content").transform.position = new Vector2(GameObject.Find("Content").transform.position.x - scrollPos,  
			GameObject.Find("Content").transform.position.y);
	}


	// Update is called once per frame
	void Update () {
	
	}

	private void ShowRatePopUp()
	{		
		if (isRatePopUpShowing ()) {			
			GetComponent <RateMeScript> ().ShowRateMe ();			
		}
	}

	/// <summary>
	/// Levels 5, 9 and 13 are the first levels of the second to fourth groups, so the prompt
	/// follows a door opening; it is shown only while "RateMeShown" is 0.
	/// </summary>
	private bool isRatePopUpShowing()
	{
		return (currentLvl == 5 || currentLvl == 9 || currentLvl == 13) && PlayerPrefs.GetInt("RateMeShown") == 0;
	}


	/// <summary>
	/// Plays the open animation on the next level's button, stores it as the current level and
	/// loads Main when the clip ends.
	/// </summary>
	private void OpenLevelScene()
	{
		GameObject b = canvasLevels.Find("ScrollView/Content/BtnLevel" + nextLvlToOpen.ToString()).gameObject;

		if(b!= null)
		{
			// Zero-based group of the current level, which names the door that closed off that
			// group's start: level 5 gives (5 - 1) / 4 = 1, so Door1 is checked.
			doorNum = (currentLvl - 1) / 4;
			b.GetComponent<Animation>().Play("OpenLvl");
			PlayerPrefs.SetInt("CurrentLvl", nextLvlToOpen);

			// While that door is still animating and a rate prompt is due, Main is not loaded
			// here; the prompt from the door sequence takes over.
			if (doorNum > 0 && canvasLevels.Find("ScrollView/Content/Door" + doorNum.ToString()).GetComponent <Animation>().isPlaying && isRatePopUpShowing()) {				
				return;
			}
		
			Invoke("OpenMainScene", b.GetComponent<Animation>().clip.length);
		}
	}

		
	void OpenMainScene()
	{
		SceneManager.LoadScene("Main");
	}

	/// <summary>
	/// Button handler for an open or completed level: stores the chosen level and loads Main
	/// directly, without animation.
	/// </summary>
	public void OpenMainSurpriseScene(int levelNum)
	{
		PlayerPrefs.SetInt("CurrentLvl", levelNum);
		SceneManager.LoadScene("Main");
	}

	/// <summary>
	/// Appends closed levels up to LevelStatus.levelNumber. The first appended entry is opened only
	/// if the last saved level was completed, so a player who finished every old level can go on to
	/// the first new one. Example: 12 saved levels with level 12 complete and 16 total gives level
	/// 13 open and 14 to 16 closed.
	/// </summary>
	private void InitializeNewLevels(MySerialization oMySerialization)
	{
		if (oGameStatus.levelsInfo.Count < LevelStatus.levelNumber) 
		{
			int currentNumOfLevels = oGameStatus.levelsInfo.Count;
			Level oLevel;

			for (int i = currentNumOfLevels; i < LevelStatus.levelNumber; i++) 
			{
				oLevel = new Level ();
				oLevel.starsNum = 0;

				if (i == currentNumOfLevels && oGameStatus.levelsInfo [i - 1].status == LevelStatus.statusComplete)
				{
					oLevel.status = LevelStatus.statusOpen;
				} 
				else 
				{
					oLevel.status = LevelStatus.statusClose;
				}

				oGameStatus.levelsInfo.Add (oLevel);
			}

			oMySerialization.SaveObjToUserPref ("UserGameStat", oGameStatus);
		}
	}

	/// <summary>
	/// Builds a new status with level 1 open, all others closed, no stars and an empty toy list.
	/// </summary>
	private void InitializeLevelsInfo()
	{
		oGameStatus = new GameStatus ();
		Level oLevel;

		for (int i = 0; i < LevelStatus.levelNumber; i++) 
		{
			oLevel = new Level ();
			oLevel.starsNum = 0;

			if (i == 0)
			{
				oLevel.status = LevelStatus.statusOpen;
			} 
			else 
			{
				oLevel.status = LevelStatus.statusClose;
			}

			oGameStatus.levelsInfo.Add (oLevel);
		}

		oGameStatus.openToysIds = new List<int>();
	}


	/// <summary>
	/// Returns the zero-based index of the first closed level, which equals the one-based number of
	/// the level before it. Example: levels 1 to 3 open or complete and level 4 closed returns 3.
	/// If nothing is closed it returns 1.
	/// </summary>
	private int getNextOpenLevel()
	{
		for (int i = 0; i < LevelStatus.levelNumber; i++) 
		{
			if (oGameStatus.levelsInfo [i].status == LevelStatus.statusClose) 
			{
				return i;
			}		
		}

		return 1;
	}


	/// <summary>
	/// Zero-based index of the highest completed level, or 0 if none is complete; levels need not
	/// be completed in order for this to pick the largest.
	/// </summary>
	private int getLastCompletedLevel()
	{
		int lastCompletedLevel = 0;

		for (int i = 0; i < LevelStatus.levelNumber; i++)
		{
			if (oGameStatus.levelsInfo [i].status == LevelStatus.statusComplete)
			{
				lastCompletedLevel = i;
			}		
		}

		return lastCompletedLevel;
	}


	/// <summary>
	/// lvlNum is one-based. Opens the level in memory, gives its button the open-nest sprite and
	/// hooks it up to load that level.
	/// </summary>
	private void UnlockNextLevel(int lvlNum)
	{
		oGameStatus.levelsInfo [lvlNum - 1].status = LevelStatus.statusOpen;
		canvasLevels.Find("ScrollView/Content/BtnLevel" + lvlNum.ToString()).GetComponent <Image>().sprite = Resources.Load <Sprite> ("nest");
		canvasLevels.Find("ScrollView/Content/BtnLevel" + lvlNum.ToString()).transform.GetComponent <Button>().onClick.AddListener(() => OpenMainSurpriseScene(lvlNum));
	}


	/// <summary>
	/// Plays only when a tagged sound source was found, a clip was given and sound is enabled.
	/// </summary>
	public void PlayAudioClipSound (AudioClip soundClip) {
		if (soundSource && soundClip && oSound.isSoundOn()) {
			soundSource.GetComponent<AudioSource>().PlayOneShot(soundClip);
		}

	}


	/// <summary>
	/// Uses the count from the previous visit so that doors are first painted in their old state;
	/// on the first visit there is nothing earlier, so the current count is used.
	/// </summary>
	private void SetOpenedToys()
	{
		openedToys = prevOpenToysCount;

		if (openedToys == -1)
		{
			openedToys = oGameStatus.openToysIds.Count;
		}
	}
	/// <summary>
	/// doorNum is zero-based here while door objects are named from 1. Opens the door only on a
	/// return visit where the toy count has grown since last time and now meets the door's
	/// threshold. It then shows the open image, turns off auto-opening of the next level, plays the
	/// sun animation and starts the delayed sequence. Returns false in every other case, so the
	/// caller paints the door normally.
	/// </summary>
	private bool OpenDoor(int doorNum)
	{
		Debug.Log("DoorTest  doorNum = " + doorNum + "prevOpenToysCount = " + prevOpenToysCount.ToString() + "   oGameStatus.openToysIds.Count = " + oGameStatus.openToysIds.Count.ToString() + 
			"  doorsConf.getToysToOpenDoor(doorNum) = " + doorsConf.getToysToOpenDoor(doorNum));
		if (prevOpenToysCount != -1 && prevOpenToysCount < oGameStatus.openToysIds.Count)
		{
			BearDoorPointerDownEventScript bearDoorPointerDownEventScript = canvasLevels.Find("ScrollView/Content/Door" + (doorNum + 1).ToString()).GetComponent<BearDoorPointerDownEventScript>();

			if (oGameStatus.openToysIds.Count >= doorsConf.getToysToOpenDoor(doorNum))
			{
				SetDoorImages(bearDoorPointerDownEventScript, doorNum, false); 
				bearDoorPointerDownEventScript.doorNum = 0;
				OpenNextLevel = false;
				canvasLevels.Find("ScrollView/Content/OpenSun" + (doorNum + 1).ToString()).GetComponent<Animation>().Play();
				playTimer(doorNum);
				return true;
			}
		}

		return false;
	}

	public void playTimer(int i)
	{
		StartCoroutine(timer(1.5f,i));

	}
	/// <summary>
	/// After the delay: plays the door sound, shows the two open halves, runs the door animation,
	/// hides the closed image and count, then unlocks the level after the last completed one.
	/// Example: last completed index 3 (level 4) unlocks level 5. The rate prompt is scheduled for
	/// when the door clip ends.
	/// </summary>
	IEnumerator timer(float delay, int i) {
		yield return new WaitForSeconds(delay); 
		
		AudioClip myClip = (AudioClip)Resources.Load("Music/OpenDoorSound",typeof(AudioClip));
		PlayAudioClipSound(myClip);

		canvasLevels.Find("ScrollView/Content/Door" + (i + 1).ToString() + "/Open1").gameObject.SetActive(true);
		canvasLevels.Find("ScrollView/Content/Door" + (i + 1).ToString() + "/Open2").gameObject.SetActive(true);
		
		canvasLevels.Find("ScrollView/Content/Door" + (i + 1).ToString()).GetComponent<Animation>().Play("OpenDoor");
		canvasLevels.Find("ScrollView/Content/Door" + (i + 1).ToString()).GetComponent<Image>().enabled = false;
		canvasLevels.Find("ScrollView/Content/Door" + (i + 1).ToString() + "/numberOfToysTxt").gameObject.SetActive(false);
			
	
		Debug.Log ("next level to open = " + (getLastCompletedLevel () + 2));
		
		UnlockNextLevel (getLastCompletedLevel () + 2);
		
		
		BearDoorPointerDownEventScript bearDoorPointerDownEventScript = canvasLevels.Find("ScrollView/Content/Door" + (i + 1).ToString()).GetComponent<BearDoorPointerDownEventScript>();
		bearDoorPointerDownEventScript.doorNum = 0;
		
		Invoke("ShowRatePopUp", canvasLevels.Find ("ScrollView/Content/Door" + (i + 1).ToString()).GetComponent <Animation> ().clip.length);
	}
	/// <summary>
	/// Door i (zero-based) sits after level (i + 1) * 4. Doors whose group lies fully behind the
	/// last completed level are drawn from the toy count. The door right after the last completed
	/// level may be opened with animation. Later doors stay closed. Example: last completed index 7
	/// (level 8) treats door 1 as the animated candidate.
	/// </summary>
	public void SetDoorImages()
	{
		int lastOpenedLevel = getLastCompletedLevel();
		int levelNum = 0;

		for (int i = 0; i < doorsConf.doorsCount; i++)
		{
			levelNum = (i + 1) * 4;
			BearDoorPointerDownEventScript bearDoorPointerDownEventScript = canvasLevels.Find("ScrollView/Content/Door" + (i + 1).ToString()).GetComponent<BearDoorPointerDownEventScript>();
			Debug.Log("DoorTest  lastOpenedLevel = " + (lastOpenedLevel + 1) + "  loop level = " + levelNum + "  openedToys = " + openedToys +
				"  doorsConf.getToysToOpenDoor(i)=" + doorsConf.getToysToOpenDoor(i));
			if (levelNum < lastOpenedLevel + 1) 
			{
				SetDoorImages (bearDoorPointerDownEventScript, i, (openedToys >= doorsConf.getToysToOpenDoor (i)));
			} 
			else if (levelNum == lastOpenedLevel + 1) 
			{
				if (!OpenDoor (i)) 
				{
					SetDoorImages (bearDoorPointerDownEventScript, i, (openedToys >= doorsConf.getToysToOpenDoor (i)));
				}
			}
			else 
			{
				SetDoorImages (bearDoorPointerDownEventScript, i, false);
			}
		}
	}

	/// <summary>
	/// Closed doors show the required toy count and get their one-based number so a click can open
	/// the toy popup; open doors clear the text, disable the button and set the number to 0.
	/// </summary>
	private void SetDoorImages(BearDoorPointerDownEventScript bearDoorPointerDownEventScript, int doorNum, bool isOpen)
	{
		if (isOpen) 
		{
			canvasLevels.Find("ScrollView/Content/Door" + (doorNum + 1).ToString()).GetComponent <Image>().sprite = Resources.Load <Sprite> ("open_door");

			canvasLevels.Find("ScrollView/Content/Door" + (doorNum + 1).ToString() + "/numberOfToysTxt").GetComponent<Text>().text = string.Empty;
			canvasLevels.Find("ScrollView/Content/Door" + (doorNum + 1).ToString()).GetComponent <Button>().enabled	= false;

			bearDoorPointerDownEventScript.doorNum = 0;
		} 
		else 
		{
			canvasLevels.Find("ScrollView/Content/Door" + (doorNum + 1).ToString()).GetComponent <Image>().sprite = Resources.Load <Sprite> ("closed_door");
			canvasLevels.Find("ScrollView/Content/Door" + (doorNum + 1).ToString() + "/numberOfToysTxt").GetComponent<Text>().text = doorsConf.getToysToOpenDoor(doorNum).ToString();

			bearDoorPointerDownEventScript.doorNum = doorNum + 1;
		}
	}

	/// <summary>
	/// Paints every level button and, at the last level of each group (i % 4 == 3), that group's
	/// toy progress bar, with a fill of opened toys out of 32. Example: 8 toys gives 0.25.
	/// </summary>
	private void InitializeLevelsImages()
	{
		for (int i = 0; i < LevelStatus.levelNumber; i++)
		{
			int levelNum = i + 1;

			int levelGroup = i / 4;
			// True for the first level of every group except the first, i.e. the level right
			// behind a door.
			bool isGroupLocked = (i) % 4 == 0 && levelGroup > 0;

			if (i % 4 == 3)
			{				
				int numOpenInGroup = getOpenEggsPerLevelGroup(levelGroup);
				canvasLevels.Find ("ScrollView/Content/Toydoor" + (levelGroup + 1) + "/Progres/Green").GetComponent <Image> ().fillAmount = numOpenInGroup / 32.0f;
				canvasLevels.Find ("ScrollView/Content/Toydoor" + (levelGroup + 1) + "/Progres/Opened").GetComponent <Text> ().text = numOpenInGroup.ToString ();


			}

			// A level behind a door whose toy threshold (from the previous group's door) is not
			// met is forced to closed in memory, even if it was saved as open.
			if (oGameStatus.levelsInfo[i].status == LevelStatus.statusClose || (isGroupLocked && openedToys < doorsConf.getToysToOpenDoor (levelGroup - 1)))
			{
				oGameStatus.levelsInfo[i].status = LevelStatus.statusClose;
				canvasLevels.Find ("ScrollView/Content/BtnLevel" + levelNum.ToString()).GetComponent <Image> ().sprite = Resources.Load <Sprite> ("dark_nest");
			} 
			else if (oGameStatus.levelsInfo [i].status == LevelStatus.statusComplete)
			{
				canvasLevels.Find ("ScrollView/Content/BtnLevel" + levelNum.ToString()).GetComponent <Image>().sprite = Resources.Load <Sprite> ("nest_with_egg" + levelNum);
			}

			// Runs after the lock check above, so a level forced closed gets no click handler.
			if (oGameStatus.levelsInfo [i].status == LevelStatus.statusOpen || oGameStatus.levelsInfo [i].status == LevelStatus.statusComplete)
			{
				canvasLevels.Find ("ScrollView/Content/BtnLevel" + levelNum.ToString()).transform.GetComponent <Button> ().onClick.AddListener (() => OpenMainSurpriseScene(levelNum));
			}
		}
	} 

	public void LoadStartScene ()
	{
		SceneManager.LoadScene("Start");
	}

	/// <summary>
	/// Remembers the active scene name under "LastLoadedSceneKey" and loads the collection scene on
	/// top of this one instead of replacing it.
	/// </summary>
	public void LoadToyCollectionScene(int toyCollectionNum)
	{
		PlayerPrefs.SetInt("ToyCollectionNum", toyCollectionNum);
		PlayerPrefs.SetString ("LastLoadedSceneKey", SceneManager.GetActiveScene().name);
		Application.LoadLevelAdditive("ToyCollection");
	}

	/// <summary>
	/// doorNum is one-based, as set on the door script, so the threshold lookup uses doorNum - 1.
	/// </summary>
	public void ToyDoor(int doorNum)
	{
		// Copy captured by the Buy button lambda below.
		int tmpDoorNum = doorNum;
		canvasCamera.Find("ToyColPopupCanvas").gameObject.SetActive(true);
		
		canvasCamera.Find("ToyColPopupCanvas/Canvas/Image/TxtToysCollection").gameObject.GetComponent <Text>().text = Translate.Instance.getString("toy_collection");
		canvasCamera.Find("ToyColPopupCanvas/Canvas/Image/TxtYouNeed").gameObject.GetComponent <Text>().text = string.Format(Translate.Instance.getString("toys_to_process"), doorsConf.getToysToOpenDoor(doorNum - 1));
		
		
		canvasCamera.Find("ToyColPopupCanvas/Canvas/Image/TxtUnderOpen").gameObject.GetComponent <Text>().text = Translate.Instance.getString("under_open");
		canvasCamera.Find("ToyColPopupCanvas/Canvas/Image/TxtUnderAll").gameObject.GetComponent <Text>().text = Translate.Instance.getString("under_all");
		
		canvasCamera.Find("ToyColPopupCanvas/Canvas/Image/TxtOpened").GetComponent <Text> ().text = oGameStatus.openToysIds.Count.ToString();
		canvasCamera.Find("ToyColPopupCanvas/Canvas/Image/TxtAll").GetComponent <Text> ().text = doorsConf.getToysToOpenDoor(doorNum - 1).ToString();
		
		// Listeners are cleared first because this popup is reused, and each opening would
		// otherwise add another handler.
		canvasCamera.Find("ToyColPopupCanvas/Canvas/Image/BuyBtn").GetComponent <Button>().onClick.RemoveAllListeners();
		canvasCamera.Find("ToyColPopupCanvas/Canvas/Image/BuyBtn").GetComponent <Button>().onClick.AddListener(() => {LoadToyCollectionScene (tmpDoorNum); }); 
		
		if (oGameStatus.openToysIds.Count >= doorsConf.getToysToOpenDoor(doorNum - 1))
		{
			canvasCamera.Find ("ToyColPopupCanvas/Canvas/Image/YesNoAllEggsNeeded").GetComponent<Image>().sprite = Resources.Load <Sprite> ("Yes");
		} 
		else 
		{
			canvasCamera.Find ("ToyColPopupCanvas/Canvas/Image/YesNoAllEggsNeeded").GetComponent<Image>().sprite = Resources.Load <Sprite> ("No");
		}
		
		int num = 1;
		// Fills the four nest slots for the door's group: door 2 covers levels (2 - 1) * 4 + 1 to
		// 8, and completed ones show their egg and a Yes mark.
		for (int i = 1; i < 5; i++)
		{
			Debug.Log("Temp level number = "+num);
			
			num = (doorNum - 1) * 4 + i;
			if (oGameStatus.levelsInfo[num-1].status == LevelStatus.statusComplete)
			{
				canvasCamera.Find ("ToyColPopupCanvas/Canvas/Image/EggNest" + i).GetComponent<Image>().sprite = Resources.Load <Sprite> ("nest_with_egg" + num);
				canvasCamera.Find ("ToyColPopupCanvas/Canvas/Image/EggNest" + i + "/YesNo").GetComponent<Image>().sprite = Resources.Load <Sprite> ("Yes");
			}
			else
			{
				canvasCamera.Find ("ToyColPopupCanvas/Canvas/Image/EggNest" + i).GetComponent<Image>().sprite = Resources.Load <Sprite> ("dark_nest");
				canvasCamera.Find ("ToyColPopupCanvas/Canvas/Image/EggNest" + i + "/YesNo").GetComponent<Image>().sprite = Resources.Load <Sprite> ("No");
			}
		}
	}
	
	public void YesNo(int eggNum, int status)
	{
		
	}

	/// <summary>
	/// Unlike LoadToyCollectionScene, this replaces the current scene and does not store the return
	/// scene.
	/// </summary>
	public void LoadToyCollection(int toyCollectionNum)
	{
		PlayerPrefs.SetInt("ToyCollectionNum", toyCollectionNum);
		Application.LoadLevel("ToyCollection");
	}

	private void SetCoinsTxt()
	{
		GameObject.Find("CoinNum").GetComponent <Text>().text = coins.ToString(); 
	}

	private void SetBearTxt(int bearNum)
	{
		GameObject.Find ("BearNum").GetComponent <Text> ().text = bearNum.ToString ();
	}

	public void DisableCanvas(Transform canvas)
	{
		canvas.gameObject.SetActive(false);
	}

	public void EnableCanvas(Transform canvas)
	{
		canvas.gameObject.SetActive(true);
	}


	public void GirlsAd () {
		Application.OpenURL ("market://details?id=zenrizo.com.surpriseeggsgirls");
	}

	public void BoysAd () {
		Application.OpenURL ("market://details?id=zenrizo.com.surpriseeggsboys");
	}
}
