// Replacement of NGUI's UIDrawCall, written from its callers: only its clipping kinds are used.
public class UIDrawCall
{
	public enum Clipping { None, SoftClip }
}
