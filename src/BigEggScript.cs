/*
 * Unwraps a big egg one step per tap or per A/S/D/W key press. SetEggType must run first: it
 * stores the toy and the small-egg slot, resets the step counter and shows the first wrapper
 * sprite. Each later OnBigEggClick advances the counter and drives the sequence: wrappers, reveal,
 * animations and return to a small egg. Sounds, collection updates and the next egg are requested
 * from the GameController object through SendMessage.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using ZenriZo.GameLogic;

public class BigEggScript : MonoBehaviour {
	/// <summary>
	/// Static, so all instances share the controller, which the first Start finds by tag.
	/// </summary>
	static GameObject gameController;
	public Transform bigEggFront;
	public Transform bigEggBack;
	public Transform bigEgg;
	public Transform bigEggAnimationObj;
	Toy toy;
	public Camera cam;

	public int smallOpenEggNum = 1;

	float aspect;
	bool AnimateBigEgg;

	/// <summary>
	/// Unwrap step: 1 after SetEggType, raised before each click is handled; values of 9 and above
	/// do nothing.
	/// </summary>
	private int counter = 1;
		
	static LevelsConf oLevelsConf = new LevelsConf();
	// Use this for initialization
	void Start () {
		if (gameController == null) {
			gameController = GameObject.FindGameObjectWithTag ("GameController");
		}
	}

	// Update is called once per frame
	void Update () {

		// A/S/D/W act as taps.
		if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.W))
		{
			OnBigEggClick();
		}
	




	}

	/// <summary>
	/// Takes an object[] of {Toy, int} so it can be reached through SendMessage's single argument;
	/// other types make the casts throw. Sprites come from the Resources path named by LevelType
	/// and are picked by name, for example "cars_egg_1"; if none matches, the sprite stays as it
	/// was.
	/// </summary>
	public void SetEggType(object[] _params){
		
		toy = (Toy)_params [0];
		smallOpenEggNum = (int)_params [1];
		counter = 1;
		Sprite[] sp = Resources.LoadAll<Sprite>(toy.LevelType);
		Debug.Log (toy.LevelType);

		foreach (Sprite st in sp) {
			if (st.name == toy.LevelType + "_egg_1") {
				GetComponent<Image>().sprite = st;
			}

		}

		if (bigEggFront) {
			bigEggFront.gameObject.SetActive (false);
		}
		if (bigEggBack) {
			bigEggBack.gameObject.SetActive (false);
		}

	}
	/// <summary>
	/// Needs SetEggType first, since toy is read on every step. Steps: 2–3 show
	/// "&lt;LevelType&gt;_egg_2/3" with unwrap sounds; 4 shows root "egg_4" and repeats unwrap_3; 5
	/// reveals the toy at half scale; 6 restores scale and animates; 7 records the toy as opened; 8
	/// sends it back to a small egg.
	/// </summary>
	public void OnBigEggClick(){
		counter++;

		if (counter < 4) {
			Sprite[] sp = Resources.LoadAll<Sprite>(toy.LevelType);
			foreach (Sprite st in sp) {
				if (st.name == toy.LevelType + "_egg_" + counter.ToString()) {
					GetComponent<Image>().sprite = st;
				}
			}

			gameController.SendMessage("PlayAudioClipSound",GetAudioClipByName("unwrap_" + counter.ToString()));
		} else if (counter < 5) {
			GetComponent<Image>().sprite = Resources.Load<Sprite>("egg_" + counter.ToString());
			gameController.SendMessage("PlayAudioClipSound",GetAudioClipByName("unwrap_" + (counter - 1).ToString()));

		} else if (counter == 5 ) {
			if (bigEggFront) {
				bigEggFront.gameObject.SetActive (true);
			}
			if (bigEggBack) {
				bigEggBack.gameObject.SetActive (true);
			}
			Sprite[] sp = Resources.LoadAll<Sprite>(toy.LevelType);
			foreach (Sprite st in sp) {
				if (st.name == toy.ImageName) {
					GetComponent<Image>().sprite = st;
				}
			}
			GetComponent<Transform>().localScale = new Vector3(0.5f,0.5f,0.5f);
			// Car toys are turned −90° here and turned back +90° at step 6, so these two rotations
			// must stay paired.
			if ( toy.LevelType == "cars") {
				GetComponent<Transform>().transform.Rotate(0,0,-90);
			}
			gameController.SendMessage("PlayAudioClipSound",GetAudioClipByName("open_egg"));
		} else if  ( counter == 6 ) {
			if ( toy.LevelType == "cars") {
				GetComponent<Transform>().transform.Rotate(0,0,90);
			}
			GetComponent<Transform>().localScale = new Vector3(0.9f,0.9f,0.9f);
			if (bigEggFront) {
				bigEggFront.gameObject.SetActive (false);
			}
			if (bigEggBack) {
				bigEggBack.gameObject.SetActive (false);
			}



			PlayRandomToyAnimation();
		}  else if  ( counter == 7 ) {
			ResetBiggEggPosition();
			PlayRandomToyAnimation();
			gameController.SendMessage("AddToyIdToOpenToysCollection",toy.Id);
		} else if ( counter < 9 ) {
ResetBiggEggPosition();

gameController.SendMessage("PlayToySound");

PlayRandomToyAnimation();
BigToSmall();

}
}

public void BigToSmall(){
StartCoroutine(BigToSmallAnim(0.1f, 0.2f));
}

/// <summary>
/// With smallOpenEggNum 1 the clip played is "BigEggToSmall2". After toyOpenedDelay seconds
/// ToyOpened is sent, and after a further nextEggDelay seconds the egg is reset and the next small
/// egg is requested.
/// </summary>
IEnumerator BigToSmallAnim(float nextEggDelay, float toyOpenedDelay){
if (bigEggAnimationObj.GetComponent<Animation>().isPlaying) {

			bigEggAnimationObj.GetComponent<Animation>().Stop();
			bigEggAnimationObj.GetComponent<Transform>().transform.Rotate(0,0,0);
			bigEggAnimationObj.GetComponent<Transform>().localScale = new Vector3(0.9f,0.9f,0.9f);
		}
bigEggAnimationObj.GetComponent<Animation>().Play( "BigEggToSmall" + (smallOpenEggNum + 1));
		yield return new WaitForSeconds(toyOpenedDelay);
            // Code to execute after the delay
            gameController.SendMessage("ToyOpened",toy.Id);
		yield return new WaitForSeconds(nextEggDelay);
		
ResetBiggEggPosition();



gameController.SendMessage("OpenRandomSmallEgg");



}




	private void ResetBiggEggPosition(){
		GetComponent<Transform>().localScale = new Vector3(0.9f,0.9f,0.9f);
		// Moves the egg to the centre of the camera's pixel rectangle; for a 1080×1920 camera that
		// is (540, 960, 0).
		GetComponent<Transform>().position = new Vector3(cam.pixelWidth/2f, cam.pixelHeight/2f, 0);


		GetComponent<Image>().color = new Color(1f,1f, 1f, 1);

		// Play() starts the default clip and reports whether it started; when it does, it is
		// stopped at once, so the object is left idle.
		if (bigEggAnimationObj.GetComponent<Animation>().Play()) {

			bigEggAnimationObj.GetComponent<Animation>().Stop();
		}
		bigEggAnimationObj.GetComponent<Transform> ().transform.localRotation = Quaternion.identity;

	}

	private void PlayRandomToyAnimation(){
		// Sends PlayToySound itself, so step 8, which also sends it, sends it twice.
		gameController.SendMessage("PlayToySound");
		if (bigEggAnimationObj) {
			bigEggAnimationObj.GetComponent<Animation>().Play(GetToyAnimationName());

		}
	}

	private string GetToyAnimationName(){
		// The integer Range excludes its upper bound, so it returns 1–4 and each case is
		// reachable.
		switch (Random.Range(1, 5))
		{
		case 1: return "BigEggAnim";                                 
		case 2:return "BigEggAnimRotate";
		case 3:return "BigEggAnimZoomInOut";
		case 4:return "BigEggShakeAnim";

		}
		return "BigEggAnim";
	}
	private AudioClip GetAudioClipByName(string name){
		// Loads from Resources/Music/<name>; the result is null when no such clip exists.
		AudioClip clip = (AudioClip)Resources.Load("Music/"+name, typeof(AudioClip)); 

		return clip;
	}

	private string GetToyImage(){


		return toy.ImageName;
	}

}
