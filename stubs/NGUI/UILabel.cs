// Replacement of NGUI's UILabel, written from its callers: only its Effect kinds are used.
public class UILabel : UIWidget
{
	public enum Effect { None }
}
