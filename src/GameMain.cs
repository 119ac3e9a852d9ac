using UnityEngine;

/// <summary>
/// The player's state that the truck's scripts report to: the tilt steering setting, reversing,
/// fault points and the parking target that the car has entered.
/// </summary>
public class GameMain : MonoBehaviour {
	// CarControll's low-pass filter is reckoned against this kernel width.
	public float LowPassKernelWidthInSeconds = 0.5f;
	public bool bEnableAccelerator;
	public float dDeviceOrientetion = 1;
	public float AcceleratorValue;
	public bool bTolat;
	public int faultPoints;
	public bool bEnableTargetCheck;
	public Collider targetCollider;
	public string currentColliderName;

	void Awake () {
		// Tilt steering follows the saved setting, where a "Global" object holds one.
		GameObject globalObject = GameObject.Find("Global");
		if (globalObject)
		{
			bEnableAccelerator = globalObject.GetComponent<Globals>().player_EnableAccelerator;
		}
	}
}
