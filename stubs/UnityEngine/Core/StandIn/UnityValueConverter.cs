// Part of the Unity engine stand-in: Vector2/3, Quaternion, Color and Rect in JSON. Written as Unity does ({"x":..,"y":..},
// {"r":..}, Rect as x/y/width/height); read from that, from an array ([x,y,z], [r,g,b,a]) or, for a colour, "#RRGGBB".
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace StandIn
{
	internal sealed class UnityValueConverter : JsonConverter
	{
		static readonly Type[] types = { typeof(Vector2), typeof(Vector3), typeof(Quaternion), typeof(Color), typeof(Rect) };

		static string[] Names(Type t) => t == typeof(Vector2) ? new[] { "x", "y" } : t == typeof(Vector3) ? new[] { "x", "y", "z" }
			: t == typeof(Quaternion) ? new[] { "x", "y", "z", "w" } : t == typeof(Color) ? new[] { "r", "g", "b", "a" } : new[] { "x", "y", "width", "height" };

		public override bool CanConvert(Type objectType) => types.Contains(Nullable.GetUnderlyingType(objectType) ?? objectType);

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			float[] v = Values(value);
			writer.WriteStartObject();
			string[] names = Names(value.GetType());
			for (int i = 0; i < names.Length; i++)
			{
				writer.WritePropertyName(names[i]);
				writer.WriteValue(v[i]);
			}
			writer.WriteEndObject();
		}

		static float[] Values(object value) => value switch
		{
			Vector2 v => new[] { v.x, v.y },
			Vector3 v => new[] { v.x, v.y, v.z },
			Quaternion q => new[] { q.x, q.y, q.z, q.w },
			Color c => new[] { c.r, c.g, c.b, c.a },
			Rect r => new[] { r.x, r.y, r.width, r.height },
			_ => null
		};

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			JToken token = JToken.Load(reader);
			Type t = Nullable.GetUnderlyingType(objectType) ?? objectType;
			if (token.Type == JTokenType.Null) return t == objectType ? Activator.CreateInstance(t) : null;
			if (token.Type == JTokenType.String && t == typeof(Color))
				return ColorUtility.TryParseHtmlString((string)token, out Color c) ? c : throw new JsonSerializationException("Bad colour " + token);
			string[] names = Names(t);
			float[] v = existingValue != null ? Values(existingValue) : new float[names.Length];
			if (t == typeof(Color) && existingValue == null) v[3] = 1f;
			if (t == typeof(Quaternion) && existingValue == null) v[3] = 1f;
			for (int i = 0; i < names.Length; i++)
			{
				JToken part = token is JArray a ? (i < a.Count ? a[i] : null) : token[names[i]];
				if (part != null && part.Type != JTokenType.Null) v[i] = (float)part;
			}
			return t == typeof(Vector2) ? new Vector2(v[0], v[1]) : t == typeof(Vector3) ? new Vector3(v[0], v[1], v[2])
				: t == typeof(Quaternion) ? new Quaternion(v[0], v[1], v[2], v[3]) : t == typeof(Color) ? new Color(v[0], v[1], v[2], v[3])
				: (object)new Rect(v[0], v[1], v[2], v[3]);
		}
	}
}
