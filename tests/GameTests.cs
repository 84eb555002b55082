/*
 * Plays the example through Game.Command as a player would, then checks positions, velocities,
 * animator states, scores and screen text. Play restarts the whole game with Game.Start before its
 * commands, so each call begins at StartScene with fresh objects, while a bare Game.Command
 * carries on the same run. Most tests open with key Tab to reach level1. Times turn into frames of
 * Game.Step, 0.02 seconds each. Because the engine's state is static, Get and Find see whatever
 * run came last.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Each test plays the example's levels through its own commands, as a player types them.
public class GameTests {
	/// <summary>
	/// Aggregate drops every screen but the last command's; with no commands the result is empty.
	/// </summary>
	static string Play(params string[] commands){
		Game.Start();
		return commands.Aggregate("", (screen, command) => Game.Command(command));
	}

	/// <summary>
	/// Matches by the type's short name, as GetComponent(string) does. If no live object has the
	/// name, Find gives null and this throws.
	/// </summary>
	static T Get<T>(string name) where T : Component {
		return (T)GameObject.Find(name).GetComponent(typeof(T).Name);
	}

	/// <summary>
	/// Cuts the 8 characters of "played: " from that line. When nothing played, the result is one
	/// empty string.
	/// </summary>
	static string[] Played(string screen){
		return screen.Split('\n').First(line => line.StartsWith("played: ")).Substring(8).Split(", ");
	}

	[Fact]
	public void OctopusFallsTwoUnitsASecondAndIgnoresItsOwnParts(){
		Play("key Tab", "wait 1");
		// wait 1 is 50 frames, and the last argument compares to two decimal places.
		Assert.Equal(-2f, Get<Transform>("Octopus").position.y, 2);
		// The body's sphere overlaps each grabber's from the start, 1.5 apart with radii 0.6 and
		// 1, so they trigger each other, yet body stays alive.
		Assert.True(GameObject.Find("body"));
	}

	[Fact]
	public void TapPushesAwayAndAttacksOncePerCooldown(){
		// x 380 is 100 pixels left of the camera's x, which is 2.5 units at 40 pixels a unit; the
		// octopus then moves right.
		Play("key Tab", "tap 380 320");
		Assert.True(Get<Rigidbody>("Octopus").velocity.x > 4);
		Assert.Equal("attack", Get<Animator>("Octopus").state);
		// This second tap, on the right, still leaves the velocity pointing right.
		Game.Command("tap 580 320");
		Assert.True(Get<Rigidbody>("Octopus").velocity.x > 4);
		Game.Command("wait 0.5");
		Assert.Equal("test", Get<Animator>("Octopus").state);
	}

	[Fact]
	public void AttackKillsWhatItTouchesForPoints(){
		Play("key Tab", "wait 9.3");
		float before = Get<UserControls>("Octopus").score;
		Game.Command("tap 480 400");
		// The clone's name appears among the root objects that the screen lists.
		Assert.Contains("deathEffect(Clone)", Game.Command("wait 0.3"));
		Assert.False(GameObject.Find("rock"));
		Assert.InRange(Get<UserControls>("Octopus").score - before, 250, 264);
	}

	[Fact]
	public void TouchWithoutAttackHurtsOncePerCooldownAndNeverBelowStepZero(){
		Play("key Tab", "wait 10");
		Assert.Equal("damage", Get<Animator>("Octopus").state);
		Assert.False(GameObject.Find("rock"));
		Assert.Equal(0, Get<FallingMovement>("Octopus").currentSpeedIndex);
		Game.Command("wait 4.5");
		Assert.Equal(0, Get<FallingMovement>("Octopus").currentSpeedIndex);
		Assert.False(GameObject.Find("leftRock"));
		Assert.True(GameObject.Find("rightRock"));
	}

	[Fact]
	public void SwipeStretchesAnArmOncePerCooldownAndGrabsWithoutSpeedChangeNearby(){
		// The second swipe comes 0.2 seconds after the first, so only the right grabber stretches.
		Play("key Tab", "swipe 480 320 760 320", "wait 0.2", "swipe 480 320 200 320");
		Assert.True(Get<Transform>("rightGrabber").localScale.x > 2);
		Assert.Equal(1, Get<Transform>("leftGrabber").localScale.x);
		// A fresh Play starts over, so this left swipe is the first of its run.
		Assert.Contains("grabEffect(Clone)", Play("key Tab", "swipe 480 320 200 320", "wait 0.3"));
		Assert.True(Get<Rigidbody>("Octopus").velocity.x < -5);
		Assert.Equal(1, Get<FallingMovement>("Octopus").currentSpeedIndex);
		Play("key Tab", "wait 1", "swipe 480 320 200 320", "wait 0.3");
		Assert.Equal(1, Get<FallingMovement>("Octopus").currentSpeedIndex);
	}

	[Fact]
	public void GrabFarBelowSpeedsUpAndFarAboveSlowsDownWithinSteps(){
		Play("key Tab", "swipe 480 320 580 30", "wait 0.5");
		Assert.Equal(-3f, Get<Rigidbody>("Octopus").velocity.y);
		Play("key Tab", "wait 6.5", "swipe 480 320 350 560", "wait 0.5");
		Assert.Equal(0, Get<FallingMovement>("Octopus").currentSpeedIndex);
		Game.Command("swipe 480 320 420 600");
		// Splitting on the name gives one more piece than there are matches, so this counts two
		// grabs.
		Assert.Equal(2, Game.Command("wait 0.5").Split("grabEffect(Clone)").Length - 1);
		Assert.Equal(0, Get<FallingMovement>("Octopus").currentSpeedIndex);
		Play("key Tab");
		// Sets the step by hand, then checks that a grab far below keeps it at 4.
		Get<FallingMovement>("Octopus").currentSpeedIndex = 4;
		Game.Command("swipe 480 320 580 30");
		Assert.Contains("grabEffect(Clone)", Game.Command("wait 0.4"));
		Assert.Equal(4, Get<FallingMovement>("Octopus").currentSpeedIndex);
	}

	[Fact]
	public void EachBeatScoresAndOnlyDrumsPlayBeforeTheThirdMeasure(){
		// wait 8.4 is 420 frames.
		string[] firstMeasures = Played(Play("key Tab", "wait 8.4"));
		Assert.Equal(238, Get<UserControls>("Octopus").score);
		Assert.Equal(new[]{ "bassdrum", "highdrum", "bassdrum", "highdrum" }, firstMeasures);
		Assert.Contains("accent", Played(Game.Command("wait 0.2")));
	}

	[Fact]
	public void HudShowsScoreMultiplierAndSpeed(){
		// wait 0.56 is 28 frames, shown as the seven-digit score 0000028.
		string screen = Play("key Tab", "wait 0.56");
		Assert.Contains("Score: \"0000028\"", screen);
		Assert.Contains("Speed: \">>\"", screen);
		Assert.Equal("2X", Get<GUIText>("Multiplier").text);
		Assert.True(Get<GUIText>("Multiplier").fontSize > 40);
	}

	[Fact]
	public void LevelEndKeepsLastAndHighScore(){
		string screen = Play("key Tab", "wait 9.3", "tap 480 400", "wait 10");
		Assert.Contains("Tap: \"last score: 670\"", screen);
		Assert.Contains("Swipe: \"high score: 670\"", screen);
		// The Tap and Swipe texts exist only in StartScene, so level1 has ended by now; Tab starts
		// it again.
		Game.Command("key Tab");
		Assert.Contains("Tap: \"last score: 420\"", Game.Command("wait 21"));
		// A lower last score leaves the high score at 670.
		Assert.Equal(670, Get<HighScores>("ScoreKeeper").highScore);
	}

	[Fact]
	public void TabGoesToTheNextLevelAndEscapeQuits(){
		// Each Tab lands on the nextLevel that Game.Build gives the current level's LevelSwitch.
		Assert.StartsWith("level level1", Play("key Tab"));
		Assert.StartsWith("level credits", Game.Command("key Tab"));
		Assert.StartsWith("level StartScene", Game.Command("key Tab"));
		Game.Command("key Escape");
		Assert.True(Application.quit);
	}

	[Fact]
	public void CameraFollowsWithinItsBoundsAndLooksPastThem(){
		// With no key Tab, this stays in StartScene.
		Play("tap 380 320", "wait 0.5", "tap 380 320", "wait 1");
		Camera camera = Get<Camera>("Main Camera");
		Assert.Equal(3, camera.transform.position.x);
		Assert.Equal(Get<Transform>("Octopus").position.y, camera.transform.position.y, 0.1f);
		Assert.True(camera.transform.rotation.y > 0.01f);
		Assert.Equal(DepthTextureMode.Depth, camera.depthTextureMode);
	}

	[Fact]
	public void CreditsStopTheOctopusAndNeitherCreditsNorStartSceneScore(){
		// Two Tabs reach credits.
		Play("key Tab", "key Tab", "wait 0.8", "tap 380 320", "wait 0.2");
		Assert.Equal(0, Get<Rigidbody>("Octopus").velocity.x);
		Assert.True(GameObject.Find("code"));
		Assert.StartsWith("level StartScene", Game.Command("wait 5"));
		Assert.StartsWith("level level1", Game.Command("wait 4"));
		Assert.Equal(0, Get<HighScores>("ScoreKeeper").lastScore);
	}
}
