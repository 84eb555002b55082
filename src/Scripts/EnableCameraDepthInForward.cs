/*
 * Turns on depth texture rendering for the attached camera at start, leaving any mode already set
 * unchanged.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class EnableCameraDepthInForward : MonoBehaviour {
	void Start () {
		Set ();
	}
	void Set(){
		if (camera.depthTextureMode == DepthTextureMode.None) {
			camera.depthTextureMode = DepthTextureMode.Depth; 
		}
	}
}
