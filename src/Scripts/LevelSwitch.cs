/*
 * Escape quits the application, and Tab loads the scene named in nextLevel.
 */
using UnityEngine;

public class LevelSwitch : MonoBehaviour {
	public string nextLevel;
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.Quit();
		}
		if(Input.GetKeyDown(KeyCode.Tab)){
			Application.LoadLevel(nextLevel);
		}
	}
}
