using UnityEngine;
using System.Collections.Generic;/*sdk 3.0*/
public class AL_Partytrack : MonoBehaviour {
	
    
    static private bool init_check = false;
    
    
	public static void start()
    {
#if UNITY_IPHONE ||UNITY_ANDROID
		if(init_check){
			return;
		}
		init_check = true;
        Partytrack.start( 0, "YOUR_PARTYTRACK_APP_KEY" );
#endif
	}

	public static void send_nameend()
	{
		_send_data( 12404 );
	}
	
	public static void _send_data( string eventid )
    {
#if UNITY_IPHONE ||UNITY_ANDROID
		if(!init_check){
			return;
		}
		Partytrack.sendEvent(eventid);
#endif
	}
	
	public static void _send_data( int eventid )
    {
#if UNITY_IPHONE ||UNITY_ANDROID
		if(!init_check){
			return;
		}
        if( eventid > 0 ){
            Partytrack.sendEvent( eventid );
        }
#endif
	}
    
    public static void debug_on()
    {
        Partytrack.openDebugInfo();
    }
    
    public static void sendPayment( string itemName, int itemNum, string itemPriceCurrency, double itemPrice )
    {
#if UNITY_IPHONE ||UNITY_ANDROID
		if(!init_check){
			return;
		}
       	Partytrack.sendPayment( itemName, itemNum, itemPriceCurrency, itemPrice );
#endif
	}
}
