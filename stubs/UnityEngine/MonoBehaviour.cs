// Stand-in for UnityEngine's MonoBehaviour and player loop: Awake/OnEnable/Start/Update/LateUpdate/
// OnGUI/OnDisable/OnDestroy found by name (private and inherited too), coroutines, Invoke, Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, on, started, pending;

		public static void print(object message) { Debug.Log(message); }

		public void Invoke(string methodName, float time) { Player.invokes.Add(new Player.Pending { owner = this, name = methodName, at = Host.time + time }); }

		/// <summary>
		/// StartCoroutine returns nothing in this stub, unlike Unity, which returns a Coroutine
		/// that a caller can yield on or pass to StopCoroutine.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { Player.Start(this, null, routine); }
		public void StartCoroutine(string methodName) { Player.Start(this, methodName, Player.Invoke(this, methodName, null, false) as IEnumerator); }
		public void StartCoroutine(string methodName, object value) { Player.Start(this, methodName, Player.Invoke(this, methodName, value, true) as IEnumerator); }
		public void StopCoroutine(string methodName)
		{
			foreach (Player.Routine r in Player.routines) if (r.owner == this && r.name == methodName) r.done = true;
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	public static class Time
	{
		/// <summary>
		/// deltaTime is fixed at one thirtieth of a second in this stub, unlike Unity, which
		/// reports the measured time of the last frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 30f; } }
		public static float realtimeSinceStartup { get { return (float)Host.time; } }
	}

	static class Player
	{
		internal class Pending { public MonoBehaviour owner; public string name; public double at; }
		internal class Routine { public MonoBehaviour owner; public string name; public IEnumerator e; public int frame; public double until; public bool endOfFrame, inEnd, done; }

		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static bool endPhase;
		static int building;
		static readonly List<MonoBehaviour> built = new List<MonoBehaviour>();

		// Scenes and prefabs are built as Unity loads them: every object and field is set before Awake/OnEnable.
		internal static T Build<T>(Func<T> build)
		{
			building++;
			try { return build(); }
			finally
			{
				if (--building == 0)
				{
					var list = built.ToList();
					built.Clear();
					foreach (MonoBehaviour m in list) { m.pending = false; Refresh(m); }
				}
			}
		}

		internal static void Added(MonoBehaviour m)
		{
			behaviours.Add(m);
			if (building > 0) { m.pending = true; built.Add(m); } else Refresh(m);
		}
		const double Eps = 1e-6;

		internal static void Clear() { building = 0; built.Clear(); behaviours.Clear(); invokes.Clear(); routines.Clear(); destroyQueue.Clear(); }

		// Brings Awake/OnEnable/OnDisable up to date with the object's activeness and enabled flag.
		internal static void Refresh(MonoBehaviour m)
		{
			if (m.destroyed || m.pending) return;
			bool active = m.gameObject.activeInHierarchy;
			if (active && !m.awoken) { m.awoken = true; Invoke(m, "Awake", null, false); }
			active = m.gameObject.activeInHierarchy;
			bool want = active && m.enabled && !m.destroyed;
			if (want && !m.on) { m.on = true; Invoke(m, "OnEnable", null, false); }
			else if (!want && m.on) { m.on = false; Invoke(m, "OnDisable", null, false); }
			if (!active) foreach (Routine r in routines) if (r.owner == m) r.done = true;
		}

		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static MethodInfo[] Find(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (!byName.TryGetValue(name, out found))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsAbstract));
				byName[name] = found = list.ToArray();
			}
			return found;
		}

		// Calls the method by name with or without the argument; an exception is printed as Unity logs it.
		internal static object Invoke(MonoBehaviour m, string name, object arg, bool hasArg)
		{
			object result = null;
			MethodInfo[] found = Find(m.GetType(), name);
			// With an argument: the overload whose parameter takes it, else the one without parameters.
			MethodInfo mi = (hasArg ? found.FirstOrDefault(x => x.GetParameters().Length == 1 && (arg == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(arg))) : null)
				?? found.FirstOrDefault(x => x.GetParameters().Length == 0) ?? (hasArg ? found.FirstOrDefault() : null);
			if (mi == null) return null;
			try { result = mi.Invoke(m, mi.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (ArgumentException e) { Report(e); }
			if (result is IEnumerator && (name == "Start" || name == "Awake")) { Start(m, null, (IEnumerator)result); result = null; }
			return result;
		}

		internal static void Report(Exception e) { Host.Print("[exception] " + e); }

		internal static void Start(MonoBehaviour owner, string name, IEnumerator e)
		{
			if (e == null) return;
			var r = new Routine { owner = owner, name = name, e = e };
			routines.Add(r);
			Step(r);
		}

		static void Step(Routine r)
		{
			try
			{
				if (!r.e.MoveNext()) { r.done = true; return; }
			}
			catch (Exception e) { r.done = true; Report(e); return; }
			object y = r.e.Current;
			r.frame = Host.FrameCount;
			r.inEnd = endPhase;
			r.endOfFrame = y is WaitForEndOfFrame;
			r.until = y is WaitForSeconds ? Host.time + ((WaitForSeconds)y).seconds : 0;
		}

		static IEnumerable<MonoBehaviour> Live() { return behaviours.ToList().Where(m => m.on && !m.destroyed); }

		internal static void RunFrame()
		{
			for (int i = 0; i < 100; i++)
			{
				var fresh = Live().Where(m => !m.started).ToList();
				if (fresh.Count == 0) break;
				foreach (MonoBehaviour m in fresh) if (m.on && !m.started) { m.started = true; Invoke(m, "Start", null, false); }
			}
			foreach (MonoBehaviour m in Live()) if (m.started && m.on) Invoke(m, "Update", null, false);
			foreach (Pending p in invokes.ToList())
				if (Host.time >= p.at - Eps) { invokes.Remove(p); if (!p.owner.destroyed) Invoke(p.owner, p.name, null, false); }
			foreach (Routine r in routines.ToList())
				if (!r.done && !r.endOfFrame && r.frame < Host.FrameCount && Host.time >= r.until - Eps && !r.owner.destroyed) Step(r);
			foreach (MonoBehaviour m in Live()) if (m.started && m.on) Invoke(m, "LateUpdate", null, false);
			// OnGUI runs once per frame here, while Unity calls it several times a frame, once for
			// each GUI event such as layout and repaint.
			GUI.inGui = true;
			foreach (MonoBehaviour m in Live()) if (m.started && m.on) Invoke(m, "OnGUI", null, false);
			GUI.inGui = false;
			if (GUI.click != null) { Host.Print("[gui] no button " + GUI.click); GUI.click = null; }
			endPhase = true;
			foreach (Routine r in routines.ToList())
				if (!r.done && r.endOfFrame && !(r.frame == Host.FrameCount && r.inEnd) && !r.owner.destroyed) Step(r);
			endPhase = false;
			routines.RemoveAll(r => r.done || r.owner.destroyed);
			FlushDestroy();
		}

		internal static void FlushDestroy()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (o.destroyed) continue;
				GameObject g = o as GameObject;
				if (g != null)
				{
					var tree = g.Subtree().ToList();
					foreach (GameObject x in tree)
						foreach (MonoBehaviour m in x.components.OfType<MonoBehaviour>().ToList()) Kill(m);
					foreach (GameObject x in tree) { x.destroyed = true; x.components.ForEach(c => c.destroyed = true); GameObject.all.Remove(x); }
					if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				}
				else if (o is MonoBehaviour) { Kill((MonoBehaviour)o); ((Component)o).gameObject.components.Remove((Component)o); }
				else if (o is Component && !(o is Transform)) { o.destroyed = true; ((Component)o).gameObject.components.Remove((Component)o); }
				else if (!(o is Component)) o.destroyed = true;
			}
		}

		static void Kill(MonoBehaviour m)
		{
			if (m.destroyed) return;
			if (m.on) { m.on = false; Invoke(m, "OnDisable", null, false); }
			if (m.awoken) Invoke(m, "OnDestroy", null, false);
			m.destroyed = true;
			behaviours.Remove(m);
		}
	}
}
