/// <summary>
/// Text view callbacks for a Hashtable command, the end of text drawing, and silent set and end.
/// </summary>
public interface AL_TextViewDelegate {
	void alTextViewOnCommandAction(System.Collections.Hashtable process);
	void alTextViewOnTextDrawEnded();
	void alTextViewOnSilentSet();
	void alTextViewOnSilentEnd();
}
