/*
 * Tracks a forward/reverse toggle driven by press and release messages, notifying a receiver and
 * mirroring the state in two images every GUI pass.
 */
using UnityEngine;

public class sebvaltoHelp : MonoBehaviour {

	private bool bPress = false;
	public GameObject reverseImage;
	public GameObject forwardImage;
	public GameObject receiver;
	private bool bForward = true;
	// Use this for initialization
	void Start () {
		reverseImage.SetActive(false);
		forwardImage.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void SebvOnRelease() {
		// A release counts only after a press; the state flips only when a receiver is assigned.
		if(bPress) {
			bPress = false;
			if(receiver) {
				receiver.SendMessage("OnSebvTouched", SendMessageOptions.DontRequireReceiver);
				if(bForward) bForward = false;
				else bForward = true;
			}
		}
	}
	
	void SebvOnPress() {
		
		bPress = true;
	}
	
	void OnGUI() {
		if(bForward) {
			reverseImage.SetActive(false);
			forwardImage.SetActive(true);
		} else {
			reverseImage.SetActive(true);
			forwardImage.SetActive(false);
		}
	}
}
