// Stand-in for the PlayFab SDK's JSON support, backed by Newtonsoft.Json: PlayFab.SimpleJson (PlayFabManager reads
// int arrays with it) and PlayFab.Json's JsonObject / JsonArray, the shapes a cloud-script result arrives in.
// As in the SDK, each prints itself as JSON, so string.Format("{0}", array) gives text SimpleJson can read back.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PlayFab
{
	public static class SimpleJson
	{
		public static T DeserializeObject<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }
		public static string SerializeObject(object value) { return JsonConvert.SerializeObject(value); }
	}
}

namespace PlayFab.Json
{
	public class JsonObject : Dictionary<string, object>
	{
		public override string ToString() { return JsonConvert.SerializeObject(this); }
	}

	public class JsonArray : List<object>
	{
		public override string ToString() { return JsonConvert.SerializeObject(this); }
	}
}
