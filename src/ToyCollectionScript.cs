/*
 * Drives the toy-collection shelf screen. On start it reads the coin total, the collection page
 * number and the serialized GameStatus from PlayerPrefs, then fills four shelf rows with either
 * toy sprites or coin placeholders. Each filled slot gets a button listener that captures the toy
 * id, the slot transform and the level type, and opens a play popup for an owned toy or a buy
 * popup for a locked one. Buying takes the price off the cached coins, saves the new total, counts
 * the display down, adds the id to openToysIds and saves the status again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenriZo.GameLogic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
public class ToyCollectionScript : MonoBehaviour {
    /// <summary>
    /// 1-based collection page, and each page shows four levels. Start overwrites it from
    /// PlayerPrefs. A stored 0 behaves like 1, because LoadToys only shifts the start index for
    /// values above 1.
    /// </summary>
    private int toyCollectionNum = 1;
    private List<int> openToysIDs = new List<int>();
    public Canvas canvasCollection = null;
    public Transform buyToy = null;
    public Transform playToy = null;
    /// <summary>
    /// Added to this GameObject the first time the status is loaded, then reused by
    /// SaveGameStatusToUserPrefs.
    /// </summary>
    private MySerialization oMySerialization;
    /// <summary>
    /// Set in Start only when an object with soundSourceTag exists. While it is null,
    /// PlayAudioClipSound plays nothing.
    /// </summary>
    internal GameObject soundSource;
    public string soundSourceTag = "Sound";
    private GameStatus oGameStatus;
    /// <summary>
    /// Cached copy of the "UserCoins" pref. BuyToy changes this field and the pref together, and
    /// the buy popup compares prices against this field.
    /// </summary>
    private int coins;
    private Sound oSound;
    // Use this for initialization
    void Start () {
        coins = PlayerPrefs.GetInt("UserCoins");
        oSound = gameObject.AddComponent<Sound>();
        SetCoinsTxt();
        toyCollectionNum = PlayerPrefs.GetInt("ToyCollectionNum");
        Debug.Log("toyCollectionNum" + toyCollectionNum);
        // Must run before LoadToys, which reads oGameStatus.openToysIds for every slot.
        LoadGameStatusFromUserPrefs();
        LoadToys();
        SetScrollToCurrentLevelToyCollectoion();

        // Looked up after the shelves are built. It is only needed once a toy is clicked, which
        // cannot happen before Start finishes.
        if (GameObject.FindGameObjectWithTag(soundSourceTag))
        {
            soundSource = GameObject.FindGameObjectWithTag(soundSourceTag);

        }


    }

    /// <summary>
    /// Moves the content so the current level's shelf is in view. The level's position on its
    /// four-level page is currentLevel % 4, with 0 mapped to 4: level 6 gives 2 and level 8 gives
    /// 4. Position 1 (levels 1, 5, 9) returns without moving, and level 0 skips everything.
    /// Content's y is reduced by the world y of the "Pos_col_N" marker.
    /// </summary>
    void SetScrollToCurrentLevelToyCollectoion()
    {
        try
        {
           int currentLevel = PlayerPrefs.GetInt("CurrentLvl");
             Debug.Log("currentLevel" + currentLevel +"currentLevel modulos" + currentLevel%4);
             if (currentLevel != 0)
            {
                int lastLevelIndex = currentLevel % 4;
                if (lastLevelIndex == 1){ return;}
                if (lastLevelIndex == 0) { lastLevelIndex = 4; };
                Transform objShelfToyImage = canvasCollection.transform.Find("ScrollView/Content/Pos_col_"+ lastLevelIndex) .transform;
                Debug.Log("objShelfToyImage" + objShelfToyImage.position);
                //scroll to end
                GameObject.Find("Content").transform.position = new Vector2(GameObject.Find("Content").transform.position.x, GameObject.Find("Content").transform.position.y - (objShelfToyImage.position.y));

            }
        }
        catch (Exception ex)
        {

            // A missing marker or Content object throws here, so the scroll is skipped and only
            // logged.
            Debug.Log("ex.Message" + ex.Message);

        }


    }

    /// <summary>
    /// Shows the cached coins field, not the pref, so update coins before calling this.
    /// </summary>
    void SetCoinsTxt()
    {
        GameObject.Find("ScoreNum").GetComponent<Text>().text = coins.ToString();
    }

   
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {           
            // The scene name stored under "LastLoadedSceneKey" wins. "Levels" is used only when
            // that stored string is empty.
            if (PlayerPrefs.GetString("LastLoadedSceneKey") != string.Empty)
            {
                SceneManager.LoadScene(PlayerPrefs.GetString("LastLoadedSceneKey"));
            }
            else
            {
                SceneManager.LoadScene("Levels");
            }
        }
    }

    /// <summary>
    /// When the active scene is "Main", only the "ToyCollection" scene is unloaded and Main stays
    /// loaded. From any other scene, "Levels" replaces everything.
    /// </summary>
    public void LoadLevelsScene()
    {
        Scene scene = SceneManager.GetActiveScene();
        string sceneName = scene.name;
        if(sceneName == "Main"){
          SceneManager.UnloadSceneAsync("ToyCollection");
        }else{
        
        SceneManager.LoadScene("Levels");
        }
    }

    private void LoadGameStatusFromUserPrefs()
    {
        if (oMySerialization == null)
        {
            oMySerialization = gameObject.AddComponent<MySerialization>();
        }
        // The 'as' cast gives null when the stored object is not a GameStatus, and LoadToys would
        // then fail on oGameStatus.
        oGameStatus = oMySerialization.LoadObjFromUserPref("UserGameStat") as GameStatus;

    }

    private void SaveGameStatusToUserPrefs()
    {
        // Writes the whole status back under the key it was loaded from. It relies on
        // oMySerialization having been created during loading.
        oMySerialization.SaveObjToUserPref("UserGameStat", oGameStatus);
    }

    //Load toys
    void LoadToys()
    {
        // One row per level on the current page. Page n starts at level index (n-1)*4, so page 3
        // covers indices 8 to 11. Slots are named "toyshelf{slot}_{row}", with row 1 to 4 and slot
        // 1 to toysPerLevel.
        int toyLength = 4;
        int startFromToy = 0;
        if (toyCollectionNum > 1)
        {
            //calculate all trio belows current CollectionNum
            startFromToy = ((toyCollectionNum - 1) * 4);
        }

        for (int i = 0; i < toyLength; i++)
        {

            // Names the Resources folder whose sprites hold this level's toy images.
            string levelType = LevelsConf.instance.GetLevelType(startFromToy + i);
           
            List<Toy> toysByLevel = ToyCollection.instance.getToysByLevel(startFromToy + i);
            string result = string.Empty;
            foreach (Toy toy in toysByLevel)
            {
                result = result + "   " + toy.ImageName;
            }
            Debug.Log(levelType + result);
            
            //image details for toy colloection with image field         
            int collNum = 1;
            // Toys fill slots in list order. collNum counts 1-based slots and breaks once
            // toysPerLevel slots are used, so any extra toys in the list get no slot.
            foreach (Toy toy in toysByLevel){//load yellow toys collection
                if(collNum>ToyCollection.toysPerLevel){
                    break;
                }
                 
                    Transform objShelfToyImage = canvasCollection.transform.Find("ScrollView/Content/toyshelf" + collNum + "_" + (i + 1) + "/Image").transform;
                    //if open set sprite
                    if (oGameStatus.openToysIds.Contains(toy.Id))
                    {
                        // Loads every sprite in the level folder and keeps the one whose name
                        // matches the toy. If none matches, the slot keeps whatever sprite it
                        // already had.
                        Sprite[] toyLevelImage = Resources.LoadAll<Sprite>(levelType);
                        foreach (Sprite sprite in toyLevelImage)
                        {
                            if (sprite.name == toy.ImageName)
                            {
                                objShelfToyImage.GetComponent<Image>().sprite = sprite;
                            }
                        }

                        objShelfToyImage.GetComponent<Image>().SetNativeSize();
                        objShelfToyImage.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
                        Debug.Log("canvasCollection.scaleFactor= " + canvasCollection.scaleFactor);
                        // The shelf offset is multiplied by the canvas scale factor. With
                        // scaleFactor 2 and ImageShelfOffset 10, the image moves up 20 units.
                        objShelfToyImage.transform.position = new Vector3(objShelfToyImage.transform.position.x, objShelfToyImage.transform.position.y + canvasCollection.scaleFactor * toy.ImageShelfOffset, objShelfToyImage.transform.position.z);
                        // click for dyna collection
                        int _toyid = toy.Id;
                        Transform _image = objShelfToyImage;
                        string _levelType = levelType;
                        // The lambda captures this iteration's copies (_toyid, _image,
                        // _levelType), so each slot's button opens its own toy.
                        objShelfToyImage.transform.GetComponent<Button>().onClick.AddListener(() => OpenPlayToyPopupint(_toyid, _image, _levelType));
                    }
                    else
                    { //if closed set default coin image
                        // A locked toy shows the coin sprite at full scale, and its price is
                        // written into the CoinText child.
                        objShelfToyImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("coin");
                        objShelfToyImage.GetComponent<Image>().SetNativeSize();
                        objShelfToyImage.transform.localScale = new Vector3(1f, 1f, 1f);
                        objShelfToyImage.Find("CoinText").GetComponent<Text>().text = toy.Points.ToString();
                        // click for dyna collection end
                        int _toyid = toy.Id;
                        Transform _image = objShelfToyImage;
                        string _levelType = levelType;
                        objShelfToyImage.transform.GetComponent<Button>().onClick.AddListener(() => OpenBuyToyPopupint(_toyid, _image, _levelType));
                    }
                    collNum++;

            }
            // Slots beyond the level's toy count get the coin sprite but no price and no click
            // listener. With three slots per level and two toys, collNum ends at 3 and only slot 3
            // is blanked here.
            if (collNum<=ToyCollection.toysPerLevel)
            {
                
                    do
                    {
                        Transform objShelfToyImage = canvasCollection.transform.Find("ScrollView/Content/toyshelf" + collNum + "_" + (i + 1) + "/Image").transform;
                        //if closed set default coin image
                        objShelfToyImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("coin");
                        objShelfToyImage.GetComponent<Image>().SetNativeSize();
                        objShelfToyImage.transform.localScale = new Vector3(1f, 1f, 1f);
                        collNum++;
                    } while (collNum<=ToyCollection.toysPerLevel);
                
            }
           
        }

    }

   
    /// <summary>
    /// Sets the popup background from the toy's level config and picks the toy sprite by name from
    /// the level folder, the same way LoadToys does.
    /// </summary>
    public void OpenPlayToyPopupint(int toyid, Transform _objShelfToyImage, string levelType)
    {
        Toy toy = ToyCollection.instance.getToyById(toyid);
       
        //enable popup
        playToy.Find("Play").GetComponent<Image>().sprite = Resources.Load<Sprite>(LevelsConf.instance.GetLevelBackgroundImage(toy.Level));
        playToy.gameObject.SetActive(true);
        //setImage
        Sprite[] toyLevelImage = Resources.LoadAll<Sprite>(levelType);
        foreach (Sprite sprite in toyLevelImage)
        {
            if (sprite.name == toy.ImageName)
            {
                playToy.Find("Play/Toy").GetComponent<Image>().sprite = sprite;
            }
        }
        // Clears the handler from any earlier opening so that one tap plays only one animation.
        playToy.Find("Play/Toy").transform.GetComponent<Button>().onClick.RemoveAllListeners();
        playToy.Find("Play/Toy").transform.GetComponent<Button>().onClick.AddListener(() => PlayRandomToyAnimation()); 
        // Resets scale and rotation so the last animation's leftover transform does not carry into
        // the new popup.
        playToy.Find("Play/Toy").GetComponent<Transform>().localScale = new Vector3(1f,1f, 1f);
        playToy.Find("Play/Toy").GetComponent<Transform>().localRotation = Quaternion.identity;
    }


    void PlayRandomToyAnimation()
    {
        playToy.Find("Play/Toy").GetComponent<Animation>().Play(GetToyAnimationName());
        PlayAudioClipSound(getRandomToyAudioClip());
    }

    /// <summary>
    /// Plays only when a sound object was found, the clip loaded, and the Sound component reports
    /// sound on.
    /// </summary>
    public void PlayAudioClipSound(AudioClip soundClip)
    {
        if (soundSource && soundClip && oSound.isSoundOn())
        {
            soundSource.GetComponent<AudioSource>().PlayOneShot(soundClip);
        }
    }

    AudioClip getRandomToyAudioClip()
    {
        // With int arguments the upper bound is excluded, so rndToy is 1 to 4 and picks one of
        // toy_sound_1 to toy_sound_4.
        int rndToy = UnityEngine.Random.Range(1, 5);
        AudioClip soundClip = (AudioClip)Resources.Load("Music/toy_sound_" + rndToy, typeof(AudioClip));
        return soundClip;
    }

    string GetToyAnimationName()
    {
        // Same 1 to 4 range. Each value maps to one clip name on the toy's Animation component.
        int rnd = UnityEngine.Random.Range(1, 5);
        switch (rnd)
        {
            case 1:
                return "BigEggAnim";//Scale
            case 2:
                return "BigEggAnimRotate";
            case 3:
                return "BigEggAnimZoomInOut";
            case 4:
                return "BigEggShakeAnim"; // Shake
            default:
                return "BigEggAnim";

        }
    }

    /// <summary>
    /// Fills the buy popup with the toy's sprite and price. When the price is above the cached
    /// coins, only the Cancel group shows. Otherwise the Select group shows, with Yes wired to
    /// BuyToy. An equal price still allows buying: a 50-point toy with 50 coins leaves 0.
    /// </summary>
    public void OpenBuyToyPopupint(int toyid, Transform _objShelfToyImage, string levelType)
    {
        Toy toy = ToyCollection.instance.getToyById(toyid);
       
        //enable popup Buy
        buyToy.gameObject.SetActive(true); //BuyToy popup

        Sprite[] toyLevelImage = Resources.LoadAll<Sprite>(levelType);
        foreach (Sprite sprite in toyLevelImage)
        {
            if (sprite.name == toy.ImageName)
            {
                buyToy.Find("Buy/BuyImg/Toy").GetComponent<Image>().sprite = sprite;
            }
        }
        //Set coin price
        buyToy.Find("Buy/BuyImg/Coin/Price").GetComponent<Text>().text = toy.Points.ToString();
        //set info text and toggle buttons
        if (toy.Points > coins)
        {
            //info
            buyToy.Find("Buy/BuyImg/Cancel").gameObject.SetActive(true);
            buyToy.Find("Buy/BuyImg/Select").gameObject.SetActive(false);
            buyToy.Find("Buy/BuyImg/Txt").GetComponent<Text>().text = "You don't have enough coins!";
            //buttons
            buyToy.Find("Buy/BuyImg/Cancel/No/Text").GetComponent<Text>().text = Translate.Instance.getString("cancel");
        }
        else
        {
            //info
            buyToy.Find("Buy/BuyImg/Cancel").gameObject.SetActive(false);
            buyToy.Find("Buy/BuyImg/Select").gameObject.SetActive(true);
            // Removes the Yes handler from an earlier popup, so a tap buys only the toy now shown.
            buyToy.Find("Buy/BuyImg/Select/Yes").transform.GetComponent<Button>().onClick.RemoveAllListeners();
            buyToy.Find("Buy/BuyImg/Select/Yes").transform.GetComponent<Button>().onClick.AddListener(() => BuyToy(toyid, _objShelfToyImage, levelType));
            buyToy.Find("Buy/BuyImg/Txt").GetComponent<Text>().text = "Do you realy want to buy this toy?";
            //buttons
           
            buyToy.Find("Buy/BuyImg/Select/No/Text").GetComponent<Text>().text = Translate.Instance.getString("cancel");
            buyToy.Find("Buy/BuyImg/Select/Yes/Text").GetComponent<Text>().text = Translate.Instance.getString("buy");
        }
    }

    /// <summary>
    /// Hides the popup, turns the slot into an owned toy the same way LoadToys does, then updates
    /// coins and saves. The slot's button is cleared and disabled, so it no longer opens the buy
    /// popup. It gets a play listener only when LoadToys runs on a later load.
    /// </summary>
    void BuyToy(int toyid, Transform _objShelfToyImage, string levelType)
    {
        AudioClip soundClip = (AudioClip)Resources.Load("Music/BuyNewToy", typeof(AudioClip));
        PlayAudioClipSound(soundClip);
         buyToy.Find("Buy/BuyImg/Select").gameObject.SetActive(false);
         buyToy.gameObject.SetActive(false);
        Toy toy = ToyCollection.instance.getToyById(toyid);
        Sprite[] toyLevelImage = Resources.LoadAll<Sprite>(levelType);
        foreach (Sprite sprite in toyLevelImage)
        {
            if (sprite.name == toy.ImageName)
            {
                _objShelfToyImage.GetComponent<Image>().sprite = sprite;
            }
        }
        _objShelfToyImage.GetComponent<Image>().SetNativeSize();
        _objShelfToyImage.transform.GetComponent<Button>().onClick.RemoveAllListeners();
        _objShelfToyImage.transform.GetComponent<Button>().enabled = false;
        _objShelfToyImage.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        _objShelfToyImage.transform.position = new Vector3(_objShelfToyImage.transform.position.x, _objShelfToyImage.transform.position.y + canvasCollection.scaleFactor * toy.ImageShelfOffset, _objShelfToyImage.transform.position.z);
        _objShelfToyImage.Find("CoinText").gameObject.SetActive(false);
        //Add price Minus animation
        substractAnim(toyid);
        //substract coins in UserPrefs;
        coins = coins - toy.Points;
        // substractAnim above was scheduled from the pre-purchase total, and its last step shows
        // exactly this new balance. SetCoinsTxt then shows the final value at once, until the
        // delayed steps overwrite it with the same countdown.
        PlayerPrefs.SetInt("UserCoins", coins);
        //Reset coins TXT
        SetCoinsTxt();
        // Adds the id without duplicates, then saves the whole status so the toy stays open after
        // a restart.
        AddToyIdToOPendCollection(toyid);
        SaveGameStatusToUserPrefs();
    }

    /// <summary>
    /// Waits delay seconds, then writes one countdown value to the score label.
    /// </summary>
    IEnumerator animtime(float delay, int substract)
    {
        yield return new WaitForSeconds(delay);
        anim(substract);
    }

    /// <summary>
    /// Schedules one coroutine per coin of the price, each 0.04 s later and one lower than the
    /// last. With 100 coins and price 3, the label shows 99, 98 and 97 at 0.04, 0.08 and 0.12 s. A
    /// price of 0 schedules nothing.
    /// </summary>
    public void substractAnim(int toyid)
    {
        Toy toy = ToyCollection.instance.getToyById(toyid);
        float time = 0.04f;
        int substract = coins;
        int toyprice = toy.Points;
        for (int i = 0; i < toyprice; i++)
        {
            substract = substract - 1;
            StartCoroutine(animtime(time, substract));
            time += 0.04f;
        }
    }

    public void enable(Transform canvas)
    {
        canvas.gameObject.SetActive(true);
    }

    public void disable(Transform canvas)
    {
        canvas.gameObject.SetActive(false);
    }



    /// <summary>
    /// Writes straight to the label without touching the coins field.
    /// </summary>
    public void anim(int substract)
    {
        GameObject.Find("ScoreNum").gameObject.GetComponent<Text>().text = substract.ToString();
    }

    /// <summary>
    /// A linear scan returns early when the id is already present, so this path never adds a
    /// duplicate id.
    /// </summary>
    private void AddToyIdToOPendCollection(int toyID)
    {
        foreach (var id in oGameStatus.openToysIds)
        {
            if (toyID == id)
            {
                return;
            }
        }
        oGameStatus.openToysIds.Add(toyID);
    }
}
