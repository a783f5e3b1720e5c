/*
 * Demo MonoBehaviour that opens two web views on the same local file at different margins, finds
 * the scene object named "label", and logs device information from Al_systeminfo. Both views share
 * CallFromJS, which reacts to four fixed messages. Two of them resize the first view, and two
 * write the page-event name into the label's TextMesh.
 */
using UnityEngine;

public class SampleWebView : MonoBehaviour {

    public string Url;
    private WebViewObject webViewObject;
    private WebViewObject webViewObject2;

    GameObject obj;

	private void Start () {
        webViewObject = (new GameObject("web")).AddComponent<WebViewObject>();
        // Both GameObjects are named "web", so a lookup by name cannot tell them apart.
        webViewObject2 = (new GameObject("web")).AddComponent<WebViewObject>();
        Url = "file:///sdcard/aaa.html";


        webViewObject.Init(CallFromJS);
        webViewObject.LoadURL(Url);
        webViewObject.SetVisibility(true);
        webViewObject.SetMargins(10, 10 , 200, 200);

        webViewObject2.Init(CallFromJS);
        webViewObject2.LoadURL(Url);
        webViewObject2.SetVisibility(true);
        webViewObject2.SetMargins(10, 200 + 10, 200, 500);



        obj = GameObject.Find("label");



        Al_systeminfo.Data system = Al_systeminfo.getDevice();

        Debug.Log(system.generation);            //iPad
        Debug.Log(system.uniqueIdentifier);      //XXXXXX-XXXX-XXXXXX-XXX-XXXXXXXXXX
        Debug.Log(system.name);                  //iPad
        Debug.Log(system.model);                 //iPad
        Debug.Log(system.systemName);            //iPhone OS
        Debug.Log(system.operatingSystem);       //8.1.2



    }

// Unity から呼び出されるコールバック関数
// native から Unity への情報の受け渡しに使うとよさそう
	void CallFromJS(string str)
	{

		Debug.Log("UnityTag!!!!!");



        // Messages from either view land here, yet the resize branches always act on
        // webViewObject.
        if (str.CompareTo("appTest") == 0)
        {
            webViewObject.SetMargins(20, 20, 300, 500);
        }
        else if (str.CompareTo("appTest2") == 0)
        {
            webViewObject.SetMargins(10, 10, 200, 400);
        }
        else if(str.CompareTo("onPageStarted") == 0)
        {		
            // Requires the "label" object found in Start to carry a TextMesh.
            TextMesh test = (TextMesh)(obj.GetComponent("TextMesh"));	
            test.text = "onPageStarted";
		}
		else if (str.CompareTo("onPageFinished") == 0)
		{
            TextMesh test = (TextMesh)(obj.GetComponent("TextMesh"));
            test.text = "onPageFinished";
		}
	}

}
