/*
 * Shows exactly one of four image objects, chosen by index 0 to 3; any other index leaves all four
 * unchanged.
 */
using UnityEngine;

public class finishPanelHelper : MonoBehaviour {
	public GameObject img0;
	public GameObject img1;
	public GameObject img2;
	public GameObject img3;
	
	public void swichImage(int num) {
		switch (num) {
		     // Each case activates its image and deactivates the other three, so the previous
		     // choice is cleared.
		     case 0: 
			                img0.SetActive(true);
							img1.SetActive(false);
							img2.SetActive(false);
							img3.SetActive(false);
							break;
			 case 1:
			                img0.SetActive(false);
							img1.SetActive(true);
							img2.SetActive(false);
							img3.SetActive(false);
							break ;
			 case 2:
			                img0.SetActive(false);
							img1.SetActive(false);
							img2.SetActive(true);
							img3.SetActive(false);
							break;
			 case 3:
			                img0.SetActive(false);
							img1.SetActive(false);
							img2.SetActive(false);
							img3.SetActive(true);
							break;
		}
	}
}
