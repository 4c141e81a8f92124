/*
 * On a pointer press, calls ToyDoor with this door's number on the manager object through
 * SendMessage. A door number of 0 ignores the press.
 */
using UnityEngine;

using UnityEngine.EventSystems;

using UnityEngine.SceneManagement;
 
namespace ZenriZo.GameLogic {
public class BearDoorPointerDownEventScript : MonoBehaviour,IPointerDownHandler {
	public int doorNum;
	public GameObject  manager;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	public void OnPointerDown (PointerEventData eventData)
	{

		if (doorNum != 0) {
			// GetComponent throws if the manager has no StartLevelScreen. SendMessage then calls
			// ToyDoor on every script of that GameObject.
			manager.gameObject.GetComponent<StartLevelScreen>().SendMessage("ToyDoor",doorNum);

		}
	}


}
}
