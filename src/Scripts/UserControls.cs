/*
 * Player input, combat and scoring. A mouse press and release is read as a tap or a swipe by its
 * length compared with the screen diagonal. A tap pushes the player sideways and starts an attack,
 * while a swipe aims a grabber arm and extends it over the swipe cooldown. HandleTentacleCollision
 * settles each hit by which cooldown is active, and shifts the FallingMovement speed index. Points
 * accrue on each BeatManager beat, and SwitchLevel records the score in HighScores before loading
 * a scene.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(FallingMovement))]
[RequireComponent(typeof(BeatManager))]
[RequireComponent(typeof(Rigidbody))]
public class UserControls : MonoBehaviour {

//Control values
	public float swipeCooldown = 0.6f;
	/// <summary>
	/// The cooldowns are in seconds and count down by Time.deltaTime in Update. While one is
	/// positive, its state (grab, attack, or damage immunity) is active and blocks restarting it.
	/// </summary>
	public float attackCooldown = 0.5f;
	public float damageCooldown = 0.3f;
	
	public float tapForce = 5;
	public float grabForce = 2;
	
	public float friction = 0.05f;
	public float swipeLength = 9;
	
	/// <summary>
	/// The vertical gap, in world units, between a grabbed object and the player beyond which a
	/// grab changes speed.
	/// </summary>
	public float swipeAccelerationThreshold = 10;
	/// <summary>
	/// A fraction of the screen diagonal. For example, on 1920x1080 (diagonal about 2203 px), a
	/// release under about 397 px from the press counts as a tap.
	/// </summary>
	public float swipePercentOfScreenThreshold = 0.18f;
	
	public Transform grabParticles;
	
	/// <summary>
	/// Per-beat points, multiplied by speed index + 1.
	/// </summary>
	public float pointsPerMeter = 7;
	public float pointsPerKill = 125;
	public float score = 0;
	/// <summary>
	/// -1 is never a beat number, so the first Update always scores once.
	/// </summary>
	int _lastBeat = -1;
	BeatManager _beat;

//Movement and Attacks	
	float _currSwipeCooldown;
	/// <summary>
	/// Assigned only in StartGrab just before the swipe cooldown goes positive. Every use is
	/// guarded by that cooldown.
	/// </summary>
	Transform _swipingArm;
	float _currAttackCooldown;
	float _currDamageCooldown;
	
	Vector3 _mouseSwipeStart;

	float _screenDiagonal;
	
	Animator _animator;
	FallingMovement _fallMove;
	
	void Start () {
		_screenDiagonal = new Vector2(Screen.width,Screen.height).magnitude;
		_animator = (Animator)GetComponent("Animator");
		_fallMove = (FallingMovement)GetComponent("FallingMovement");
		_beat = (BeatManager)GetComponent("BeatManager");
	}
	
	void Update () {
		if(Input.GetMouseButtonDown(0)){
		    _mouseSwipeStart = Input.mousePosition;
        }
		if(Input.GetMouseButtonUp(0)) {
		    Vector3 swipeVector = Input.mousePosition - _mouseSwipeStart;
		    float swipeDist = swipeVector.magnitude;
		    float distPercent = swipeDist / _screenDiagonal;
		    if(distPercent < swipePercentOfScreenThreshold){
		    StartTapAttack();    
		    }else{
		    //		 grab
		    StartGrab(swipeVector);
		    }

		}
		
		if(_currAttackCooldown > 0)
        {
		    _currAttackCooldown -= Time.deltaTime;
		    // Runs only on the frame the cooldown crosses zero, fading the animator back to its
		    // "test" state.
		    if(_currAttackCooldown <= 0){
			    //bounce back to punch standing
			    _animator.CrossFade("test",0.1f);
        }
        }
		
		if(_currSwipeCooldown > 0)
        {
		    _currSwipeCooldown -= Time.deltaTime;
		    // The arm resets before the extend step below. On the expiry frame, that step is
		    // skipped, so the reset is not overwritten.
		    if(_currSwipeCooldown <= 0){
			    //move arm back (delay)
			    _swipingArm.localScale = Vector3.one;
			    _swipingArm.rotation = Quaternion.identity;
		    }
        }
		if(_currDamageCooldown > 0)
        {
		    _currDamageCooldown -= Time.deltaTime;
        }
		
		if(_currSwipeCooldown > 0)
        {
		    //extend arm forward
		    float percentDone = 1 - (_currSwipeCooldown/swipeCooldown);
		    _swipingArm.localScale = new Vector3(percentDone * swipeLength, _swipingArm.localScale.y, _swipingArm.localScale.z);
        }else if (Mathf.Abs(rigidbody.velocity.x)>0.5f){
            Vector3 slowedVelocity = rigidbody.velocity;
            // Removes 5% of x velocity each frame, not per second, until it is under 0.5, then the
            // next branch snaps it to 0.
            slowedVelocity.x -= friction * slowedVelocity.x;
            rigidbody.velocity = slowedVelocity;
            
        //want to arrive at 0 velocity, frictionlike thing
        }else{
            rigidbody.velocity = new Vector3(0, rigidbody.velocity.y, rigidbody.velocity.z);
        }
		
		if(transform.position.z != 0){
		    // Pins the player to the z = 0 plane.
		    transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        }
		
		int currentBeat = _beat.CurrentBeat;
		if(_lastBeat != currentBeat){
			// At speed index 2, each beat adds 7 * 3 = 21 points.
			score += pointsPerMeter * (_fallMove.currentSpeedIndex + 1);
			_lastBeat = currentBeat;
		}
	}
	
	void StartTapAttack(){
		if(_currAttackCooldown <= 0)
        {
		    Vector3 playerScreenPos = Camera.main.WorldToScreenPoint(transform.position);
		    // The screen-space direction from the click to the player. Only its normalised x part
		    // is used, so the push is away from the click.
		    Vector3 attackVector = playerScreenPos - Input.mousePosition;
		    attackVector.Normalize();
		
		    rigidbody.velocity = new Vector3(rigidbody.velocity.x + attackVector.x * tapForce,rigidbody.velocity.y,rigidbody.velocity.z);
		    
		//attack forward arms
		    _animator.CrossFade("attack",0.1f);
		
		    _currAttackCooldown = attackCooldown;
        }
	}
	
	void StartGrab(Vector3 direction){
		if(_currSwipeCooldown <= 0)
        {
            direction.Normalize();
		// The acos gives 0 to 180 degrees from +x. For example, (0.6, 0.8) gives 53.13 on the
		// right grabber, (-0.6, 0.8) gives 306.87 on the left one, and (0.6, -0.8) gives -53.13.
		float rads = Mathf.Acos(Vector3.Dot(direction,Vector3.right));
		float angle = rads / Mathf.PI * 180;
		if(direction.x < 0){
			_swipingArm = transform.Find("head/oddArms/leftGrabber");
			angle+=180;
		}else{
			_swipingArm = transform.Find("head/evenArms/rightGrabber");
		}
		
		if(direction.y < 0){
			angle*=-1;
		}
			
			    // Resetting first makes the angle absolute, not added to the previous swipe.
			    _swipingArm.rotation = Quaternion.identity;
			    _swipingArm.Rotate(new Vector3(0,0,angle));
			
			    _currSwipeCooldown = swipeCooldown;
        }
	}
	
	/// <summary>
	/// In the credits scene, any collider other than "back" just stops the player. Otherwise an
	/// active grab wins over an attack, and an attack over damage. A hit during damage cooldown
	/// with neither active does nothing.
	/// </summary>
	public void HandleTentacleCollision(Collider col){
		if(Application.loadedLevelName == "credits" && col.gameObject.name != "back"){
			rigidbody.velocity = Vector3.zero;
			return;
		}
		DeathParticles deathParticles = (DeathParticles)col.gameObject.GetComponent("DeathParticles");
		if(_currSwipeCooldown > 0)
        {
		    if(grabParticles){
			    Instantiate(grabParticles,col.gameObject.transform.position,Quaternion.identity);
		    }
		    // Contact ends the grab at once, and the player is pulled toward the object with x
		    // velocity grabForce * dx, e.g. dx 3 gives 6.
		    _currSwipeCooldown = 0;
		    _swipingArm.localScale = Vector3.one;
		    _swipingArm.rotation = Quaternion.identity;
		
		    rigidbody.velocity = new Vector3(grabForce * (col.gameObject.transform.position.x - transform.position.x),rigidbody.velocity.y,rigidbody.velocity.z);
		    	    
		    float yDifference = col.gameObject.transform.position.y - transform.position.y;
		    // An object more than the threshold above the player slows the fall, and one more than
		    // the threshold below speeds it up.
		    if(yDifference > swipeAccelerationThreshold){
			    SpeedDown();
		    }else if(yDifference < -swipeAccelerationThreshold){
			    SpeedUp();
		    }
        }else if(_currAttackCooldown > 0){
		    // At speed index 1, a kill adds 125 * 2 = 250 points.
		    score += pointsPerKill * (_fallMove.currentSpeedIndex + 1);
		    if(deathParticles){
			    // Objects with DeathParticles spawn their effect and remove themselves, and others
			    // are destroyed directly.
			    deathParticles.SendMessage("Die");
		    }else{
			    Destroy(col.gameObject);}
        }else if(_currDamageCooldown <= 0){
		    _animator.CrossFade("damage",0.1f);
		    // Damage immunity stops a run of hits, and each hit drops the speed one step down to
		    // the minimum.
		    _currDamageCooldown = damageCooldown;
		    if(deathParticles){
			    deathParticles.SendMessage("Die");
		    }else{
			    Destroy(col.gameObject);}
		    if(_fallMove.currentSpeedIndex != 0){
			    SpeedDown();
		    }
        }
	}
	
	void SpeedUp(){
		// Keeps the index within the five default speeds.
		if(_fallMove.currentSpeedIndex < 4){
			_fallMove.currentSpeedIndex++;
		}
	}
	
	void SpeedDown(){
		if(_fallMove.currentSpeedIndex > 0){
			_fallMove.currentSpeedIndex--;
		}
	}
	
	/// <summary>
	/// After one second, records the score as lastScore and raises highScore if beaten, except on
	/// StartScene or credits, then loads levelName.
	/// </summary>
	public IEnumerator SwitchLevel(string levelName){
        yield return new WaitForSeconds(1);
        if(!(Application.loadedLevelName == "StartScene" || Application.loadedLevelName == "credits")){
            HighScores scoreKeeper = (HighScores)GameObject.Find("ScoreKeeper").GetComponent("HighScores");
            if(scoreKeeper){
                scoreKeeper.lastScore = score;
                if(score > scoreKeeper.highScore){
                    scoreKeeper.highScore = score;
                }
            }
        }
        Application.LoadLevel(levelName);
	}
}
