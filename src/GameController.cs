/*
 * Runs one level's egg screen. Start reads the level number, score, coins and opened-toy status
 * from PlayerPrefs, hands each small egg its toy and sends one egg to the big egg. Eggs and the
 * big egg call back through SendMessage or public methods, and each toy reveal adds score; a new
 * toy also adds progress, coins and a saved status entry. Once every small egg is opened, the
 * level summary saves level results, lights three stars and may advance by itself. Scene changes
 * save score and coins first and show an interstitial ad when the game is not purchased.
 */
using UnityEngine; 
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ZenriZo.GameLogic;
using System.Linq;

public class GameController : MonoBehaviour { 
	public Transform[] eggs;
	public Transform bigEgg;
	public Canvas canvasEggs;
	public Transform canvasLevelSummary;
	public Transform backgroundImg;
	public Transform scoreLbl;
	public Transform coinsLbl;
    public Transform Loadprogres;
	public Transform txtLevelNum;
    float Loadprogressum;

    public string scoreTxt;
    private int currentLevel = 1;

	private AdsScript mobileAds;
	private int score;
	private int coins;
	public AudioClip soundNewToy;
	public AudioClip soundGameOver;
	//The game object where the sound is played
	public string soundSourceTag = "Sound";
	internal GameObject soundSource;
    
    public string musicSourceTag = "Music";
    internal GameObject musicSource;
	[Tooltip("The bonus effect that shows how much bonus we got when we hit a target")]
	public Transform bonusEffect;
    public Transform bonusEffectCoin;
	//Indicates the position of the the canvas from the bottom of the screen
    private float bottomMargin;
    //Indicates the position of the the canvas from the top of the screen
    private float topMargin;
    //Indicates the position of the the canvas from the left and right of the screen
    private float leftRightMargin;

	MySerialization oMySerialization;	
	GameStatus oGameStatus;
    Sound oSound;
	private bool maxFillRate = false;
    /// <summary>
    /// True until the first OpenRandomSmallEgg call, which picks by level type instead of at
    /// random.
    /// </summary>
    private bool first;


    void Awake()
    {

    }

	// Use this for initialization
	void Start () {
        first = true;
        mobileAds = GetComponent<AdsScript>();
		PlayerPrefs.SetInt ("gamePurchased", 0);

		if (PlayerPrefs.GetInt ("gamePurchased", 0) == 1)
		{
			ChangeEggsPositions();
		}

		
        scoreTxt = Translate.Instance.getString("score_text");
        // Levels are 1-based here, while level config and toy lookups take currentLevel - 1.
        currentLevel = PlayerPrefs.GetInt ("CurrentLvl");
        txtLevelNum.GetComponent<Text>().text = currentLevel.ToString();
        SetBackground();
        // The margins scale with the canvas, so a scale factor of 2 gives 200, 240 and 100.
        bottomMargin = 100 * canvasEggs.scaleFactor;
		topMargin = 120 * canvasEggs.scaleFactor;
		leftRightMargin = 50 * canvasEggs.scaleFactor; 				
		LoadScoreAndCoinsFromUserPref();
		LoadEggs();
		// Has to run before InitializeProgress, which reads oGameStatus.
		LoadGameStatusFromUserPrefs();
        InitializeProgress();
        if (PlayerPrefs.GetInt("gamePurchased", 0) == 0)
        {
            oSound = gameObject.AddComponent<Sound>();
        }
		if(GameObject.FindGameObjectWithTag(soundSourceTag))
			soundSource = GameObject.FindGameObjectWithTag(soundSourceTag);

        if (GameObject.FindGameObjectWithTag(musicSourceTag))
            musicSource = GameObject.FindGameObjectWithTag(musicSourceTag);

    }
    /// <summary>
    /// Age is the difference in calendar years only and has to exceed 18, so a birth year exactly
    /// 18 years back returns false. A zero or missing year also returns false.
    /// </summary>
    bool IsAdult()
    {
        int year = PlayerPrefs.GetInt("UserBirthYearKey");
        if (year > 0)
        {
            int age = DateTime.Now.Year - year;
            return age > 18;
        }
        else
        {
            return false;
        }
    }

