/*
 * Test room for the scenario text view. Start creates the multi-screen manager, loads a scenario
 * script, makes this room the text view's delegate and passes command block 2 to the view. press
 * advances the script: when the current text has finished, it fetches the next block and starts
 * drawing it; otherwise it shows the rest of the current text at once. Update ticks the screen
 * manager and prints the screen size to an optional label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Test_AL_RoomManager_Text : AL_RoomManager, AL_ScenarioTextViewDelegate {
	
	

	AL_TextView m_textViewComp;


	public GameObject m_ScenarioObj;
	AL_Scenario m_scenarioComp;

	int m_count = 0;
	float m_time = 0f;
	bool m_textStart = false;
	public GameObject m_panelObject;
	GameObject m_testSprite;
	string m_text = "アドベンチャーエンジンの説明を開始します\n仮名を「エール」としています。";

	GameObject m_spriteBG;

	public GameObject m_textLabelObject;

	private AL_MultipleScreensManager m_multiScreenManager = new AL_MultipleScreensManager();

	public AL_ScenarioTextView m_scenarioTextView;

	public UISprite m_anmSprite;

	public void scenarioTextViewOnTextDrawEnded () {
	}


	// Use this for initialization
	void Start () {

		GameObject camObj = GameObject.Find("UI Root (2D)/Camera");

		m_multiScreenManager.create( camObj );




		// m_scenarioComp is only set here; if m_ScenarioObj is unassigned, getCommand(2) below
		// throws.
		if(m_ScenarioObj != null){
			m_scenarioComp = m_ScenarioObj.GetComponent<AL_Scenario>();
				m_scenarioComp.load("Test_Scenario.txt");
		}
		m_scenarioTextView._delegate = this;
		m_multiScreenManager.setActiveScreen( m_scenarioTextView.gameObject );
		
		m_scenarioTextView.setBaseRGB(255,255,255);
		
		AL_UISprite uiSpriteVal;
		
		AL_TextView textViewVal = m_scenarioTextView.gameObject.GetComponent<AL_TextView>();
		textViewVal.defaultColor = new Color(1.0f,0.5f,0.5f,1);
		
		AL_CommandBlock block = m_scenarioComp.getCommand(2);

		m_scenarioTextView.setTextCommand( block , false);

	}
	
	// Update is called once per frame
	void Update () {
		m_multiScreenManager.update();
		// The label is optional; without it, only the screen manager is ticked.
		if(m_textLabelObject != null){
			TextMesh textMesh = m_textLabelObject.GetComponent<TextMesh>();
			textMesh.text = string.Format( "width={0} height={1}" ,Screen.width , Screen.height );	
		}
	}
	

	void press(){
		if(m_scenarioComp != null){
			
			
			if(m_scenarioTextView.isTextDrawEnd()){
				AL_CommandBlock block = m_scenarioComp.getCommand();
				if(block != null){
					
					m_scenarioTextView.setTextCommand( block );
				
					List<AL_SFR_S_Command> commandList = block.getCommandArray();
					
					foreach ( AL_SFR_S_Command val in commandList) {
						
						// The as casts yield null for a missing or differently typed entry, so
						// such commands are passed over.
						Hashtable status = val.process["statusArray"] as Hashtable;
						if(status != null){
							List<Vector2> position = status["pos"] as List<Vector2>;
							if(position != null){
							}
							
						}
						
					}
					
					m_scenarioTextView.drawStart();
					
					List<Hashtable> historyList = m_scenarioTextView.historyList;
					foreach ( Hashtable val in historyList) {
						
					}
				}
			}else{
				// Pressing while text is still drawing completes it instead of moving to the next
				// block.
				m_scenarioTextView.drawAll();
			}
		}

	}

	
	public void scenarioTextViewOnCommandAction(Hashtable process) {
	}
	
	/// <summary>
	/// Every variable key the text view asks about resolves to 0 here.
	/// </summary>
	public int scenarioTextViewOnReceivedKeyVariable(string key) {
		return 0;
	}
	
	public void scenarioTextViewOnTextDrawStart(List<string> IdentifierList) {
	}
	
	public void scenarioTextViewOnTextDrawEnded(List<string> IdentifierList) {
	}
	public void scenarioTextViewOnSilentStart(List<string> IdentifierList) {
	}
	
	public void scenarioTextViewOnSilentEnd(List<string> IdentifierList) {
	}

	
}
