// Replacement of NGUI's UIEventListener, written from its callers: only added to objects, never read.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
}