    void setScoreTxt()
    {
        scoreLbl.GetComponent<Text>().text =scoreTxt + ": " + score.ToString();
    }
	//load scores from user prefs:
	void LoadScoreAndCoinsFromUserPref()
	{
		score = PlayerPrefs.GetInt("UserScore");
        setScoreTxt();
		coins = PlayerPrefs.GetInt ("UserCoins");
		coinsLbl.GetComponent<Text> ().text = coins.ToString ();
	}
	//save scores to user prefs:
	void SaveScoreAndCoinsToUserPref()
	{
		PlayerPrefs.SetInt("UserScore" , score);
		PlayerPrefs.SetInt("UserCoins" , coins);
	}
	// Update is called once per frame
	void Update () {
		// Coins are read back from PlayerPrefs every frame, so any coin change that is not saved
		// to prefs in the same frame is overwritten.
		coins = PlayerPrefs.GetInt("UserCoins");
		coinsLbl.GetComponent<Text>().text = coins.ToString();
	}
	void SetBackground() {

	

		Debug.Log (LevelsConf.instance.GetLevelBackgroundImage (currentLevel-1));
		if(backgroundImg)
			backgroundImg.GetComponent<Image>().sprite = Resources.Load<Sprite> (LevelsConf.instance.GetLevelBackgroundImage (currentLevel-1));
		




	}


	void LoadEggs() {
		
		// The level's toy list needs at least as many entries as there are eggs, because egg i
		// gets toy i and index i.
		List<Toy> eggTypes = LevelsConf.instance.getLevelEggs (currentLevel - 1);
       
		int i = 0;
		//initiate toys in egg:
		foreach(Transform item in eggs) {
			object[] _params  = new object[2];
			_params[0] = eggTypes[i];
			_params[1] = i;

			// SendMessage calls SetEgg on each component of that egg object and passes the array
			// as one argument.
			item.SendMessage("SetEgg", _params);    
			i++;

		}
		OpenRandomSmallEgg();
       

	}

	public void OpenRandomSmallEgg() {
		object[] _params  = new object[2];
        if (first)
        {
            // The first pick is the first egg, in array order, whose toy has this level's own
            // type.
            int eggIndex = 0;
            foreach (Transform item in eggs)
            {
                if (item.GetComponent<EggScript>().toy.LevelType == LevelsConf.instance.GetLevelType(currentLevel - 1))
                {
                    break;
                }
                eggIndex++;
            }
            _params[0] = eggs[eggIndex].GetComponent<EggScript>().toy;
            _params[1] = eggIndex;
            bigEgg.SendMessage("SetEggType", _params);
            first = false;
        }
        else
        {
            // Returning here also ensures the loop below finds an unopened egg and ends.
            if (AllEggsOpened())
                return;
            int rand = 1;
            bool eggOpened = false;
            do
            {
                // The integer Range returns 0 to eggs.Length - 1.
                rand = Mathf.FloorToInt(UnityEngine.Random.Range(0, eggs.Length));
                eggOpened = eggs[rand].GetComponent<EggScript>().opened;
            } while (eggOpened);
            _params[0] = eggs[rand].GetComponent<EggScript>().toy;
            // eggNum equals the array index, because LoadEggs assigns it that way.
            _params[1] = eggs[rand].GetComponent<EggScript>().eggNum;
            bigEgg.SendMessage("SetEggType", _params);
        }

		
	}
	/// <summary>
	/// Called by a small egg through SendMessage; it forwards the toy and slot index to the big egg
	/// unchanged.
	/// </summary>
	void SetBigEgg(object[] _params)
	{
		bigEgg.SendMessage("SetEggType", _params); 

	}

