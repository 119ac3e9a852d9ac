using UnityEngine;

public class CgOffset : MonoBehaviour {
	public Vector3 cgPos = new Vector3(0.0f, -0.5f, 0.0f);
	// Use this for initialization

	
	void Start () {
		// This is applied once, in the rigidbody's local space.
		rigidbody.centerOfMass = cgPos;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
