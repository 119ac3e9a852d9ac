/*
 * Toggles between two objects, activating the second when switched on and the first when off.
 */
using UnityEngine;

public class SwichImage : MonoBehaviour {
	public GameObject sp01;
	public GameObject sp02;
	private bool bActivated = false;
	// Use this for initialization
	void Start () {
		if(sp01.activeSelf) bActivated = false;
		else bActivated = true;
	}
	
	public void swichOn(bool sw) {
		if(sw) {
			// Repeated calls with the same value change nothing.
			if(!bActivated) {
				sp02.SetActive(true);
				sp01.SetActive(false);
				bActivated = true;
			}
		}
		else {
			if(bActivated) {
				sp02.SetActive(false);
				sp01.SetActive(true);
				bActivated = false;
			}
		}
	}
}