	public void onBigEggClick() {
		string spriteName  = bigEgg.GetComponent<Image> ().sprite.name;

	}

	public void ToyOpened(int _toyID) 
	{
		// This marks the egg opened before the check below, so the last reveal triggers the
		// summary.
		setSmallEggToyImage();
		if (AllEggsOpened()) {
			Debug.Log ("AllEggsOpened");
			ShowLevelSummaryPopup (0);
		}
	}


	

	/// <summary>
	/// Counts this level's toys already in the saved open list and adds them to the bar at start.
	/// For example, 3 such toys with toysPerLevel 10 add 0.3.
	/// </summary>
	void InitializeProgress()
	{
        int toyIndex = 0;
        
        List<Toy> toys = ToyCollection.instance.getToysByLevel(currentLevel-1);
        
        foreach (Toy tmpToy in toys)
        {
            foreach (int id in oGameStatus.openToysIds)
            {
                if (tmpToy.Id == id)
                {
                    toyIndex++;
                }
            }
        }
        
        
        OpenedNewToyIncreaseProgress(toyIndex);
		
	}

	void OpenedNewToyIncreaseProgress(int increaseNum)
	{

        // The float cast keeps the division fractional; integer division would add 0 for any count
        // below toysPerLevel.
        Loadprogres.Find(string.Empty).GetComponent<Image>().fillAmount += increaseNum / (float)ToyCollection.toysPerLevel;

    }

    AudioClip getRandomToyAudioClip()
	{
		// Picks toy_sound_1 to toy_sound_4. A clip that fails to load is null, and
		// PlayAudioClipSound skips it.
		int rand = UnityEngine.Random.Range(1, 5);
		AudioClip gotSound = (AudioClip)Resources.Load("Music/toy_sound_"+rand, typeof(AudioClip));
		return gotSound;
	}

	AudioClip getSmallToyAudioClip(){
		// The integer Range gives beep1 to beep10.
		int rand = UnityEngine.Random.Range ( 1 , 11);
		AudioClip gotSound = (AudioClip)Resources.Load("Music/beep"+rand, typeof(AudioClip));
		return gotSound;
	}
	bool AllEggsOpened()
	{
		foreach(Transform item in eggs) 
		{
			if (!item.GetComponent<EggScript>().opened) {
				return false;
			} 
		}	
		return true;
	}

	public void setSmallEggToyImage() {
		// The big egg's smallOpenEggNum is used directly as an index into eggs.
		int smallOpenEggNum = bigEgg.GetComponent<BigEggScript>().smallOpenEggNum;
		eggs[smallOpenEggNum].SendMessage("SetToyImage");
	}

	public void AddToyIdToOpenToysCollection(int toyId)
	{
        // Score grows on every reveal, repeats included. Only a toy not yet in the saved list adds
        // progress, coins, the bonus effect and a status save.
        Toy tmpToy = ToyCollection.instance.getToyById(toyId);
        
        int hitTargetBonus = tmpToy.Points;
        score = score + hitTargetBonus;
		setScoreTxt ();

		// A repeated toy plays a random toy sound and saves only score and coins.
		foreach (int id in oGameStatus.openToysIds)
		{
			if (toyId == id)
			{
				PlayToySound();
				SaveScoreAndCoinsToUserPref();
				return;
			}
		}
        // Progress moves only for toys of the current level, so a new toy from another level is
        // recorded without filling the bar.
        if (ToyCollection.instance.getToysByLevel(currentLevel - 1).Exists(t => t.Id == toyId))//check if it is a new toy in this level
        {
            OpenedNewToyIncreaseProgress(1); //if it is a new toy casted in the level, increase the progress bar
        }
			
		oGameStatus.openToysIds.Add(toyId);
		
		oMySerialization.SaveObjToUserPref("UserGameStat", oGameStatus);
		PlayAudioClipSound(soundNewToy);
		float width = bigEgg.GetComponent<RectTransform>().rect.width;
		float height = bigEgg.GetComponent<RectTransform>().rect.height;

		// The effect spawns at the big egg's position, shifted right by half its rect width and up
		// by a third of its height.
		Vector3 position = new Vector3((bigEgg.position.x+width/2),(bigEgg.position.y+height/3), bigEgg.position.z);
        ShowBonnusEffect(hitTargetBonus/10, position);
        // Coins are a tenth of the points by integer division, so 25 points give 2 coins.
        coins += hitTargetBonus/10;

        coinsLbl.GetComponent<Text>().text = coins.ToString();
		SaveScoreAndCoinsToUserPref();
	}

