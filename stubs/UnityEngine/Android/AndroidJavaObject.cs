// Stand-in for UnityEngine's AndroidJavaObject / AndroidJavaClass: no Java here; the object is made
// by its Java class name and its calls go to the small C# plugin of that name (JavaPlugins.cs).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly JavaPlugin plugin;

		public AndroidJavaObject(string className, params object[] args)
		{
			plugin = JavaPlugin.Create(className);
		}

		public void Call(string methodName, params object[] args) { plugin.Call(methodName, args); }

		public T Call<T>(string methodName, params object[] args) { return (T)plugin.Call(methodName, args); }

		public void CallStatic(string methodName, params object[] args) { plugin.Call(methodName, args); }

		public void Dispose() { }
	}

	public class AndroidJavaClass
	{
	}
}
