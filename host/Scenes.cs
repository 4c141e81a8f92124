/*
 * The scenes, built in code: for each scene name the scripts load, the objects and components that
 * the scripts look up, with the scripts' fields set as the editor would and each Animation given
 * the clips the scripts play.
 */
using System;
using System.Linq;
using System.Reflection;
using Picker;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WhackAMole;
using ZenriZo.GameLogic;

/// <summary>
/// Builds each scene's objects in code. The helpers create slash paths, add components and return
/// the last object, so the builders can chain them and assign script fields as the editor would.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These clip names are shared by the small eggs, the big egg holder and the toy play view.
    /// </summary>
    static readonly string[] ToyAnimations = { "BigEggAnim", "BigEggAnimRotate", "BigEggAnimZoomInOut", "BigEggShakeAnim" };

    public static void Register()
    {
        Engine.Scenes["Start"] = StartScene;
        Engine.Scenes["Levels"] = LevelsScene;
        Engine.Scenes["Main"] = MainScene;
        Engine.Scenes["ToyCollection"] = ToyCollectionScene;
        // This scene holds only the native ad, with no game controller.
        Engine.Scenes["NativeAdScene"] = () => NativeAd("NativeAd", null);
    }

    /// <summary>Makes the objects of a path that are missing, adds the components to the last and returns it.</summary>
    static Transform Make(string path, params Type[] components)
    {
        // Roots are looked up in the most recently added scene. Existing roots and children are
        // reused, so a second Make of the same path returns the same object.
        var parts = path.Split('/');
        var scene = SceneManager.GetSceneAt(SceneManager.sceneCount - 1);
        var t = scene.GetRootGameObjects().FirstOrDefault(o => o.name == parts[0])?.transform ?? new GameObject(parts[0]).transform;
        foreach (var part in parts.Skip(1))
        {
            var child = t.Find(part);
            if (child == null)
            {
                child = new GameObject(part).transform;
                // The false argument keeps local values, so a new child starts at its parent's
                // local origin.
                child.SetParent(t, false);
            }
            t = child;
        }
        // Components are added on every call, even if the object has one already. Reusing a path
        // without types, as CoinNum does in LevelsScene, adds nothing.
        foreach (var type in components) t.gameObject.AddComponent(type);
        return t;
    }

    /// <summary>
    /// GetComponent returns the first component of that type, which is the new one only if none
    /// existed before.
    /// </summary>
    static T Add<T>(string path) where T : Component => Make(path, typeof(T)).GetComponent<T>();

    static Text Text(string path, string text = "")
    {
        var label = Add<Text>(path);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Deactivates the last object of the path. Objects made under it later exist but are inactive
    /// in the hierarchy.
    /// </summary>
    static Transform Hidden(string path)
    {
        var t = Make(path);
        t.gameObject.SetActive(false);
        return t;
    }

    static Transform At(Transform t, float x, float y)
    {
        t.localPosition = new Vector3(x, y, 0);
        return t;
    }

    /// <summary>An Animation with clips of that length; the first is its default clip.</summary>
    static Animation Anim(string path, float length, params string[] clips)
    {
        // Each name gets its own new clip of the given length. At least one name is needed,
        // because the first becomes the default clip.
        var animation = Add<Animation>(path);
        foreach (var clip in clips) animation.AddClip(new AnimationClip { length = length }, clip);
        animation.clip = animation.clips[clips[0]];
        return animation;
    }

    /// <summary>Wires a button to a script's method, as the editor does.</summary>
    static void Button(string path, Action onClick)
    {
        var t = Make(path);
        (t.GetComponent<Button>() ?? t.gameObject.AddComponent<Button>()).onClick.AddListener(() => onClick());
    }

    /// <summary>
    /// Creates a root named after the tag, with an AudioSource, and gives it that tag. MainScene
    /// uses this for both "Sound" and "Music".
    /// </summary>
    static void Sound(string tag = "Sound") => Make(tag, typeof(AudioSource)).gameObject.tag = tag;

    static void StartScene()
    {
        var script = Add<StartScript>("GameManager");
        script.CanvasQuit = Hidden("CanvasQuit");
        Text("CanvasQuit/Text", "Quit the game?");
        script.CanvasStart = Make("CanvasStart");
        Make("CanvasStart/StartBtns/BtnRemoveAds", typeof(Image), typeof(Button));
        Make("CanvasStart/StartBtns/BtnPlay", typeof(Image), typeof(Button));
        Text("CanvasStart/StartBtns/BtnPlay/Text", "Play");
        Make("CanvasStart/StartBtns/Moreapps", typeof(Image), typeof(Button));
        script.CanvasHowToPlay = Hidden("CanvasHowToPlay");
        script.CanvasUserAge = Make("CanvasUserAge");
        Text("CanvasUserAge/Date/DateImg/YearsTxt");
        // The picker sits at local (540, 960).
        var picker = At(Make("CanvasUserAge/Picker", typeof(MassivePickerScrollRect)), 540, 960);
        Add<ZoomPickerLayoutGroup>("CanvasUserAge/Picker/Content").zoomItemParent = Make("CanvasUserAge/Picker/ZoomItems");
        // Makes thirty age items, 1 to 30, stacked 100 units apart downward: Age1 is at y 0 and
        // Age30 at y -2900. Each item is its own zoom item.
        for (int age = 1; age <= 30; age++)
        {
            var item = At(Make("CanvasUserAge/Picker/Content/Age" + age, typeof(MassivePickerItem), typeof(ZoomPickerItem)), 0, -100 * (age - 1));
            item.GetComponent<ZoomPickerItem>().zoomItem = item;
            Text("CanvasUserAge/Picker/Content/" + item.name + "/Label", "age");
            Text("CanvasUserAge/Picker/Content/" + item.name + "/Number", age.ToString());
        }
        // m_ScrollRect is not public, so it is set by reflection. If the field is not found,
        // GetField returns null and SetValue throws.
        typeof(StartScript).GetField("m_ScrollRect", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, picker.GetComponent<MassivePickerScrollRect>());
        script.CanvasSettings = Make("CanvasSettings");
        Hidden("CanvasSettings/Settings");
        Make("CanvasSettings/Settings/BtnAutoPlay", typeof(Image), typeof(Button));
        Make("CanvasSettings/Settings/BtnNotification", typeof(Image), typeof(Button));
        Text("CanvasSettings/Settings/TxtOptions");
        Text("CanvasSettings/Settings/TxtAutoPlay");
        Text("CanvasSettings/Settings/TxtSound");
        script.BtnPlayEggAnim = Anim("BtnPlayEggAnim", 1f, "StartPlay").transform;
        Make("Analytics", typeof(AnalyticsScript));
        Make("Banner", typeof(BannerAdd));
    }

    static void LevelsScene()
    {
        var manager = Make("LevelsManager");
        // The level screen, rate popup, daily bonus and ads scripts share this one tagged object.
        // The ads script and the bear doors get it as their manager.
        manager.gameObject.tag = "_Manager";
        var levels = manager.gameObject.AddComponent<StartLevelScreen>();
        var rateMe = manager.gameObject.AddComponent<RateMeScript>();
        var bonus = manager.gameObject.AddComponent<DailyBonusScript>();
        manager.gameObject.AddComponent<GoogleMobileAdsDemoScript>().LevelsManager = manager.gameObject;
        levels.canvasLevels = Make("CanvasLevels");
        levels.scoreLbl = Text("CanvasLevels/TopBar/Score").transform;
        Text("CanvasLevels/TopBar/CoinNum");
        Text("CanvasLevels/TopBar/BearNum");
        const string content = "CanvasLevels/ScrollView/Content/";
        // Makes one button per level, 300 units apart along x: BtnLevel1 is at 300 and BtnLevel12
        // at 3600. Each has the "nest" sprite and a 1.5 second OpenLvl clip on the same object.
        for (int i = 1; i <= LevelStatus.levelNumber; i++)
        {
            At(Make(content + "BtnLevel" + i, typeof(Image), typeof(Button)), 300 * i, 0).GetComponent<Image>().sprite = Resources.Load<Sprite>("nest");
            Anim(content + "BtnLevel" + i, 1.5f, "OpenLvl");
        }
        for (int i = 1; i <= 2; i++)
        {
            // Places the two bear doors at x 1350 and 2550. Each has hidden Open1 and Open2
            // images, a toy count text and a sibling OpenSun animation.
            At(Make(content + "Door" + i, typeof(Image), typeof(Button)), 1200 * i + 150, 0);
            Anim(content + "Door" + i, 2f, "OpenDoor");
            Add<BearDoorPointerDownEventScript>(content + "Door" + i).manager = manager.gameObject;
            Hidden(content + "Door" + i + "/Open1").gameObject.AddComponent<Image>();
            Hidden(content + "Door" + i + "/Open2").gameObject.AddComponent<Image>();
            Text(content + "Door" + i + "/numberOfToysTxt");
            Anim(content + "OpenSun" + i, 2f, "OpenSun");
        }
        for (int i = 1; i <= 3; i++)
        {
            // Toy doors 1 to 3 each carry their collection number, and their progress fill starts
            // empty.
            Add<DoorPointerDownEventScript>(content + "Toydoor" + i).toyCollectionNum = i;
            Add<Image>(content + "Toydoor" + i + "/Progres/Green").fillAmount = 0;
            Text(content + "Toydoor" + i + "/Progres/Opened");
        }
        levels.canvasCamera = Make("CanvasCamera");
        const string popup = "CanvasCamera/ToyColPopupCanvas/Canvas/Image/";
        Hidden("CanvasCamera/ToyColPopupCanvas");
        foreach (var name in new[] { "TxtToysCollection", "TxtYouNeed", "TxtUnderOpen", "TxtUnderAll", "TxtOpened", "TxtAll" }) Text(popup + name);
        Make(popup + "BuyBtn", typeof(Image), typeof(Button));
        Add<Image>(popup + "YesNoAllEggsNeeded");
        // The popup holds four nest images, each with a YesNo mark.
        for (int i = 1; i <= 4; i++)
        {
            Add<Image>(popup + "EggNest" + i);
            Add<Image>(popup + "EggNest" + i + "/YesNo");
        }
        rateMe.rateMePopup = Hidden("CanvasRateMe");
        Text("CanvasRateMe/Text", "Do you like the game? Rate it!");
        bonus.canvasDailyBonus = Hidden("CanvasDailyBonus");
        const string daily = "CanvasDailyBonus/Panel/PopupImg/";
        foreach (var name in new[] { "Header", "ImgToday/TxtToday", "ImgToday/TodayBonusNum", "ImgTotal/TxtTotal", "ImgTotal/TotalBonusNum", "TxtComeBack", "BtnCollect/TxtBtnCollect" })
            Text(daily + name);
        // The collect button keeps its Animation in the bonus script and is wired to
        // collectClicked. Button adds the Button component, since the object has none yet.
        bonus.collect = Anim(daily + "BtnCollect", 1f, "Collect").transform;
        Button(daily + "BtnCollect", bonus.collectClicked);
        for (int i = 1; i <= 4; i++)
        {
            Make(daily + "ButtonDay" + i, typeof(Image), typeof(Button));
            Text(daily + "ButtonDay" + i + "/DayText");
            Add<Image>(daily + "ButtonDay" + i + "/Image");
            Text(daily + "ButtonDay" + i + "/CoinsText");
        }
        bonus.coins = Make("BonusCoins");
        // Ten coins, each with a 0.5 second CoinFly clip and an Image.
        for (int i = 1; i <= 10; i++) Anim("BonusCoins/Coin" + i, 0.5f, "CoinFly").gameObject.AddComponent<Image>();
        // Reuses the CoinNum text made earlier in this scene, so no second object is created.
        bonus.coinsTxt = Make("CanvasLevels/TopBar/CoinNum");
        Sound();
        Make("Analytics", typeof(AnalyticsScript));
    }

    static void MainScene()
    {
        var controllerObject = Make("GameController");
        controllerObject.gameObject.tag = "GameController";
        var controller = controllerObject.gameObject.AddComponent<GameController>();
        controllerObject.gameObject.AddComponent<AdsScript>().gameController = controller;
        controller.canvasEggs = Add<Canvas>("CanvasEggs");
        controller.backgroundImg = Make("CanvasEggs/Background", typeof(Image), typeof(BackGroundScript));
        controller.txtLevelNum = Text("CanvasEggs/TopBar/LevelNum").transform;
        controller.scoreLbl = Text("CanvasEggs/TopBar/Score").transform;
        controller.coinsLbl = Text("CanvasEggs/TopBar/CoinNum").transform;
        var progress = Add<Image>("CanvasEggs/TopBar/Progress");
        progress.fillAmount = 0;
        controller.Loadprogres = progress.transform;
        // Eighteen egg slots, the same count as LevelsConf.eggsNumber.
        controller.eggs = new Transform[18];
        for (int i = 0; i < 18; i++)
        {
            var path = "CanvasEggs/Eggs/Egg" + (i + 1);
            // Lays the eggs out in two rows of nine. x = 100·(i mod 9) − 400 runs from -400 to
            // 400, and y is -700 for the first nine and -850 after. For example, Egg10 (i = 9)
            // sits at (-400, -850).
            var egg = At(Make(path, typeof(Image), typeof(Button), typeof(EggScript)), 100 * (i % 9) - 400, i < 9 ? -700 : -850);
            Anim(path, 1f, ToyAnimations);
            // Each egg's click calls its own EggScript.
            Button(path, egg.GetComponent<EggScript>().OnSmallEggsClick);
            controller.eggs[i] = egg;
        }
        // The holder's default clip is BigEggIdle, and the toy clips follow. All of them are 1
        // second long.
        var holder = Anim("CanvasEggs/BigEggHolder", 1f, new[] { "BigEggIdle" }.Concat(ToyAnimations).ToArray());
        // Adds one 0.3 second BigEggToSmall clip per egg slot, numbered 1 to 18.
        for (int i = 1; i <= 18; i++) holder.AddClip(new AnimationClip { length = 0.3f }, "BigEggToSmall" + i);
        var bigEgg = Add<BigEggScript>("CanvasEggs/BigEggHolder/BigEgg");
        bigEgg.gameObject.AddComponent<Image>();
        Button("CanvasEggs/BigEggHolder/BigEgg", bigEgg.OnBigEggClick);
        bigEgg.bigEggFront = Hidden("CanvasEggs/BigEggHolder/BigEgg/Front");
        bigEgg.bigEggBack = Hidden("CanvasEggs/BigEggHolder/BigEgg/Back");
        bigEgg.bigEgg = bigEgg.transform;
        bigEgg.bigEggAnimationObj = holder.transform;
        bigEgg.cam = Add<Camera>("Main Camera");
        controller.bigEgg = bigEgg.transform;
        controller.canvasLevelSummary = Hidden("CanvasLevelSummary");
        const string summary = "CanvasLevelSummary/GameOver/LevelCompleteImg/";
        // The completion image is hidden on its own as well as inside the hidden summary canvas.
        Hidden("CanvasLevelSummary/GameOver/LevelCompleteImg");
        foreach (var name in new[] { "TxtLevelSummary", "TxtCoins", "TxtPoints" }) Text(summary + name);
        for (int i = 1; i <= 3; i++) Anim(summary + "ImgStar" + i, 0.5f, "Star").gameObject.AddComponent<Image>();
        Anim(summary + "ButtonNext", 1f, "NextPulse").gameObject.AddComponent<Button>();
        // Hiding the Prefabs root keeps both bonus effects out of view while the controller holds
        // references to them.
        Hidden("Prefabs");
        controller.bonusEffect = Make("Prefabs/BonusEffect", typeof(Image));
        Text("Prefabs/BonusEffect/Text");
        controller.bonusEffectCoin = Make("Prefabs/BonusEffectCoin", typeof(Image));
        controller.soundNewToy = Resources.Load<AudioClip>("Music/new_toy");
        Sound();
        Sound("Music");
        // The Main scene's native ad gets the controller; the one in NativeAdScene gets null.
        NativeAd("NativeAd", controller);
        Make("Analytics", typeof(AnalyticsScript));
    }

    static void NativeAd(string root, GameController controller)
    {
        // The ad's panel starts hidden, and the script's text, icon and button fields point at its
        // children.
        var ad = Make(root, typeof(CanvasRenderer), typeof(FBNativeAd)).GetComponent<FBNativeAd>();
        ad.gameController = controller;
        ad.panelFbNatve = Hidden(root + "/Panel");
        ad.title = Text(root + "/Panel/Title");
        ad.socialContext = Text(root + "/Panel/SocialContext");
        ad.iconImage = Add<Image>(root + "/Panel/Icon");
        ad.callToActionButton = Add<Button>(root + "/Panel/CallToAction");
        ad.callToAction = Text(root + "/Panel/CallToAction/Text");
    }

    static void ToyCollectionScene()
    {
        var script = Add<ToyCollectionScript>("ToyCollectionManager");
        script.canvasCollection = Add<Canvas>("CanvasCollection");
        Text("CanvasCollection/TopBar/ScoreNum");
        const string content = "CanvasCollection/ScrollView/Content/";
        // Makes four shelf rows, 600 units apart downward, each with eight slots 120 units apart.
        // For example, toyshelf3_2 is at (360, -600). The 32 slots cover one ToyCollection level
        // group of four levels with eight toys each.
        for (int level = 1; level <= 4; level++)
        {
            At(Make(content + "Pos_col_" + level), 0, -600 * (level - 1));
            for (int toy = 1; toy <= 8; toy++)
            {
                At(Make(content + "toyshelf" + toy + "_" + level), 120 * toy, -600 * (level - 1));
                Make(content + "toyshelf" + toy + "_" + level + "/Image", typeof(Image), typeof(Button));
                Text(content + "toyshelf" + toy + "_" + level + "/Image/CoinText");
            }
        }
        script.buyToy = Hidden("CanvasBuy");
        const string buy = "CanvasBuy/Buy/BuyImg/";
        Add<Image>(buy + "Toy");
        Text(buy + "Coin/Price");
        Text(buy + "Txt");
        // Adds the three buttons Cancel/No, Select/No and Select/Yes, each with its own text.
        Make(buy + "Cancel/No", typeof(Button));
        Text(buy + "Cancel/No/Text");
        Make(buy + "Select/No", typeof(Button));
        Text(buy + "Select/No/Text");
        Make(buy + "Select/Yes", typeof(Button));
        Text(buy + "Select/Yes/Text");
        script.playToy = Hidden("CanvasPlay");
        Add<Image>("CanvasPlay/Play");
        // The played toy gets the shared toy clips and an Image, and then a Button.
        Anim("CanvasPlay/Play/Toy", 1f, ToyAnimations).gameObject.AddComponent<Image>();
        Add<Button>("CanvasPlay/Play/Toy");
        Sound();
    }
}
