using UnityEngine;

/// <summary>
/// Returns avatar textures loaded through AL_FileManager, defaulting to the low-resolution image.
/// </summary>
public class AL_ResourceLoad : MonoBehaviour {
	public static Texture avator_image(){
		return avator_image_low();
	}
	public static Texture avator_image_low(){
		string path = "avator_0/avator_image.dwn";
		return AL_FileManager.Load_texture(path);
	}
	public static Texture avator_image_high(){
		string path = "avator_1/avator_image.dwn";
		return AL_FileManager.Load_texture(path);
	}
}
