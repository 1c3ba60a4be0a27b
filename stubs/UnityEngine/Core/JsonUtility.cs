// Stand-in for UnityEngine.JsonUtility (Unity engine); written from the game's calls.
// Unity's rules (see StandIn.UnityContractResolver), with Newtonsoft.Json doing the text.
using Newtonsoft.Json;
using StandIn;

namespace UnityEngine
{
	public static class JsonUtility
	{
		internal static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new UnityContractResolver(),
			Converters = { new UnityValueConverter() },
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			DateParseHandling = DateParseHandling.None,
		};

		public static string ToJson(object obj) => obj == null ? "" : JsonConvert.SerializeObject(obj, settings);

		public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);

		internal static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, settings);
	}
}
