// Stand-in for the Partytrack analytics SDK: accepts the calls and sends nothing.
public static class Partytrack
{
	public static void start(int appId, string appKey) { }
	public static void sendEvent(string name) { }
	public static void sendEvent(int id) { }
	public static void openDebugInfo() { }
	public static void sendPayment(string itemName, int itemNum, string currency, double price) { }
}
