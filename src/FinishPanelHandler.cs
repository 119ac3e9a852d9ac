/*
 * Sets up the end-of-level panel by pointing every button's UIButtonMessage at gMainObject, so
 * clicks reach that object, and then choosing the message and visible buttons from the result and
 * level number. A success below level 10 shows restart, league and next-level buttons. A success
 * at level 10 or above shows OK and the second restart button, and a failure shows restart and
 * league. Buttons are retargeted before any is hidden, so hidden ones keep the new target.
 */
using UnityEngine;

public class FinishPanelHandler : MonoBehaviour {

	public GameObject OkButton;
	public GameObject RestartButton;
	public GameObject RestartButton2;
	public GameObject LeagueButton;
	public GameObject NextLevelButton;
	public UILabel SuccesStringLabel;

	bool bNeedUpdate;

	public void SetUpdate(bool succes, int level, GameObject gMainObject)
	{

		OkButton.GetComponent<UIButtonMessage>().target = gMainObject;
		RestartButton.GetComponent<UIButtonMessage>().target = gMainObject;
		RestartButton2.GetComponent<UIButtonMessage>().target = gMainObject;
		LeagueButton.GetComponent<UIButtonMessage>().target = gMainObject;
		NextLevelButton.GetComponent<UIButtonMessage>().target = gMainObject;

		if (succes)
		{
			if (level < 10)
			{
				OkButton.SetActive(false);
				RestartButton.SetActive(true);
				SuccesStringLabel.text = "Good job!   Let's move on!";
				LeagueButton.SetActive(true);
				NextLevelButton.SetActive(true);
				RestartButton2.SetActive(false);
			}
			else
			{
				SuccesStringLabel.text = "Well done, truck driver! You've completed this league!";
				OkButton.SetActive(true);
				RestartButton2.SetActive(true);
				RestartButton.SetActive(false);
				LeagueButton.SetActive(false);
				NextLevelButton.SetActive(false);
			}
		}
		else
		{
			SuccesStringLabel.text = "You can do better!   Let's try it again!";
			OkButton.SetActive(false);
			RestartButton.SetActive(true);
			LeagueButton.SetActive(true);
			NextLevelButton.SetActive(false);
			RestartButton2.SetActive(false);
		}
	}
}
