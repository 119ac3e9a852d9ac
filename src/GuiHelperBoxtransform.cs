using UnityEngine;

public class GuiHelperBoxtransform : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
		Transform t = this.transform;
		// These scale values are computed but never applied to the transform.
		float xscale = Screen.width/2048f;
		float yscale = Screen.height/1536f;
		
		float scale1 = (float)Screen.height/(float)Screen.width;
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
