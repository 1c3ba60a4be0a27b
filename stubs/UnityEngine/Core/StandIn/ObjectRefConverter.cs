// Part of the Unity engine stand-in: a UnityEngine.Object field in JsonUtility text. Written as {"instanceID": id} or null;
// read from that, or from "@path" (Resources.Load(path, fieldType)), so ScriptableObject assets can name their sprites.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
	internal sealed class ObjectRefConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			if (value is Object o && o) new JObject { ["instanceID"] = o.GetInstanceID() }.WriteTo(writer);
			else writer.WriteNull();
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			JToken token = JToken.Load(reader);
			if (token.Type == JTokenType.String && ((string)token).StartsWith("@")) return Resources.Load(((string)token).Substring(1), objectType);
			if (token is JObject j && j["instanceID"] != null)
				lock (Object.byId)
					return Object.byId.TryGetValue((int)j["instanceID"], out WeakReference<Object> w) && w.TryGetTarget(out Object o) && objectType.IsInstanceOfType(o) ? o : null;
			return null;
		}
	}
}
