/*
 * Sets a label's text when a label is assigned, otherwise ignores.
 */
using UnityEngine;

public class MessageBoxHelper :  MonoBehaviour {
	public UILabel textlabel;

	public void SetText(string txt) {
		if(textlabel) textlabel.text = txt;
	}
}
