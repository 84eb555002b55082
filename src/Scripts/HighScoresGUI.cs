/*
 * When a last score is stored, replaces the Tap and Swipe prompt texts and their shadows with the
 * last and high scores from the ScoreKeeper object.
 */
using UnityEngine;

public class HighScoresGUI : MonoBehaviour {
	void Start () {
		HighScores scoreKeeper = (HighScores)GameObject.Find("ScoreKeeper").GetComponent("HighScores");
		if(scoreKeeper.lastScore != 0){
			GUIText swipe = (GUIText)transform.Find("Swipe").gameObject.GetComponent("GUIText");
			GUIText swipeShadow = (GUIText)transform.Find("Swipe/SwipeShadow").gameObject.GetComponent("GUIText");
			GUIText tap = (GUIText)transform.Find("Tap").gameObject.GetComponent("GUIText");
			GUIText tapShadow = (GUIText)transform.Find("Tap/TapShadow").gameObject.GetComponent("GUIText");
			// Prints the score as a whole number with no leading zeros.
			string number = "#######";
			tap.text = "last score: " + scoreKeeper.lastScore.ToString(number);
			tapShadow.text = tap.text;
			swipe.text = "high score: " + scoreKeeper.highScore.ToString(number);
			swipeShadow.text = swipe.text;
		}
	}
}
