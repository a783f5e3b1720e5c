// Replacement of NGUI's UIButtonMessage, written from its callers: on the press, release, click or
// double click it is set to (trigger), it sends functionName to target (or its own object) with
// its own object as the argument.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress, OnRelease, OnDoubleClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnPress(bool isPressed)
	{
		if (isPressed ? trigger == Trigger.OnPress : trigger == Trigger.OnRelease) Send();
	}

	void OnClick()
	{
		if (trigger == Trigger.OnClick) Send();
	}

	void OnDoubleClick()
	{
		if (trigger == Trigger.OnDoubleClick) Send();
	}

	void Send()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		target.SendMessage(functionName, gameObject);
	}
}
