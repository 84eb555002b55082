/*
 * Drives the HUD from the player's FallingMovement, UserControls and BeatManager. Start finds the
 * speed, score and multiplier texts and their shadow copies under fixed child paths, then sizes
 * the fonts from screen height. Update writes the same text to each text and its shadow, and
 * pulses the multiplier size on every beat.
 */
using UnityEngine;

public class GUIController : MonoBehaviour {
	public GameObject player;
	FallingMovement _fallMove;
	UserControls _controls;
	BeatManager _beat;
	
	GUIText _mult;
	GUIText _multShadow;
	GUIText _score;
	GUIText _scoreShadow;
	GUIText _speed;
	GUIText _speedShadow;
	
	float _baseSize;
	
	void Start () {
		_fallMove = (FallingMovement)player.GetComponent("FallingMovement");
		_controls = (UserControls)player.GetComponent("UserControls");
		_beat = (BeatManager)player.GetComponent("BeatManager");
		
		_speed = (GUIText)transform.Find("Speed").gameObject.GetComponent("GUIText");
		_speedShadow = (GUIText)transform.Find("Speed/SpeedShadow").gameObject.GetComponent("GUIText");
		
		_score = (GUIText)transform.Find("Speed/Score").gameObject.GetComponent("GUIText");
		_scoreShadow = (GUIText)transform.Find("Speed/Score/ScoreShadow").gameObject.GetComponent("GUIText");
		
		_mult = (GUIText)transform.Find("Multiplier").gameObject.GetComponent("GUIText");
		_multShadow = (GUIText)transform.Find("Multiplier/MultiplierShadow").gameObject.GetComponent("GUIText");
		
		double scoreF = 0.10416666666666666666666666666667;
		double speedF = 0.13541666666666666666666666666667;	
		double multF = 0.05729166666666666666666666666667;
		// Font sizes scale with Screen.height, so the HUD keeps its proportions at any resolution.
		_speed.fontSize = (int)(Screen.height * speedF);
		_speedShadow.fontSize = _speed.fontSize;
		_score.fontSize = (int)(Screen.height * scoreF);
		_scoreShadow.fontSize = _score.fontSize;
		_mult.fontSize = (int)(Screen.height * multF);
		_multShadow.fontSize = _mult.fontSize;
		
		// The unpulsed multiplier size that Update scales from.
		_baseSize = _mult.fontSize;
	}
	
	void Update () {
		// The pulse is larger at higher speeds. For example, at speed index 1, sizerScale is 0.4,
		// so the size is 1.4 times base when a beat starts and shrinks to 1.0 as BeatProgress
		// nears 1.
		float sizerScale = 0.2f * (_fallMove.currentSpeedIndex + 1);
		float progFactor = 1.0f - _beat.BeatProgress;
		float sizer = 1 + (sizerScale * progFactor);
		_mult.fontSize = (int)(_baseSize * sizer);
		_multShadow.fontSize = (int)(_baseSize * sizer);
		
		// Zero-padded to seven digits, e.g. 250 shows as 0000250.
		string number = "0000000";
		_score.text = _controls.score.ToString(number);
		_scoreShadow.text = _controls.score.ToString(number);
		
		_mult.text = "" + (_fallMove.currentSpeedIndex + 1) + "X";
		_multShadow.text = "" + (_fallMove.currentSpeedIndex + 1) + "X";
		
		// One '>' per speed level, e.g. index 2 gives ">>>".
		string speedArrows = new string('>',_fallMove.currentSpeedIndex + 1);
		_speed.text = speedArrows;
		_speedShadow.text = speedArrows;
	}
}
