/*
 * Creates a number asset pack for a key by loading its sprite info and its texture from
 * number/<key>/. It tries image.png first and falls back to image.jpg.
 */
using UnityEngine;

//汎用的な数字のアセットパックを管理するクラス
public class AL_NumberPackageData
{
	public AL_NumberPackageData(){}
	public		static		AL_NumberPackageData	create(string number_key) {
		AL_NumberPackageData	ret	= null;
		
		ret					= new AL_NumberPackageData();
		//いろんな名前をセットする
		ret.m_numberInfo	= new AL_NumberPackageSpriteInfo(number_key);
		//テクスチャロード
		ret.m_texture	= AL_FileManager.Load_texture("number/" + number_key + "/image.png");
		// If neither file loads, texture stays null, and callers get the object anyway.
		if (ret.m_texture == null) {
			ret.m_texture	= AL_FileManager.Load_texture("number/" + number_key + "/image.jpg");
		}
		return ret;
	}

	//アセットパックテクスチャ
	private		Texture						m_texture;
	public		Texture						texture			{	get { return m_texture;		}	}

	//アセットパック情報
	private		AL_NumberPackageSpriteInfo	m_numberInfo;
	public		AL_NumberSpriteInfo			numberInfo		{	get { return m_numberInfo;	}	}

}
