// Stand-in for JsonFx 1.x's static JSON API, handing on to Newtonsoft.Json; public fields are
// written and read, as JsonFx did.
namespace JsonFx.Json
{
	using Newtonsoft.Json;

	public static class JsonWriter
	{
		public static string Serialize(object value) { return JsonConvert.SerializeObject(value); }
	}

	public static class JsonReader
	{
		public static T Deserialize<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }
	}
}
