/*
 * Die spawns particleEffect at this object's pose, if set, then destroys the object.
 */
using UnityEngine;

public class DeathParticles : MonoBehaviour {
	public Transform particleEffect;

	public void Die(){
		if(particleEffect){
			Instantiate(particleEffect,transform.position,transform.rotation);
		}
		Destroy(this.gameObject);
	}
}
