/*
 * When destroyed, sends a SwitchLevel message with nextLevel to the object named Octopus, if one
 * exists.
 */
using UnityEngine;

public class SwitchLevelOnDestroy : MonoBehaviour {
	public string nextLevel;
	
	void OnDestroy(){
		GameObject octo = GameObject.Find("Octopus");
		if(octo){
			octo.SendMessage("SwitchLevel",nextLevel);
		}
	}
}
