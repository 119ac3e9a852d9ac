// Stand-in for the NGUI kit: the label, slider and button-message widgets, holding only the values
// that the game's scripts set and read. Nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISlider : MonoBehaviour
{
	public float sliderValue;
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
}