	public void PlayToySound()
	{
		PlayAudioClipSound(getRandomToyAudioClip());
	}
	public void SetSmallToySound()
	{
		PlayAudioClipSound(getSmallToyAudioClip());
	}


	public void PlayAudioClipSound(AudioClip soundClip)
	{
       
        // Plays only when there is a tagged sound source, a loaded clip, and sound switched on in
        // oSound, which Start adds.
        if (soundSource && soundClip && oSound.isSoundOn())
        {
			
            soundSource.GetComponent<AudioSource>().PlayOneShot(soundClip);
		}
    }
  
	void ShowBonnusEffect(int _hitTargetBonus, Vector3 _position)
	{
		// Both prefabs must be assigned; the spawned copy comes from bonusEffect, and its Text
		// child is placed 200 units left and 20 up and shows the bonus.
		if(bonusEffect && bonusEffectCoin) {
            AudioClip gotSound = (AudioClip)Resources.Load("Music/beep3", typeof(AudioClip));
            PlayAudioClipSound(gotSound);
            Transform effect_coin = Instantiate(bonusEffect, _position, Quaternion.identity);

            effect_coin.Find("Text").GetComponent<Transform>().position = _position + new Vector3(-200, 20, 0);
            effect_coin.Find("Text").GetComponent<Text>().text = "+" + _hitTargetBonus.ToString();
			// The integer Range gives a tilt of -10 to 9 degrees about the z axis.
			effect_coin.eulerAngles = Vector3.forward*UnityEngine.Random.Range(-10,10);
		}

	}
	
		
	void LoadGameStatusFromUserPrefs()
	{
		if(oMySerialization == null)
			oMySerialization = gameObject.AddComponent<MySerialization>();
		
		
		// The as cast leaves oGameStatus null if the stored object is not a GameStatus.
		oGameStatus = oMySerialization.LoadObjFromUserPref("UserGameStat") as GameStatus;
	}
	
