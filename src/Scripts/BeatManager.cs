/*
 * Runs a beat clock from pulseBPM and, at each new measure, plays clips on AudioSources it adds to
 * the main camera. Update moves _beatProgress from 0 to 1 over each beat and counts beats into
 * measures. GUIController and UserControls read BeatProgress and CurrentBeat to pulse the display
 * and to score.
 */
using UnityEngine;

public class BeatManager : MonoBehaviour {
	public float pulseBPM = 120;
	public int beatsPerMeasure = 8;
	
	private float _nextPulse;
	private float _beatDelta;
	private float _beatProgress;
	
	public bool justDrums;
	
	public float BeatProgress{
		get{
			return _beatProgress;
		}
	}

	private int _currentMeasure = 0;
	/// <summary>
	/// With the default 8 beats per measure, starting at 7 makes the first finished beat wrap to 0
	/// and start measure 1 at once.
	/// </summary>
	private int _currentBeat = 7;
	
	public int CurrentBeat{
		get{
			return _currentBeat;
		}
	}
	
	public AudioClip[] clips;
	AudioSource[] _audioSources;
	int _bassdrum,_highdrum,_bass,_lowmelody,_melody,_pad,_accent,_rimshot,_square;
	
	void Start(){
		// Seconds per beat, e.g. 120 BPM gives 0.5 s.
		_beatDelta = 60/pulseBPM;
		_nextPulse = Time.time + _beatDelta;
		_beatProgress = 1;
		
		_audioSources = new AudioSource[clips.Length];
		GameObject cam = Camera.main.gameObject;
		
		for(int i = 0; i < clips.Length; i++){
			_audioSources[i] = cam.AddComponent("AudioSource") as AudioSource;
			_audioSources[i].clip = clips[i];
			// Each source's index is stored by clip name, so Update can play a specific layer.
			if(clips[i].name == "bassdrum"){
				_bassdrum = i;
			}else if(clips[i].name == "highdrum"){
				_highdrum = i;
			}else if(clips[i].name == "lowmelody"){
				_lowmelody = i;
			}else if(clips[i].name == "melody"){
				_melody = i;
			}else if(clips[i].name == "pad"){
				_pad = i;
			}else if(clips[i].name == "accent"){
				_accent = i;
			}else if(clips[i].name == "rimshot"){
				_rimshot = i;		
			}else if(clips[i].name == "square"){
				_square = i;
			}else if(clips[i].name == "bass"){
				_bass = i;
			}
		}
	}
	
	void Update () {
		// Passes 1 once Time.time reaches _nextPulse. Subtracting 1 keeps the overshoot instead of
		// resetting to 0, so beats do not drift.
		_beatProgress = 1 - (_nextPulse - Time.time)/_beatDelta;
		
		if(_beatProgress > 1 ) { 
			_beatProgress--;
			_nextPulse += _beatDelta;
			_currentBeat++;
			if(_currentBeat >= beatsPerMeasure){
				
				_currentBeat = 0;
				_currentMeasure++;
				// Measures 1 and 2, or every measure in justDrums mode, play each clip whose name
				// contains "drum". Later measures roll each layer on its own, e.g. bass drum on
				// 90% of measures.
				if(justDrums || _currentMeasure < 3){
					foreach(AudioSource src in _audioSources){
						if(src.clip.name.Contains("drum")){
							src.Play();
						}	
					}
				}else{
					bool playBassdrum = Random.value < 0.9f;
					bool playHighdrum = Random.value < 0.8f;
					
					bool playBass = Random.value < 0.47f;
					bool playLowMelody = Random.value < 0.3f;
					
					bool playMelody = Random.value < 0.5f;
					
					bool playRimshot = Random.value < 0.2f;
					bool playSquare = Random.value < 0.6f;
					
					bool playAccent = Random.value < 0.1f;
					
					// Every third measure plays the accent, whatever the rolls.
					bool accentMeasure = _currentMeasure % 3 == 0;
					
					if(playBassdrum){
						_audioSources[_bassdrum].Play();
					}
					if(playHighdrum){
						_audioSources[_highdrum].Play();
					}
					if(playBass){
						_audioSources[_bass].Play();
					}
					if(playLowMelody){
						_audioSources[_lowmelody].Play();
					}
					if(playMelody){
						_audioSources[_melody].Play();
					}
					if(playRimshot){
						_audioSources[_rimshot].Play();
					}
					if(playSquare){
						_audioSources[_square].Play();
					}
					if(accentMeasure){
						_audioSources[_accent].Play();
					}		
				}
			}
		}		
	}
}
