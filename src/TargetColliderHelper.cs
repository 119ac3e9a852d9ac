/*
 * Tracks whether objects named FrontCollider and BackCollider are inside this trigger and records
 * which one entered while the other was absent.
 */
using UnityEngine;

public class TargetColliderHelper : MonoBehaviour {
	public bool FrontColliderIsEnter = false;
	public bool BackColliderIsEnter = false;
	public bool bFrontisFirst = false;
	public bool bBackisFirst = false;

	void OnTriggerEnter(Collider theCollider) {
		if(theCollider.name == "FrontCollider") {
			FrontColliderIsEnter = true;
		}
		
		if(theCollider.name == "BackCollider") {
			BackColliderIsEnter = true;
		}
		
		// A flag is raised only when exactly one of the two colliders is inside; with both inside
		// neither changes.
		if(FrontColliderIsEnter && !BackColliderIsEnter ) {
			bFrontisFirst = true;
		} else if(!FrontColliderIsEnter && BackColliderIsEnter ) {
			bBackisFirst = true;
		}
		Debug.Log(theCollider.name + " enter target");
	}
	
	void OnTriggerExit(Collider theCollider) {
		if(theCollider.name == "FrontCollider") {
			FrontColliderIsEnter = false;
		}
		if(theCollider.name == "BackCollider") {
			BackColliderIsEnter = false;
		}
		
		Debug.Log(theCollider.name + " exit target");
	}
}
