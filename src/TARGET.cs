using UnityEngine;
using System.Collections;

/// <summary>
/// The render screen that becomes active in a transition (screen 0 or 1); NEW, screen 1, puts
/// render0 in _MainTex and render1 in _SubTex (UniversalTransitionMaterial.setTarget).
/// </summary>
public enum TARGET
{
	RENDER_0 = 0,
	NEW,
}
