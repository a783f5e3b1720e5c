// Stand-in for UnityEngine's Transform: parent/child tree, paths for Find/FindChild, local and world
// position and scale (rotation is kept but not applied to positions; nothing is drawn).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentValue;
		Vector3 localPositionValue;
		internal int movedFrame = -1;	// the frame its local position last changed (Host.Moving)

		public Vector3 localPosition
		{
			get { return localPositionValue; }
			set { if (!value.Equals(localPositionValue)) movedFrame = Host.FrameCount; localPositionValue = value; }
		}
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		internal Vector3 lossyScale
		{
			get { Vector3 s = parentValue == null ? Vector3.one : parentValue.lossyScale; return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z); }
		}

		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			return position + new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, d = p - position;
			return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
		}

		// Like Unity, a new parent keeps the world position and scale.
		public Transform parent
		{
			get { return parentValue; }
			set
			{
				if (value == parentValue) return;
				// Like Unity, an object is never made a child of itself or of its own children.
				for (Transform t = value; t != null; t = t.parentValue) if (t == this) return;
				Vector3 pos = position, scale = lossyScale;
				if (parentValue != null) parentValue.children.Remove(this);
				parentValue = value;
				if (value != null) value.children.Add(this);
				// A new parent leaves localRotation unchanged here, while Unity also keeps the
				// world rotation by adjusting the local one.
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
				position = pos;
				foreach (GameObject g in gameObject.Subtree().ToList())
					foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList()) Player.Refresh(m);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		/// <summary>
		/// Moves along world axes here, while Unity's Translate(x, y, z) defaults to Space.Self and
		/// moves along the object's own rotated axes.
		/// </summary>
		public void Translate(float x, float y, float z) { position += new Vector3(x, y, z); }
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			localRotation = Quaternion.Mul(localRotation, Quaternion.Mul(Quaternion.AngleAxis(zAngle, new Vector3(0, 0, 1)), Quaternion.Mul(Quaternion.AngleAxis(xAngle, new Vector3(1, 0, 0)), Quaternion.AngleAxis(yAngle, new Vector3(0, 1, 0)))));
		}
	}
}
