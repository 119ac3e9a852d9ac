/*
 * Alternates two tagged lamp groups. Every sTime seconds it shows the objects tagged greenLamp and
 * hides those tagged redLamp, or the reverse, starting with green.
 */
using UnityEngine;

public class LampHandler : MonoBehaviour
{

	public float currtime;
	public bool isRedOn = false;
	public float sTime = 30f;
	// Use this for initialization
	void Start ()
	{
		
		currtime =0f;
		this.switchGreenLamp(true) ;
		this.switchRedLamp(false); 
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The timer resets to zero instead of subtracting sTime, so any overshoot within a frame
		// is dropped. With sTime at 30, each phase lasts at least 30 seconds.
		currtime+=Time.deltaTime; 
		if(currtime>=sTime)
		{
			if(isRedOn == true)
			{
				this.switchGreenLamp(true) ;
				this.switchRedLamp(false);
				isRedOn = false ;
			}
			else
			{
				this.switchGreenLamp(false) ;
				this.switchRedLamp(true);
				isRedOn = true ;
			}
			
			currtime = 0f;
		}
	}
	
	
	
	void switchGreenLamp(bool status)
	{
		GameObject[] lampObjects = GameObject.FindGameObjectsWithTag("greenLamp");
		for(int i=0; i<lampObjects.Length; i++)
		{
			lampObjects[i].renderer.enabled = status;
		}
	}
	
	void switchRedLamp(bool status)
	{
		GameObject[] lampObjects = GameObject.FindGameObjectsWithTag("redLamp");
		for(int i=0; i<lampObjects.Length; i++)
		{
			lampObjects[i].renderer.enabled = status;
		}	
	}
}
