/*
 * Two-state image button. Each checkbox_push call flips check_bool and swaps the child sprite and
 * all three button states between the ON and OFF sprite names. It then sends the new state to obj
 * as a message named by callback.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/UICheckbox")]
[ExecuteInEditMode]
public class AL_UICheckbox : UIImageButton
{
	public GameObject obj;
	public string callback =  string.Empty;
	private bool check_bool = false;
	void checkbox_push(){
		UISlicedSprite sprite = GetComponentInChildren<UISlicedSprite>();
		AL_UICheckbox imbutton = GetComponent<AL_UICheckbox>();
		
		if(check_bool == false){
			check_bool = true;
			sprite.spriteName = "buttonSpriteON";
			imbutton.normalSprite = "buttonSpriteON";
			imbutton.hoverSprite =  "buttonSpriteON";
			imbutton.pressedSprite =  "buttonSpriteON";
		}
		else{
			check_bool = false;
			sprite.spriteName = "buttonSpriteOFF";
			imbutton.normalSprite = "buttonSpriteOFF";
			imbutton.hoverSprite =  "buttonSpriteOFF";
			imbutton.pressedSprite =  "buttonSpriteOFF";
		}
		obj.SendMessage(callback,check_bool);
	}
}
