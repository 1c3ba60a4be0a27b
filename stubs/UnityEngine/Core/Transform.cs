// Stand-in for UnityEngine.Transform (Unity engine); written from the game's calls.
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentTf;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal Transform() { }

		internal virtual void CopyValues(Transform other)
		{
			localPosition = other.localPosition;
			localRotation = other.localRotation;
			localScale = other.localScale;
		}

		public Transform parent { get => parentTf; set => SetParent(value, true); }

		public Transform root => parentTf == null ? this : parentTf.root;

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		public Vector3 position
		{
			get => parentTf == null ? localPosition : parentTf.TransformPoint(localPosition);
			set => localPosition = parentTf == null ? value : parentTf.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentTf == null ? localRotation : parentTf.rotation * localRotation;
			set => localRotation = parentTf == null ? value : Quaternion.Inverse(parentTf.rotation) * value;
		}

		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

		/// <summary>
		/// Multiplies scales per axis and ignores rotation, unlike Unity, whose lossyScale takes
		/// rotated parents into account.
		/// </summary>
		public Vector3 lossyScale => parentTf == null ? localScale : Vector3.Scale(parentTf.lossyScale, localScale);

		internal Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentTf) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			SceneManagement.SceneData scene = root.gameObject.sceneData;
			if (parentTf != null) parentTf.children.Remove(this);
			parentTf = p;
			if (p == null) gameObject.sceneData = scene;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
			}
			if (wasActive != gameObject.activeInHierarchy) Host.Refresh(gameObject);
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
				if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
			return t;
		}

		public void SetSiblingIndex(int index)
		{
			// A root transform keeps its place here, whereas Unity also orders root objects within
			// their scene.
			if (parentTf == null) return;
			parentTf.children.Remove(this);
			parentTf.children.Insert(Mathf.Clamp(index, 0, parentTf.children.Count), this);
		}

		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
	}
}
