/*
 * Reacts to this object's collisions and triggers. A collision with anything but beton_centre adds
 * a GameMain fault point and plays a clip picked by the other object's name, scaled by the Globals
 * SoundFxValue; gate collisions add to the gate count instead. Target triggers are handed to
 * GameMain, and gate triggers are counted under a timer guard.
 */
using UnityEngine;

[RequireComponent(typeof (AudioSource))]
public class carCollisonHelper : MonoBehaviour {
	public GameMain gMain;
	public AudioClip fem_kontenerHit;
	public AudioClip bolyaHit;
	public AudioClip woodHit;
	public AudioClip hordoHit;
	public AudioClip epuletHit;
	public AudioClip betonutterelo;
	public AudioClip kocsiHit;
	public string debugTxt = "";

	public string carName;
	/// <summary>
	/// Seconds elapsed since a gate entry was counted; only advances while bEnableTimer is set.
	/// </summary>
	private float colliderTimer;
	private bool bEnableTimer;

	// Update is called once per frame
	void Update () {
		if(bEnableTimer) {
			colliderTimer += Time.deltaTime;
			// Once more than 60 seconds pass, the timer resets so a later gate entry counts again.
			if(colliderTimer > 60) {
				colliderTimer = 0;
				bEnableTimer = false;
			}
			
			
		}

	}
	
	void Awake() {
		// Copied once at wake; passed to GameMain when a target trigger is entered.
		carName = this.name;
	}
		
	void OnCollisionEnter(Collision theCollision) {

		Debug.Log(theCollision.gameObject.name);
		
		if(theCollision.gameObject.name != "beton_centre") {
		
			Vector3 hitPosition = theCollision.gameObject.transform.position;
			
			if(gMain) {
				gMain.faultPoints += 1;
			}
			
			// Branches are tested in order, so a name matching several rules, such as one
			// containing both walkway and box, takes the first.
			if(theCollision.gameObject.name ==  "shipping_container" || theCollision.gameObject.name == "garbage_container_lod0") {
				GameObject gb = GameObject.Find("Global");
				if(gb) {
					Globals gbScr = gb.GetComponent<Globals>();
					// Volume is SoundFxValue divided by 100, so a setting of 100 plays at full
					// volume.
					AudioSource.PlayClipAtPoint(fem_kontenerHit, hitPosition, (gbScr.SoundFxValue/100));
				}
			}
			else if(theCollision.gameObject.name ==  "bolya" || theCollision.gameObject.name.Contains("walkway")) {
				GameObject gb = GameObject.Find("Global");
				if(gb) {
					Globals gbScr = gb.GetComponent<Globals>();
					AudioSource.PlayClipAtPoint(bolyaHit, hitPosition, (gbScr.SoundFxValue/100));
				}				
			}
			else if(theCollision.gameObject.name.Contains("box")  || theCollision.gameObject.name.Contains("uttorlasz_long")|| theCollision.gameObject.name.Contains("carton")) {
				GameObject gb = GameObject.Find("Global");
				if(gb) {
					Globals gbScr = gb.GetComponent<Globals>();
					AudioSource.PlayClipAtPoint(woodHit, hitPosition, (gbScr.SoundFxValue/100));
				}	
			}
			else if(theCollision.gameObject.name ==  "rusted_barrel") {
				GameObject gb = GameObject.Find("Global");
				if(gb) {
					Globals gbScr = gb.GetComponent<Globals>();
					AudioSource.PlayClipAtPoint(hordoHit, hitPosition, (gbScr.SoundFxValue/100));
				}	
			}
			else if(theCollision.gameObject.name ==  "_proba" || theCollision.gameObject.name ==  "locsolokocsi_blueorange" || theCollision.gameObject.name ==  "forklift"|| theCollision.gameObject.name ==  "traki"){
				GameObject gb = GameObject.Find("Global");
				if(gb) {
					Globals gbScr = gb.GetComponent<Globals>();
					AudioSource.PlayClipAtPoint(kocsiHit, hitPosition, (gbScr.SoundFxValue/100));
				}					
			}
			else if(theCollision.gameObject.name == "iranymutato") {
				GameObject gb = GameObject.Find("Global");
				if(gb) {
					Globals gbScr = gb.GetComponent<Globals>();
					AudioSource.PlayClipAtPoint(betonutterelo, hitPosition, (gbScr.SoundFxValue/100));
				}	
			} 
			
			else if(theCollision.gameObject.name == "gate") {
				GameObject sGlobal = GameObject.Find("Global");
				if(sGlobal) {
					Globals sGlobalScript = sGlobal.GetComponent<Globals>();
					sGlobalScript.gate_collisonNum += 1;					
				}
			}
			else {
				GameObject gb = GameObject.Find("Global");
				if(gb) {
					Globals gbScr = gb.GetComponent<Globals>();
					AudioSource.PlayClipAtPoint(epuletHit, hitPosition, (gbScr.SoundFxValue/100));
				}
			}
		}
	}
	
	void OnTriggerEnter(Collider theCollider) {
		if(theCollider.name.Contains("target")) {
			if(gMain) {
				gMain.bEnableTargetCheck = true;
				gMain.targetCollider = theCollider;
				gMain.currentColliderName = carName;
			}
			Debug.Log(theCollider.name + " ENTER");
		}
		
		if(theCollider.name == "gate") {
			// Entering the gate counts only once until the timer expires or the trigger is exited,
			// so repeated enter events within one pass add a single count.
			if(!bEnableTimer) {
				GameObject sGlobal = GameObject.Find("Global");
				if(sGlobal) {
					Globals sGlobalScript = sGlobal.GetComponent<Globals>();
					sGlobalScript.gate_collisonNum += 1;					
				}
			
				Debug.Log(theCollider.name + " ENTER");
				bEnableTimer = true;  
			}
	
		}
	}
	
	void OnTriggerExit(Collider theCollider) {

		// Leaving the gate stops the timer without resetting colliderTimer, so the next timed run
		// starts from the leftover seconds.
		if(theCollider.name == "gate") {
			if(bEnableTimer) {
				bEnableTimer = false;
			}
		}
	}
}
