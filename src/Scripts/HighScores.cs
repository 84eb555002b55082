/*
 * Holds the high and last scores on an object kept through scene loads, so they outlive each
 * level.
 */
using UnityEngine;

public class HighScores : MonoBehaviour {
	public float highScore = 0;
	public float lastScore = 0;
	
	void Start () {
		DontDestroyOnLoad(this.gameObject);
	}
}
