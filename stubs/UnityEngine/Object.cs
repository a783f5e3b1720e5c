// Stand-in for UnityEngine's Object: names, instance ids, destroy at the end of the frame, the rule
// that a destroyed object equals null, DontDestroyOnLoad and Instantiate (fresh prefab builds).
using System;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }

	public class Object
	{
		static int nextId;
		int id = ++nextId;
		internal bool destroyed;
		string objName;

		public virtual string name { get { return objName; } set { objName = value; } }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return id; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { if (obj) Player.destroyQueue.Add(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (g != null) g.keep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
				.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		}

		public static Object Instantiate(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject g = original as GameObject;
			if (g != null)
			{
				if (g.build == null) throw new NotSupportedException("Only prefabs can be instantiated here: " + g.name);
				GameObject copy = Player.Build(g.build);
				copy.build = g.build;
				copy.name = g.name + "(Clone)";
				return copy;
			}
			Object clone = original.Clone();
			clone.id = ++nextId;
			clone.name = original.name + "(Clone)";
			return clone;
		}

		/// <summary>
		/// The rotation argument is ignored in this stub, unlike Unity, which gives the clone that
		/// rotation as well as the position.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Instantiate(original);
			if (o is GameObject) ((GameObject)o).transform.position = position;
			return o;
		}

		internal virtual Object Clone() { return (Object)MemberwiseClone(); }
	}
}
