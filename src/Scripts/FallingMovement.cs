/*
 * Each frame overwrites the Rigidbody's vertical velocity with speeds[currentSpeedIndex] *
 * speedScale, keeping x and z.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody))]
public class FallingMovement : MonoBehaviour {
	public List<float> speeds = new List<float> { -1f, -2f, -3f, -4f, -5f };
	/// <summary>
	/// UserControls moves this between 0 and 4, which matches the five default speeds.
	/// </summary>
	public int currentSpeedIndex = 1;
	
	public float speedScale = 1;
	
	void Update () {
		rigidbody.velocity = new Vector3(rigidbody.velocity.x,speeds[currentSpeedIndex] * speedScale, rigidbody.velocity.z);
	}
	
	public void SetSpeedIndex(int speedIndex){
		currentSpeedIndex = speedIndex;
	}
}
