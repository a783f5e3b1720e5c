/*
 * Image button that can move to nextScene and can be shown as unavailable. sceneChange reads
 * nextScene from the component on the passed object, not from this one.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/Image Button")]
[ExecuteInEditMode]
public class AL_UIImageButton : UIImageButton
{
	public string nextScene;
	private bool m_active = true;
	public string callback =  string.Empty;
	void buttonDown(GameObject obj)
	{
	}
	void sceneChange(GameObject obj)
	{
		AL_UIImageButton imbutton = obj.GetComponent<AL_UIImageButton>();
		AL_SceneManager.Instance.nextScene(imbutton.nextScene);
	}
	/// <summary>
	/// Does nothing when the state is unchanged. Enabling shows the OFF sprite, shows ON while
	/// pressed and points UIButtonMessage at callback. Disabling shows the NO sprite in every state
	/// and empties the message function name.
	/// </summary>
	public void setButtonActive(bool ans)
	{
		if (m_active == ans)
		{
			return;
		}
		UISlicedSprite sprite = GetComponentInChildren<UISlicedSprite>();
		AL_UIImageButton imbutton = GetComponent<AL_UIImageButton>();
		if (ans)
		{
			sprite.spriteName = "buttonSpriteOFF";
			imbutton.normalSprite = "buttonSpriteOFF";
			imbutton.hoverSprite = "buttonSpriteOFF";
			imbutton.pressedSprite = "buttonSpriteON";
			UIButtonMessage message = GetComponent<UIButtonMessage>();
			message.functionName = imbutton.callback;
		}
		else
		{
			sprite.spriteName = "buttonSpriteNO";
			imbutton.normalSprite = "buttonSpriteNO";
			imbutton.hoverSprite = "buttonSpriteNO";
			imbutton.pressedSprite = "buttonSpriteNO";
			UIButtonMessage message = GetComponent<UIButtonMessage>();
			message.functionName = string.Empty;
		}
		m_active = ans;
	}

	public void setAlpha(float alpha)
	{
		UISlicedSprite sprite = GetComponentInChildren<UISlicedSprite>();
		sprite.alpha = alpha;
	}
}
