/*
 * Converts between UTF-8 text or raw bytes and Base64 strings with the framework's Convert
 * methods; the StringBuilder overload of Decode returns raw bytes instead of text.
 */
using System;
using System.Text;
using UnityEngine;

public class AL_base64 {
	
	public static string Encode(string str){
		Encoding enc = Encoding.GetEncoding("utf-8");
		return Encode(enc.GetBytes(str));
	}
	
	public static string Encode(byte[] bs){
		return Convert.ToBase64String(bs);
	}
	
	public static string Decode(string str){
		Encoding enc = Encoding.GetEncoding("utf-8");
		return enc.GetString(Convert.FromBase64String(str));
	}
	public static byte[] Decode(StringBuilder str){
		return Convert.FromBase64String(str.ToString());
	}
	
	
}
