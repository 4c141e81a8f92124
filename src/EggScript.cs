/*
 * Drives one small egg button: it takes a toy and slot index, shows that toy's level egg sprite,
 * and on click either asks the tagged game controller to put this egg in the big egg or, once
 * opened, shows the toy's small image with a random animation and beep. The egg counts as opened
 * only after SetToyImage, which the controller calls.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZenriZo.GameLogic;

public class EggScript : MonoBehaviour {

    private static LevelsConf oLevelsConf = new LevelsConf();

	public int eggNum;
	public bool opened;
	public string toyImageName;
	public Toy toy;
	private int points;
	/// <summary>
	/// Static, so every egg shares one reference, found by whichever egg starts first.
	/// </summary>
	private static GameObject gameController;

    void Start()
    {
        // Unity's == treats a controller destroyed with an earlier scene as null, so it is looked
        // up again after a reload.
        if (gameController == null)
        {
            gameController = GameObject.FindGameObjectWithTag("GameController");
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetEgg(object[] _params)
    {
		// Expects [0] a Toy and [1] its slot index, in the order LoadEggs sends them.
		toy = (Toy) _params[0];
		eggNum = (int)_params[1];
		toyImageName = toy.ImageName;
		points = toy.Points;


        Sprite[] tmp = Resources.LoadAll<Sprite>(toy.LevelType);

        foreach(Sprite item in tmp)
        {
             
            // With LevelType "x", the sprite named "x_egg" is taken from the Resources folder "x".
            if (item.name == toy.LevelType + "_egg")
            {
                GetComponent<Image>().sprite = item;
            }
            
        }
		
	}

	public void SetImage()
	{
		
		GetComponent<Image>().sprite =  Resources.Load<Sprite> (toy.LevelType+"/"+toy.LevelType+"_egg");

	}

	public void OnSmallEggsClick()
	{
		if (!opened) {
			object[] _params  = new object[2];
			_params [0] = toy;
			_params [1] = eggNum;
			
			gameController.SendMessage ("SetBigEgg", _params);
		} else {
			PlayRandomToyAnimation ();
			gameController.SendMessage("SetSmallToySound");
		}

	}


	public void SetToyImage()
	{
		// Set before the sprite swap so AllEggsOpened already counts this egg.
		opened = true;

        Sprite[] tmp = Resources.LoadAll<Sprite>(toy.LevelType);

        foreach (Sprite item in tmp)
        {

            if (item.name == toy.SmallImageName)
            {
                GetComponent<Image>().sprite = item;
            }

        }
    }

    void PlayRandomToyAnimation()
    {
		// Stopping and resetting first makes each clip start from neutral scale and rotation.
		GetComponent<Animation>().Stop ();
		GetComponent<RectTransform>().localScale = new Vector3(1f,1f,1f);
		GetComponent<Transform>().transform.localRotation = Quaternion.identity;
		GetComponent<Animation>().Play (GetToyAnimationName());
    }

    string GetToyAnimationName()
    {
        // The integer Range excludes 5, giving 1 to 4 with equal chance.
        int rand = Random.Range(1, 5);
        switch (rand)
        {
            case 1:
                return "BigEggAnim";
            case 2:
                return "BigEggAnimRotate";
            case 3:
                return "BigEggAnimZoomInOut";
            case 4:
                return "BigEggShakeAnim";
            default:
                return "BigEggAnim";
        }
    }

}
