// Stand-ins for UnityEngine's Handheld (vibration, full-screen movie) and its movie enums, and
// the old iPhoneSettings device facts: plain, the vibration and the movie are only printed.
namespace UnityEngine
{
	public enum FullScreenMovieControlMode { CancelOnInput = 2 }

	public enum FullScreenMovieScalingMode { AspectFit = 1 }

	public static class Handheld
	{
		public static void Vibrate() { Host.Print("[vibrate]"); }

		/// <summary>Unity's call returns when the movie ends; here it ends at once.</summary>
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Host.Print("[movie] " + path);
		}
	}

	public static class iPhoneSettings
	{
		public static string generation { get { return "Unknown"; } }
		public static string uniqueIdentifier { get { return ServicePlugin.Id; } }
		public static string name { get { return "Android"; } }
		public static string model { get { return "Android"; } }
	}
}
