/*
 * Moves the camera with the player, clamping its x between two inner points and turning it to face
 * the player once the player goes past them.
 */
using UnityEngine;

public class CameraFollowPlayer : MonoBehaviour {

	public GameObject player;
	float _leftPoint;
	float _rightPoint;
	public float leftBound = -250;
	public float rightBound = 250;
	public float turnThreshold = 0.6f;
	
	void Start(){
		// With the defaults, margin = 0.4 * 0.5 * 500 = 100, so the points are -150 and 150.
		float margin = ((1 - turnThreshold) * 0.5f) * (rightBound - leftBound);
		_leftPoint = leftBound + margin;
		_rightPoint = rightBound - margin;
	}
	
	void Update () {
		float camX = Mathf.Clamp(player.transform.position.x, _leftPoint, _rightPoint);
		transform.position = new Vector3(camX, player.transform.position.y, transform.position.z);
		if(player.transform.position.x < _leftPoint || player.transform.position.x > _rightPoint){
			transform.LookAt(player.transform.position);
		}
	}
}
