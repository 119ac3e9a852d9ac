using UnityEngine;

[ExecuteInEditMode]
public class GuiHelper : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
	
		Transform t = this.transform;
		
		float scalex = Screen.width / 1920f;
		float scaley = Screen.height/1080f;

	
		// Only the vertical ratio is used, so x and y scale equally and the aspect ratio stays
		// fixed.
		scalex/=1.0666667f;
		scaley/=1.4222223f;
		scalex= scaley;
		
		t.localScale = new Vector3(scalex,scaley,t.localScale.z);
		
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
