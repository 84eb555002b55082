/*
 * Forwards each trigger hit to the player's HandleTentacleCollision, except hits on objects whose
 * root is named Octopus.
 */
using UnityEngine;

public class TentacleCollision : MonoBehaviour {
	public GameObject player;
	
	public void OnTriggerEnter(Collider hit){
		if(hit.transform.root.gameObject.name != "Octopus"){
			player.SendMessage("HandleTentacleCollision",hit);
		}
	}
}
