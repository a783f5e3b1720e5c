/*
 * Collects device details from iPhoneSettings and SystemInfo into a Data object and classifies the
 * OS and model by substrings of SystemInfo.operatingSystem. getDrives writes details of the drive
 * holding Application.persistentDataPath through AL_FileManager.SaveTextDebug. A static low-memory
 * flag is set by OnMaxMamory and read by isLowMemory.
 */
using UnityEngine;
using System.IO;

public class Al_systeminfo
{
	private static bool s_lowMemory = false;

	public static Data getDevice()
	{
		Data data = new Data ();
		data.generation = iPhoneSettings.generation.ToString();

		data.uniqueIdentifier = iPhoneSettings.uniqueIdentifier.ToString ();
		data.name = iPhoneSettings.name.ToString ();
		data.modelname = iPhoneSettings.model.ToString ();

		data.operatingSystem = SystemInfo.operatingSystem.ToString ();

		// Windows and Mac both map to OTHER; a string matching none of the checks leaves os and
		// model at their enum defaults, iOS and iPhone_640_960.
		if (SystemInfo.operatingSystem.Contains ("Windows")) {

			if (SystemInfo.operatingSystem.Contains ("64bit")) {
				data.os = Al_systeminfo.TYPE_OS.OTHER;
				data.model = TYPE_MODEL.OTHER;
			} else {
				data.os = Al_systeminfo.TYPE_OS.OTHER;
				data.model = TYPE_MODEL.OTHER;
			}
		}else if(SystemInfo.operatingSystem.Contains("Mac")){
			data.os = Al_systeminfo.TYPE_OS.OTHER;
			data.model = TYPE_MODEL.OTHER;
		}else if(SystemInfo.operatingSystem.Contains("Android")){
			data.os = Al_systeminfo.TYPE_OS.Android;
			data.model = TYPE_MODEL.Android;
		}else if(SystemInfo.operatingSystem.Contains("iPhone")){

			data.os = Al_systeminfo.TYPE_OS.iOS;
			// Only the exact model string iPhone4,1 maps to iPhone_640_960; any other iPhone
			// reports iPhone_OTHER.
			if(data.modelname.CompareTo("iPhone4,1") == 0){
				data.model = TYPE_MODEL.iPhone_640_960;
			}else{
				data.model = TYPE_MODEL.iPhone_OTHER;
			}
		}

		return data;
	}


	public class Data{
		public TYPE_OS os;
		public TYPE_MODEL model;

		public string generation;
		public string uniqueIdentifier;
		public string name;
		public string modelname;
		public string systemName;

		public string operatingSystem;


	}

	public enum TYPE_MODEL{ iPhone_640_960 ,iPhone_OTHER , Android , OTHER}
	public enum TYPE_OS{ iOS , Android , OTHER}



	public static void getDrives(){

		DriveInfo[] allDrives = DriveInfo.GetDrives();

		foreach (DriveInfo d in allDrives)
		{
			if(Application.persistentDataPath.StartsWith(d.Name))
			{
				AL_FileManager.SaveTextDebug("DriveFormat "+d.DriveFormat);
				AL_FileManager.SaveTextDebug("RootDirectory "+d.RootDirectory);
				AL_FileManager.SaveTextDebug("read "+d.IsReady);

				AL_FileManager.SaveTextDebug("Name "+d.Name);
			}
		}
	}


	public static void OnMaxMamory(string memorySize)
	{
		// memorySize is a byte count given as a decimal string, and 1048576 bytes make one MiB, so
		// 524288000 (500 MiB) sets the flag; the flag is only ever set, never cleared.
		if (int.Parse (memorySize) / 1048576 < 700) {
			s_lowMemory = true;
		}
	}

	public static bool isLowMemory()
	{
		return s_lowMemory;
	}
}
