/*
 * On a pointer press, saves this door's collection number and the active scene's name in
 * PlayerPrefs, then loads the ToyCollection scene. A number of 0 ignores the press.
 */
using UnityEngine;

using UnityEngine.EventSystems;

using UnityEngine.SceneManagement;
 
namespace ZenriZo.GameLogic {
public class DoorPointerDownEventScript : MonoBehaviour,IPointerDownHandler {
	public int toyCollectionNum;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	public void OnPointerDown (PointerEventData eventData)
	{

		if (toyCollectionNum != 0) {
			PlayerPrefs.SetInt("ToyCollectionNum", toyCollectionNum);
			// Read before loading, so it holds the name of the scene the door was in.
			PlayerPrefs.SetString("LastLoadedSceneKey", SceneManager.GetActiveScene().name);
			Application.LoadLevel("ToyCollection");

		}
	}


}
}
