/// <summary>
/// Scenario text view callbacks: a command arrives as a Hashtable, text drawing and silent phases
/// report start and end with identifier lists, and the one int-returning method supplies a value
/// for a string key variable.
/// </summary>
public interface AL_ScenarioTextViewDelegate {
	void scenarioTextViewOnCommandAction(System.Collections.Hashtable process);
    void scenarioTextViewOnTextDrawStart(System.Collections.Generic.List<string> IdentifierList);
	void scenarioTextViewOnTextDrawEnded(System.Collections.Generic.List<string> IdentifierList);
	int scenarioTextViewOnReceivedKeyVariable(string key);
	
	void scenarioTextViewOnSilentStart(System.Collections.Generic.List<string> IdentifierList);
	void scenarioTextViewOnSilentEnd(System.Collections.Generic.List<string> IdentifierList);
}
