// Stand-in for UnityEngine's GameObject, Component and Behaviour: the object tree, components found
// by type or type name, SetActive with the activeness of children, SendMessage and GameObject.Find.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool keep, asset;
		internal Func<GameObject> build;
		bool activeSelfValue = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			this.asset = asset;
			Attach(new Transform());
			if (!asset) all.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		/// <summary>
		/// Any int is stored here. Unity's layer accepts only 0 to 31 and rejects other values with
		/// an error.
		/// </summary>
		public int layer { get; set; }
		// Read by the host (tree, click); the game itself only calls SetActive.
		public bool activeInHierarchy
		{
			get { return !asset && !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			activeSelfValue = value;
			foreach (GameObject g in Subtree().ToList())
				foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList()) Player.Refresh(m);
		}

		internal IEnumerable<GameObject> Subtree()
		{
			yield return this;
			foreach (Transform c in transform.children.ToList())
				foreach (GameObject g in c.gameObject.Subtree()) yield return g;
		}

		void Attach(Component c) { c.go = this; components.Add(c); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(FindType(className)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null) Player.Added(m);
			return c;
		}

		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			Type t;
			if (!typeCache.TryGetValue(name, out t))
				typeCache[name] = t = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
					.FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x));
			if (t == null) throw new ArgumentException("No component type named " + name);
			return t;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(c => !((Object)(object)c).destroyed); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => (c.GetType().Name == type || c.GetType().FullName == type) && !c.destroyed); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>()
		{
			return Subtree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).Where(c => !((Object)(object)c).destroyed).ToArray();
		}

		public void SendMessage(string methodName, object value)
		{
			if (activeInHierarchy)
				foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList()) Player.Invoke(m, methodName, value, true);
		}

		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			bool rooted = parts[0] == "";
			if (rooted) parts = parts.Skip(1).ToArray();
			foreach (GameObject g in all)
			{
				if (!g.activeInHierarchy || g.destroyed) continue;
				Transform t = g.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.name == parts[i]) { t = t.parent; i--; }
				if (i < 0 && (!rooted || t == null)) return g;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;
		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				if (this is MonoBehaviour) Player.Refresh((MonoBehaviour)this);
			}
		}
	}
}