	/// <summary>
	/// Marks the current level complete, raises its saved high score, opens the next level if it is
	/// closed and stores a total under HighScore. The total uses this run's score for the current
	/// level and saved high scores for the rest. For example, with high scores 50, 40 and 70, on
	/// level 2 with a score of 30, level 2 keeps 40 and the total is 50 + 30 + 70 = 150.
	/// </summary>
	void SaveLevelStateToUserPrefs()
	{
		try 
		{
			int count = 0;
			int highest = 0;
			for (int i = 0; i < LevelStatus.levelNumber; i++) {
				
				if((i + 1) == currentLevel) {
					oGameStatus.levelsInfo[i].status = LevelStatus.statusComplete;
					if(oGameStatus.levelsInfo[i].highScore < score)
						oGameStatus.levelsInfo[i].highScore = score;
					count += score;
					highest = oGameStatus.levelsInfo[i].highScore;
				} else {
					count += oGameStatus.levelsInfo[i].highScore;
				}
				
				// The bound check keeps i + 1 inside levelsInfo when the current level is the last
				// one.
				if((i + 1) == currentLevel && i < (LevelStatus.levelNumber-1) && oGameStatus.levelsInfo[i + 1].status == LevelStatus.statusClose) {

						oGameStatus.levelsInfo[i + 1].status = LevelStatus.statusOpen;
						
				}
				
			}
			
			
			
			
			oMySerialization.SaveObjToUserPref ("UserGameStat", oGameStatus);
			PlayerPrefs.SetInt("HighScore", count);
		} 
		
		catch (Exception exception) 
		{
			// A failure is only logged, and any save after the failing step does not happen.
			Debug.Log (exception.Message);
		}		
	}
	/// <summary>
	/// Fills the summary texts and greys the three stars for timer to light, then saves level state
	/// and starts the star sequence. Nothing happens when canvasLevelSummary is unassigned.
	/// </summary>
	private void ShowLevelSummaryPopup(int hightScore)
	{
		try {

            if (canvasLevelSummary)
            {

                canvasLevelSummary.gameObject.SetActive(true);
                canvasLevelSummary.Find("GameOver/LevelCompleteImg").gameObject.SetActive(true);
                canvasLevelSummary.Find("GameOver/LevelCompleteImg/TxtLevelSummary").gameObject.GetComponent<Text>().text = Translate.Instance.getString("level_text") + " " + currentLevel.ToString() + " " + Translate.Instance.getString("summary_text");
                canvasLevelSummary.Find("GameOver/LevelCompleteImg/TxtCoins").gameObject.GetComponent<Text>().text = Translate.Instance.getString("coins_text") + ": " + coins.ToString();
                canvasLevelSummary.Find("GameOver/LevelCompleteImg/TxtPoints").gameObject.GetComponent<Text>().text = Translate.Instance.getString("score_text") + ": " + score.ToString();

                for (int i = 1; i < 4; i++)
                {
                    canvasLevelSummary.Find("GameOver/LevelCompleteImg/ImgStar" + i).gameObject.GetComponent<Image>().color = Color.grey;
                }

                SaveLevelStateToUserPrefs();
                playTimer();
                if (PlayerPrefs.GetInt("AutoPlay") == GameConsts.PrefAutoPlayOn)
                {
                    autoPLay();
                }
            }
   
	} 
	catch (Exception exception) 
	{
			Debug.Log (exception.Message);
	}	
}
   IEnumerator autoplay(float delay)
    {
        // With the 4 second delay, the Next button animates at 4 s and 8 s, and the next level
        // loads at 12 s.
        yield return new WaitForSeconds(delay);
        canvasLevelSummary.Find("GameOver/LevelCompleteImg/ButtonNext").GetComponent<Animation>().Play();
        yield return new WaitForSeconds(delay);
        canvasLevelSummary.Find("GameOver/LevelCompleteImg/ButtonNext").GetComponent<Animation>().Play();
        yield return new WaitForSeconds(delay);
        LoadNextLevel();

    }

    public void autoPLay()
    {
        StartCoroutine(autoplay(4.0f));
    }
    IEnumerator timer(float delay)
	{
		// With a delay of 0.5, stars 1 to 3 light at 0.5, 1.0 and 1.5 seconds, each with a pop
		// sound, and the summary sound plays at 2.0 seconds.
		for (int i = 1; i < 5; i++)
		{
			if (i < 4) 
			{
				yield return new WaitForSeconds(delay);
				AudioClip myClip = (AudioClip)Resources.Load("Music/PopStar", typeof(AudioClip));
				PlayAudioClipSound (myClip);
				canvasLevelSummary.Find("GameOver/LevelCompleteImg/ImgStar" + i).gameObject.GetComponent<Image>().color = Color.white;
				canvasLevelSummary.Find("GameOver/LevelCompleteImg/ImgStar" + i).gameObject.GetComponent<Animation>().Play("Star");
			} 
			else
			{
				yield return new WaitForSeconds(delay);
				AudioClip myClip = (AudioClip)Resources.Load("Music/LevelSummary", typeof(AudioClip));
				PlayAudioClipSound (myClip);
			}

		}
	}
	public void playTimer()
	{
		StartCoroutine(timer(0.5f));
	}
//--------------------------
	public void OpenToyCollectionScene() 
	{
      
        PlayerPrefs.SetInt("UserCoins", coins);
		// Integer division groups four levels per collection: levels 1 to 4 give 1, and level 6
		// gives 5 / 4 + 1 = 2.
		int toyCollectionNum = (currentLevel - 1) / 4  + 1;
		PlayerPrefs.SetInt("ToyCollectionNum" , toyCollectionNum);
		
		// Stores this scene's name. The collection scene is loaded additively, so this scene stays
		// loaded beneath it.
		PlayerPrefs.SetString("LastLoadedSceneKey", SceneManager.GetActiveScene().name);
        Application.LoadLevelAdditive("ToyCollection");
		
	}
	public void LoadSameLevel()
	{
		SaveScoreAndCoinsToUserPref();
		// Without the purchase flag, an interstitial is shown here instead of loading Main.
		if(PlayerPrefs.GetInt("gamePurchased", 0) == 0)//not purchased
			mobileAds.ShowInterstitial();
		else
			SceneManager.LoadScene("Main");

	}
	
