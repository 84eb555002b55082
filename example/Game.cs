// The host's part, which Unity does for the real game: the levels built in code, typed input, the frames, the screen as text.
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Game {
	public const float Step = 0.02f;
	static Transform _deathEffect, _hitEffect, _grabEffect;

	/// <summary>
	/// Prints the first screen, then runs one command per typed line until input ends or a script
	/// calls Application.Quit, writing back each answer.
	/// </summary>
	public static void Main(){
		Start();
		Console.Write(Show());
		string line;
		while(!Application.quit && (line = Console.ReadLine()) != null){
			Console.Write(Command(line));
		}
	}

	/// <summary>
	/// The 960 by 640 screen is what Camera.WorldToScreenPoint centres on, so a tap at 480 320
	/// lands on the camera's x and y. Boot wipes every object, kept or not, so each call starts a
	/// fresh game.
	/// </summary>
	public static void Start(){
		Screen.width = 960;
		Screen.height = 640;
		Engine.Boot(Build, "StartScene");
	}

	// tap X Y | swipe X1 Y1 X2 Y2 | key NAME | wait SECONDS
	public static string Command(string line){
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float[] numbers = words.Skip(1).Select(w => float.TryParse(w, out float n) ? n : float.NaN).ToArray();
		// The form joins the command word to its count of numbers, or to -1 if any argument is not
		// a number. For example, "swipe 480 320 760 320" gives swipe4, while "tap 5 x" gives tap-1
		// and falls to not understood. A key name also gives -1, so key is matched on words
		// instead.
		string form = words.Length == 0 ? "" : words[0] + (numbers.All(float.IsFinite) ? numbers.Length : -1);
		KeyCode key;
		// Press and release fall in separate frames, as Frame clears both flags at its end. A tap
		// is a swipe whose release uses the same two numbers it pressed at.
		if(form == "tap2" || form == "swipe4"){
			Input.mousePosition = new Vector3(numbers[0], numbers[1], 0);
			Input.mouseDown = true;
			Engine.Frame(Step);
			Input.mousePosition = new Vector3(numbers[numbers.Length - 2], numbers[numbers.Length - 1], 0);
			Input.mouseUp = true;
			Engine.Frame(Step);
		}else if(form == "wait1"){
			// Rounds seconds to whole frames: wait 0.3 runs 15, while wait 0.005 and any negative
			// wait run none.
			for(int i = 0; i < Math.Round(numbers[0] / Step); i++){
				Engine.Frame(Step);
			}
		}else if(words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out key)){
			Input.key = key;
			Engine.Frame(Step);
		}else{
			return "not understood: " + line + "\n";
		}
		return Show();
	}

	/// <summary>
	/// Needs live objects named Octopus and ScoreKeeper, a camera, and the components read on the
	/// octopus. Otherwise a null is read and this throws.
	/// </summary>
	public static string Show(){
		GameObject octopus = GameObject.Find("Octopus");
		HighScores scoreKeeper = (HighScores)GameObject.Find("ScoreKeeper").GetComponent("HighScores");
		Camera camera = Camera.main;
		StringBuilder screen = new StringBuilder();
		screen.AppendLine("level " + Application.loadedLevelName + ", time " + Time.time.ToString("F2"));
		screen.AppendLine("Octopus at " + octopus.transform.position
			+ ", velocity " + ((Rigidbody)octopus.GetComponent("Rigidbody")).velocity
			+ ", speed step " + ((FallingMovement)octopus.GetComponent("FallingMovement")).currentSpeedIndex
			+ ", animator " + ((Animator)octopus.GetComponent("Animator")).state);
		// Every GUIText object is listed, shadows and nested texts included, in the order of
		// Engine.objects.
		foreach(GameObject o in Engine.objects){
			GUIText text = (GUIText)o.GetComponent("GUIText");
			if(text){
				screen.AppendLine("text " + o.name + ": \"" + text.text + "\" size " + text.fontSize);
			}
		}
		screen.AppendLine("camera at " + camera.transform.position + ", rotation " + camera.transform.rotation + ", depth " + camera.depthTextureMode);
		// Only roots are named, which leaves out the head, arms and shadows.
		screen.AppendLine("objects: " + string.Join(", ", Engine.objects.Where(o => o.transform.parent == null).Select(o => o.name)));
		screen.AppendLine("played: " + string.Join(", ", AudioSource.played));
		// Clearing it here makes each screen report just the sounds played since the one before.
		AudioSource.played.Clear();
		screen.AppendLine("last score " + scoreKeeper.lastScore + ", high score " + scoreKeeper.highScore);
		return screen.ToString();
	}

	/// <summary>
	/// Engine calls this after each load has removed every object that is not kept. The three
	/// effects are made first, at y 100, so that Solid can hand them to particle scripts.
	/// </summary>
	static void Build(string level){
		_deathEffect = Make("deathEffect", 0, 100, null).transform;
		_hitEffect = Make("hitEffect", 0, 100, null).transform;
		_grabEffect = Make("grabEffect", 0, 100, null).transform;

		// BeatManager, and the Rigidbody and FallingMovement that Show reads, are not added by
		// name. They have to arrive through RequireComponent attributes, which AddComponent
		// follows before adding a type.
		GameObject octopus = Make("Octopus", 0, 0, null, "Animator", "UserControls");
		((Animator)octopus.GetComponent("Animator")).state = "test";
		((BeatManager)octopus.GetComponent("BeatManager")).clips = "bassdrum highdrum bass lowmelody melody pad accent rimshot square"
			.Split(' ').Select(clip => new AudioClip { name = clip }).ToArray();
		((UserControls)octopus.GetComponent("UserControls")).grabParticles = _grabEffect;
		Transform head = Make("head", 0, 0, octopus.transform).transform;
		// Each grabber sits half a unit to its side, with its sphere centred one more unit outward
		// along the arm's axis. The body's smaller sphere sits on the octopus itself.
		Tentacle("leftGrabber", -0.5f, Make("oddArms", 0, 0, head).transform, -1, 1, octopus);
		Tentacle("rightGrabber", 0.5f, Make("evenArms", 0, 0, head).transform, 1, 1, octopus);
		Tentacle("body", 0, octopus.transform, 0, 0.6f, octopus);

		GameObject camera = Make("Main Camera", 0, 0, null, "CameraFollowPlayer", "EnableCameraDepthInForward");
		camera.transform.position = new Vector3(0, 0, -10);
		CameraFollowPlayer follow = (CameraFollowPlayer)camera.GetComponent("CameraFollowPlayer");
		follow.player = octopus;
		follow.leftBound = -5;
		follow.rightBound = 5;

		LevelSwitch levelSwitch = (LevelSwitch)Make("LevelSwitch", 0, 0, null, "LevelSwitch").GetComponent("LevelSwitch");
		if(level == "StartScene"){
			levelSwitch.nextLevel = "level1";
			// A ScoreKeeper that survived the last load is found and reused, so it is not doubled.
			if(!GameObject.Find("ScoreKeeper")){
				Make("ScoreKeeper", 0, 0, null, "HighScores");
			}
			Transform gui = Make("GUI", 0, 0, null, "HighScoresGUI").transform;
			Text("Tap", gui, "tap to attack");
			Text("Swipe", gui, "swipe to grab");
			Goal("target", -6, "level1");
		}else if(level == "level1"){
			levelSwitch.nextLevel = "credits";
			GameObject gui = Make("GUI", 0, 0, null, "GUIController");
			((GUIController)gui.GetComponent("GUIController")).player = octopus;
			// Text returns the shown transform, so Score, with its shadow, nests under Speed.
			Text("Score", Text("Speed", gui.transform, ""), "");
			Text("Multiplier", gui.transform, "");
			Solid("crab", -7, -1, "DeathParticles", "CollisionParticles");
			Solid("shark", 5, -13, "DeathParticles", "CollisionParticles");
			Solid("rock", 0, -20, "DeathParticles", "CollisionParticles");
			Solid("leftRock", -0.55f, -24, "DeathParticles", "CollisionParticles");
			Solid("rightRock", 0.55f, -24, "DeathParticles", "CollisionParticles");
			Goal("goal", -30, "StartScene");
		}else if(level == "credits"){
			levelSwitch.nextLevel = "StartScene";
			Solid("code", 0, -3);
			Solid("art", 0, -5);
			Solid("music", 0, -7);
			Goal("back", -10, "StartScene");
		}
	}

	/// <summary>
	/// The parent is set before the position, and the position setter stores world minus parent, so
	/// x and y are world coordinates. For example, a child made at (0, 0) under a parent at (0, -5)
	/// gets a local offset of (0, 5).
	/// </summary>
	static GameObject Make(string name, float x, float y, Transform parent, params string[] components){
		GameObject made = new GameObject(name);
		if(parent){
			made.transform.parent = parent;
		}
		made.transform.position = new Vector3(x, y, 0);
		foreach(string component in components){
			made.AddComponent(component);
		}
		return made;
	}

	// A sphere on the arm's axis: at localScale.x 9 it reaches 18 units past the arm's root.
	static void Tentacle(string name, float x, Transform parent, float center, float radius, GameObject octopus){
		GameObject part = Make(name, x, 0, parent, "Collider", "TentacleCollision");
		Collider collider = (Collider)part.GetComponent("Collider");
		collider.center = new Vector3(center, 0, 0);
		collider.radius = radius;
		((TentacleCollision)part.GetComponent("TentacleCollision")).player = octopus;
	}

	static GameObject Solid(string name, float x, float y, params string[] components){
		// A Collider is always added, so every solid can touch. The credits solids get nothing
		// else.
		GameObject solid = Make(name, x, y, null, components.Append("Collider").ToArray());
		DeathParticles death = (DeathParticles)solid.GetComponent("DeathParticles");
		if(death){
			death.particleEffect = _deathEffect;
		}
		CollisionParticles hit = (CollisionParticles)solid.GetComponent("CollisionParticles");
		if(hit){
			hit.particleEffect = _hitEffect;
		}
		return solid;
	}

	static void Goal(string name, float y, string nextLevel){
		((SwitchLevelOnDestroy)Solid(name, 0, y, "DeathParticles", "SwitchLevelOnDestroy").GetComponent("SwitchLevelOnDestroy")).nextLevel = nextLevel;
	}

	// A GUIText and its shadow; returns the text, so that texts can nest.
	static Transform Text(string name, Transform parent, string text){
		GameObject shown = Make(name, 0, 0, parent, "GUIText");
		GameObject shadow = Make(name + "Shadow", 0, 0, shown.transform, "GUIText");
		((GUIText)shown.GetComponent("GUIText")).text = ((GUIText)shadow.GetComponent("GUIText")).text = text;
		return shown.transform;
	}
}
