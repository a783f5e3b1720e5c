/*
 * Logs a failed assertion as an error; execution then continues normally.
 */
using UnityEngine;
using System.Collections;

public class AL_Assertion
{
	public static void Assert(string message)
	{
		Debug.LogError("Assertion: " + message);
	}
}