	public void LoadNextLevel()
	{
		// Stores the next level number with OpenNextLevel set to 1; LoadLevelsScene stores the
		// same level number but with 0.
		PlayerPrefs.SetInt("CurrentLvl" , (currentLevel + 1) );
		PlayerPrefs.SetInt("OpenNextLevel" , 1 );
		SaveScoreAndCoinsToUserPref();
		if (PlayerPrefs.GetInt("gamePurchased", 0) == 0)//not purchased
			mobileAds.ShowInterstitial();
		else
			SceneManager.LoadScene("Levels");
	}
    public void LoadLevelsScene()
    {
        PlayerPrefs.SetInt("CurrentLvl", (currentLevel + 1));
        PlayerPrefs.SetInt("OpenNextLevel", 0);
        SaveScoreAndCoinsToUserPref();
        if (PlayerPrefs.GetInt("gamePurchased", 0) == 0)//not purchased
            mobileAds.ShowInterstitial();
        else
            SceneManager.LoadScene("Levels");
    }
    public void OpenLevelsScene()
	{
        PlayerPrefs.SetInt("OpenNextLevel", 0);
        SaveScoreAndCoinsToUserPref();
        if (PlayerPrefs.GetInt("gamePurchased", 0) == 0)//not purchased
		    mobileAds.ShowInterstitial();
        // Unlike the other loaders, this one loads Levels whether or not the ad was shown.
        SceneManager.LoadScene ("Levels");
	}

	/// <summary>
	///  update egg position for mac shape screen.
	/// </summary>
	void ChangeEggsPositions() 
	{
		for (int i = 0; i <= 4; i++)
		{
            // Screen.height is an int, so each shift uses integer division. For example, 1080 / 18
            // moves eggs 0 to 4 down 60 pixels, and the paired slots after them move by smaller
            // fractions.
            eggs[i].GetComponent<Transform>().position += new Vector3(0, -Screen.height / 18, 0);
		}
        eggs[5].GetComponent<Transform>().position += new Vector3(0, -Screen.height / 22, 0);
        eggs[17].GetComponent<Transform>().position += new Vector3(0, -Screen.height / 22, 0);

        eggs[6].GetComponent<Transform>().position += new Vector3(0, -Screen.height / 28, 0);
        eggs[16].GetComponent<Transform>().position += new Vector3(0, -Screen.height / 28, 0);

        eggs[7].GetComponent<Transform>().position += new Vector3(0, -Screen.height / 45, 0);
        eggs[15].GetComponent<Transform>().position += new Vector3(0, -Screen.height / 45, 0);

        eggs[8].GetComponent<Transform>().position += new Vector3(0, -Screen.height / 100, 0);
        eggs[14].GetComponent<Transform>().position += new Vector3(0, -Screen.height / 100, 0);
	}

    public void ShowLevelsScene()
    {
        SceneManager.LoadScene("Levels");
    }

    public void LoadToyCollection()
    {
        SceneManager.LoadScene("ToyCollection");
    }

}
