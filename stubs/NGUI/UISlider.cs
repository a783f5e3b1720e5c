// Replacement of NGUI's UISlider, written from its callers: setting sliderValue (0..1) to a new
// value tells onValueChange and sends functionName to eventReceiver with the value; a press on its
// collider sets the value at the press point (NGUIHost.PressPoint).
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public delegate void OnValueChange(float val);

	public Transform foreground;
	public Transform thumb;
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public OnValueChange onValueChange;

	float mValue = 1f;

	// A press on the bar sets the value where the finger is along the foreground's full length.
	void OnPress(bool pressed)
	{
		if (pressed && foreground != null) sliderValue = (NGUIHost.PressPoint.x - foreground.localPosition.x) / foreground.localScale.x;
	}

	public float sliderValue
	{
		set
		{
			float val = value < 0f ? 0f : (value > 1f ? 1f : value);
			if (val == mValue) return;
			mValue = val;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) eventReceiver.SendMessage(functionName, mValue);
			if (onValueChange != null) onValueChange(mValue);
		}
	}
}
