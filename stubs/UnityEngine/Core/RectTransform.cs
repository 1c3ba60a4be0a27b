// Stand-in for UnityEngine.RectTransform (Unity engine); written from the game's calls.
// The anchored position is the local position's x/y (the anchor reference point is taken at the parent's pivot).
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

		internal override void CopyValues(Transform other)
		{
			base.CopyValues(other);
			if (other is RectTransform r)
			{
				anchorMin = r.anchorMin;
				anchorMax = r.anchorMax;
				pivot = r.pivot;
				sizeDelta = r.sizeDelta;
			}
		}

		public Vector2 anchoredPosition
		{
			get => localPosition;
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}

		public Vector2 offsetMin
		{
			get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
			set
			{
				Vector2 offset = value - offsetMin;
				sizeDelta -= offset;
				anchoredPosition += Vector2.Scale(offset, Vector2.one - pivot);
			}
		}

		public Rect rect
		{
			get
			{
				Vector2 size = sizeDelta + (parentTf is RectTransform p ? Vector2.Scale(anchorMax - anchorMin, p.rect.size) : Vector2.zero);
				return new Rect(-Vector2.Scale(pivot, size), size);
			}
		}
	}
}
