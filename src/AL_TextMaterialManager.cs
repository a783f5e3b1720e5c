/*
 * Keeps one text mesh prefab instance alive across scene loads, plus a singleton that clones that
 * instance's renderer material, caching one copy per colour and render-texture flag.
 */
using UnityEngine;
using System.Collections;

public class TextMeshPrefab {
	static GameObject s_textMeshPrefab;
	public static GameObject Instance {
		get {
			if( s_textMeshPrefab == null ) {
				s_textMeshPrefab = Object.Instantiate( Resources.Load( "Prefabs/TextMeshPrefab" ) )
				                       as GameObject;
				Object.DontDestroyOnLoad( s_textMeshPrefab );
			}
			return s_textMeshPrefab;
		}
	}
}

/// <summary>
/// テキスト用マテリアル管理
/// </summary>
public class AL_TextMaterialManager : MonoBehaviour {
	Hashtable m_materialTable = new Hashtable();
	Material  m_baseMaterial;
	
	static AL_TextMaterialManager s_instance;
	
	public static AL_TextMaterialManager instance {
		get {
			if( s_instance == null ) {
				s_instance = new GameObject("TextMaterialManager" ).
				                 AddComponent<AL_TextMaterialManager>();
				GameObject textMeshPrefab = TextMeshPrefab.Instance;
				s_instance.m_baseMaterial = textMeshPrefab
				                            .GetComponent<MeshRenderer>().material;
				Object.DontDestroyOnLoad( s_instance.gameObject );
			}
			return s_instance;
		}
	}

	public Material baseMaterial {
		get { return m_baseMaterial; }
	}

	/// <summary>
	/// クリア
	/// </summary>
	public void clear() {
		// After this, getMaterial builds fresh copies for every key.
		m_materialTable.Clear();
	}
	
	/// <summary>
	/// マテリアル取得
	/// </summary>
	/// <returns>The material.</returns>
	/// <param name="color">Color.</param>
	/// <param name="renderTexture">If set to <c>true</c> render texture.</param>
	public Material getMaterial( Color color, bool renderTexture ) {
		// The key joins the colour's text and the flag, so colours that print the same share one
		// material and each flag value gets its own.
		string key = color.ToString() + renderTexture.ToString();
		Material material;
		if( m_materialTable.ContainsKey( key ) ) {
			material = m_materialTable[ key ] as Material;
		}
		else {
			material = new Material( m_baseMaterial );
			material.color = color;
			m_materialTable.Add( key, material );

			if( renderTexture ) {
				// The shader is chosen only when the material is first made, which works with the
				// cache because the flag is part of the key.
				material.shader = Shader.Find( "AL_Text" );
			}
		}
		return material;
	}
}
