/*
 * Parses one markup tag such as <color=255,0,0> or </b> into an AL_TagData holding its type, its
 * string parameters and whether it is a closing tag. AL_TagAnalyzer keeps a table from tag names
 * to types. analyze strips the brackets and slash, looks up the name that comes before any space
 * or '=', and then pulls parameters for that type, either from the text after the first '=' or
 * from name=value attributes. It returns null for text not wrapped in angle brackets, for unknown
 * names, for tags missing required parameters, and for the closing forms of wait, name, image,
 * embed and num tags.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// タグのデータ
/// </summary>
public class AL_TagData {
	public enum TYPE {
		COMMAND,			//コマンドタグ
		BOLD,				//ボールドタグ
		SHADOW,				//シャドウタグ
		BORDER,				//ボーダータグ
		COLOR,				//カラータグ
		WAIT,				//ウェイトタグ
		SHAKE_WINDOW,		//ウィンドウ揺れタグ
		SHAKE_DISPLAY,		//ディスプレイ揺れタグ
		SHAKE_BACKGROUND,	//背景揺れタグ
		FAMILY_NAME,		//姓タグ
		FIRST_NAME,			//名タグ
		IMG,				//画像タグ
		TEXT,				//テキストタグ
		BR,					//ブレイクタグ
		SPEED_VAL,			//スピード値タグ
		SPEED_PER,			//スピード倍タグ
		SILENT,				//サイレントタグ
		EMB_STR,			//文字列埋め込みタグ
		EMB_NUM,			//数値埋め込みタグ
		NUM,				//数値取得タグ
		RUBY,				//ルビタグ
	};
	
	//外部変数
	private TYPE m_type;
	private bool m_endTag;
	/// <summary>
	/// Parameters in the order given; this list is empty, not null, when the constructor receives
	/// null.
	/// </summary>
	private List<string> m_param = new List<string>();
	
	public AL_TagData( TYPE type,string[] arg,bool endTag ) {
		m_type = type;
		if(arg!=null)
		{
			for( int i=0; i<arg.Length; i++ ) {
				m_param.Add( arg[i] );
			}
		}
		m_endTag = endTag;
	}
	public TYPE type {
		get {
			return m_type;
		}
	}
	public List<string> param {
		get {
			return m_param;
		}
	}
	public bool isEndTag() {
		return m_endTag;
	}
}

/// <summary>
/// Tag解析
/// </summary>
public class AL_TagAnalyzer {
	
	//メンバ変数
	Hashtable m_tagInfoList = new Hashtable();
	
	/// <summary>
	/// Names are matched exactly and case-sensitively as registered here.
	/// </summary>
	public AL_TagAnalyzer() {
		//タグ種類定義
		registTag( "command", AL_TagData.TYPE.COMMAND );
		registTag( "b", AL_TagData.TYPE.BOLD );
		registTag( "shadow", AL_TagData.TYPE.SHADOW );
		registTag( "border", AL_TagData.TYPE.BORDER );
		registTag( "color", AL_TagData.TYPE.COLOR );
		registTag( "wait", AL_TagData.TYPE.WAIT );
		registTag( "shakewindow", AL_TagData.TYPE.SHAKE_WINDOW );
		registTag( "shakedisplay", AL_TagData.TYPE.SHAKE_DISPLAY );
		registTag( "shakebackground", AL_TagData.TYPE.SHAKE_BACKGROUND );
		registTag( "familyname", AL_TagData.TYPE.FAMILY_NAME );
		registTag( "firstname", AL_TagData.TYPE.FIRST_NAME );
		registTag( "img", AL_TagData.TYPE.IMG );
		registTag( "text", AL_TagData.TYPE.TEXT );
		registTag( "br", AL_TagData.TYPE.BR );
		registTag( "speedval", AL_TagData.TYPE.SPEED_VAL );
		registTag( "speedper", AL_TagData.TYPE.SPEED_PER );
		registTag( "silent", AL_TagData.TYPE.SILENT );
		registTag( "emb_str", AL_TagData.TYPE.EMB_STR );
		registTag( "emb_num", AL_TagData.TYPE.EMB_NUM );
		registTag( "num", AL_TagData.TYPE.NUM );
		registTag( "ruby", AL_TagData.TYPE.RUBY );
	}
	//タグ情報の登録
	private void registTag( string tagName, AL_TagData.TYPE type ) {
		// Stores the type as its integer in string form, which analyze parses back; registering
		// the same name twice throws from Hashtable.Add.
		m_tagInfoList.Add( tagName, string.Format("{0}", (int)type) );
	}
	//タグ解析
	public AL_TagData analyze( string str ) {
		AL_TagData ret = null;
		//<>でかこまれてない。
		if( !str.StartsWith("<") || !str.EndsWith(">") ) {
			return null;
		}
		//組み立て用変数定義
		bool endTag = false;			//終了タグ
		// si is where the name starts, 1 after "<" and 2 after "</". For "</color>", tagData
		// becomes "color"; for "<wait=30>" it becomes "wait=30".
		int si = 1;
		if( str.StartsWith("</" ) ) {
			endTag = true;
			si++;
		}
		string tagData = str.Substring(si,str.Length-(1+si));
		string[] strSplit = tagData.Split(new char[]{' '});
		// The name is the first word up to any '='; "shakewindow x=1,..." gives "shakewindow" and
		// "color=255,0,0" gives "color".
		strSplit = strSplit[0].Split(new char[]{'='});
		//組み立て用変数定義
		string name = strSplit[0];
		string findtypeStr = m_tagInfoList[name] as string;
		if( findtypeStr != null ) {
			AL_TagData.TYPE type = (AL_TagData.TYPE)( int.Parse( findtypeStr ) );
			switch( type ) {
				case AL_TagData.TYPE.COMMAND:
					//終了タグかどうか
					ret = new AL_TagData( type, null, endTag );
					break;
				case AL_TagData.TYPE.BOLD:
					//終了タグかどうか
					ret = new AL_TagData( type, null, endTag );
					break;
				case AL_TagData.TYPE.SHADOW:
					//終了タグかどうか
					ret = new AL_TagData( type, null, endTag );
					break;
				case AL_TagData.TYPE.BORDER:
					if( !endTag ) {
						//カラー属性
						Attribute colorAttr = getAttribute( tagData, "color",">" );
						if( colorAttr != null ) {
							string[] tt = colorAttr.text.Split( ',' );
							ret = new AL_TagData( type, tt, endTag );
						}
					}
					else {
						ret = new AL_TagData( type, null, endTag );
					}
					break;
				case AL_TagData.TYPE.COLOR:
					string[] param = null;
					if( !endTag ) {
						//開始タグならパラメータをとってくる
						string[] eql = tagData.Split(new char[]{'='});
						if( eql.Length >= 2 ) {
							param = eql[1].Split(new char[]{','});
						}
						else {
							Debug.LogWarning("color tag arg error.");
						}
					}
					ret = new AL_TagData( type, param, endTag );
					break;
				case AL_TagData.TYPE.WAIT:
					if( !endTag ) {
						//開始タグならパラメータをとってくる
						string[] eql = tagData.Split(new char[]{'='});
						if( eql.Length >= 2 ) {
							ret = new AL_TagData( type, new string[]{eql[1]}, endTag );
						}
						else {
							Debug.LogWarning("wait tag arg error.");
						}
					}
					break;
				case AL_TagData.TYPE.SHAKE_WINDOW:
				case AL_TagData.TYPE.SHAKE_DISPLAY:
				case AL_TagData.TYPE.SHAKE_BACKGROUND:
					if( endTag ) {
						ret = new AL_TagData( type, null, endTag );
					}
					else{
						Attribute attr;
						List<string> param2 = new List<string>();
						// Each attribute ends at the next comma, as in "shakewindow
						// x=5,y=5,sx=2,sy=2". Lookups take the first "x=" or "y=", which also
						// match inside "sx=" and "sy=", so x and y must come before sx and sy. All
						// four must be found.
						attr = getAttribute( tagData, "x" );
						if( attr != null ) {
							param2.Add( attr.text );
						}
						attr = getAttribute( tagData, "y" );
						if( attr != null ) {
							param2.Add( attr.text );
						}
						attr = getAttribute( tagData, "sx" );
						if( attr != null ) {
							param2.Add( attr.text );
						}
						attr = getAttribute( tagData, "sy" );
						if( attr != null ) {
							param2.Add( attr.text );
						}
						if( param2.Count >= 4 ) {
							ret = new AL_TagData( type, param2.ToArray(), endTag );
						}
					}
					break;
				case AL_TagData.TYPE.FAMILY_NAME:
				case AL_TagData.TYPE.FIRST_NAME:
					if( !endTag ) {
						ret = new AL_TagData( type, null, endTag );
					}
					break;
				case AL_TagData.TYPE.IMG:
					if( !endTag ) {
						Attribute attr = getAttribute( tagData, "name" );
						if( attr != null ) {
							// Double quotes are removed, so name="icon" gives icon; the value ends
							// at the next comma.
							string texPath = attr.text.Replace("\"",string.Empty);
							
							ret = new AL_TagData( type, new string[]{texPath}, endTag );
						}
					}
					break;
				case AL_TagData.TYPE.TEXT:
					//終了タグかどうか
					ret = new AL_TagData( type, null, endTag );
					break;
				case AL_TagData.TYPE.BR:
					ret = new AL_TagData( type, null, endTag );
					break;
				case AL_TagData.TYPE.SPEED_VAL:
				case AL_TagData.TYPE.SPEED_PER:
					if( endTag ) {
						ret = new AL_TagData( type, null, endTag );
					}
					else{
						//開始タグならパラメータをとってくる
						string[] eql = tagData.Split(new char[]{'='});
						if( eql.Length >= 2 ) {
							ret = new AL_TagData( type, new string[]{eql[1]}, endTag );
						}
						else {
							Debug.LogWarning("speed*** tag arg error.");
						}
					}
					break;
				case AL_TagData.TYPE.SILENT:
					ret = new AL_TagData( type, null, endTag );
					break;
				case AL_TagData.TYPE.EMB_STR:
				case AL_TagData.TYPE.EMB_NUM:
					//開始タグならパラメータをとってくる
					if( !endTag ) {
						string[] eql = tagData.Split(new char[]{'='});
						if( eql.Length >= 2 ) {
							// Single quotes are removed from the path, so emb_str='a.b' gives a.b.
							string path = eql[1].Replace("'",string.Empty);
							ret = new AL_TagData( type, new string[]{path}, endTag );
						}
					}
					
					break;
				case AL_TagData.TYPE.NUM:
					//開始タグならパラメータをとってくる
					if( !endTag ) {
						Attribute attr = getAttribute( tagData, "name" );
						if( attr != null ) {
							string texPath = attr.text.Replace("\"",string.Empty);
							
							ret = new AL_TagData( type, new string[]{texPath}, endTag );
						}
					}
					break;
				case AL_TagData.TYPE.RUBY:
					if( endTag ) {
						ret = new AL_TagData( type, null, endTag );
					}
					else{
						//開始タグならパラメータをとってくる
						string[] eql = tagData.Split(new char[]{'='});
						if( eql.Length >= 2 ) {
							// Double quotes are removed from the ruby text after the first '='.
							string texPath = eql[1].Replace("\"",string.Empty);
							ret = new AL_TagData( type, new string[]{texPath}, endTag );
						}
					}
					break;
			}
		}
		return ret;
	}
	//属性を返す
	Attribute getAttribute( string tagData, string attrName ) {
		return getAttribute( tagData, attrName, ",");
	}
	/// <summary>
	/// Finds the first "attrName=" anywhere in tagData and takes the text up to the next separator,
	/// or to the end, then splits it at '='; returns null when the attribute is absent.
	/// </summary>
	Attribute getAttribute( string tagData, string attrName, string separate ) {
		Attribute attr = null;
		int aap = tagData.IndexOf( attrName+"=" );
		if( aap != -1 ) {
			int aii = tagData.IndexOf( separate, aap );
			if( aii == -1 ) {
				aii = tagData.Length;
			}
			string attrData = tagData.Substring( aap, aii-aap );
			attr = Attribute.make( attrData  );
		}
		return attr;
	}
	
	class Attribute {
		private string m_name;
		private string m_text;
		
		public Attribute( string name, string text ) {
			m_name = name;
			m_text = text;
		}
		public string name {
			get {
				return m_name;
			}
		}
		public string text {
			get {
				return m_text;
			}
		}
		public static Attribute make( string attrData ) {
			Attribute ret = null;
			// Only the part between the first and second '=' becomes the text; with no '=' there
			// is no attribute.
			string[] split = attrData.Split('=');
			if( split.Length >= 2 ) {
				ret = new Attribute( split[0], split[1] );
			}
			return ret;
		}
	}
}
