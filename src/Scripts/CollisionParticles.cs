/*
 * Spawns particleEffect at this object's pose whenever a trigger enters, if an effect is set.
 */
using UnityEngine;

public class CollisionParticles : MonoBehaviour {
	public Transform particleEffect;

	public void OnTriggerEnter(Collider hit){
		if(particleEffect){
			Instantiate(particleEffect,transform.position,transform.rotation);
		}
	}
}
