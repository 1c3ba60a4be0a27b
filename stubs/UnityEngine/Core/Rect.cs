// Stand-in for UnityEngine.Rect (Unity engine); written from the game's calls.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Rect
	{
		float xMinV, yMinV, widthV, heightV;

		public Rect(float x, float y, float width, float height) { xMinV = x; yMinV = y; widthV = width; heightV = height; }

		public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }

		public float x { get => xMinV; set => xMinV = value; }
		public float y { get => yMinV; set => yMinV = value; }
		public float width { get => widthV; set => widthV = value; }
		public float height { get => heightV; set => heightV = value; }
		public float xMin { get => xMinV; set { float max = xMax; xMinV = value; widthV = max - value; } }
		public float yMin { get => yMinV; set { float max = yMax; yMinV = value; heightV = max - value; } }
		public float xMax { get => xMinV + widthV; set => widthV = value - xMinV; }
		public float yMax { get => yMinV + heightV; set => heightV = value - yMinV; }
		public Vector2 size => new Vector2(widthV, heightV);
		public Vector2 center => new Vector2(xMinV + widthV / 2f, yMinV + heightV / 2f);

		public bool Contains(Vector2 p) => p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax;

		public bool Contains(Vector3 p, bool allowInverse)
		{
			if (!allowInverse) return Contains(p);
			bool inX = width < 0f ? p.x <= xMin && p.x > xMax : p.x >= xMin && p.x < xMax;
			bool inY = height < 0f ? p.y <= yMin && p.y > yMax : p.y >= yMin && p.y < yMax;
			return inX && inY;
		}

		public override string ToString() => string.Format(System.Globalization.CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
	}
}
