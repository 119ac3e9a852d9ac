using UnityEngine;

/// <summary>
/// Has no behaviour; it only exists to be attached.
/// </summary>
public class HudHelper : MonoBehaviour
{
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}	
}
