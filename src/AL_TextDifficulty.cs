using UnityEngine;

/// <summary>
/// Scrambles bytes by bitwise NOT. The same operation undoes it.
/// </summary>
public class AL_TextDifficulty {

	/// <summary>
	/// テキストの文章を解析されにくいように改竄を行う
	/// </summary>
	/// <returns>The obfuscated.</returns>
	/// <param name="text">Text.</param>
	public static byte[] getObfuscated(string text)
	{
		byte[] _utf8Texts = System.Text.Encoding.UTF8.GetBytes (text);
		
		return	getObfuscated(_utf8Texts);
	}
	/// <summary>
	/// Inverts the caller's array in place and returns that same array.
	/// </summary>
	public static byte[] getObfuscated(byte[] text)
	{
		for(int i = 0; i < text.Length; ++i){
			text[i] = (byte)~text[i];
		}

		return text;
	}
	
	/// <summary>
	/// 改竄された文章を復元する
	/// </summary>
	/// <returns>The decipherment.</returns>
	/// <param name="text">Text.</param>
	public static string getDecipherment(byte[] text)
	{
		 // Inverts the caller's array in place, so it holds plain UTF-8 after this call.
		 getObfuscated(text);

		return System.Text.Encoding.UTF8.GetString (text);
	}
}
