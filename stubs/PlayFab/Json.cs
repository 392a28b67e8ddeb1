// Stand-in for the PlayFab SDK's JSON support: PlayFab.SimpleJson (PlayFabManager reads int arrays with it),
// backed by Newtonsoft.Json, and the namespace PlayFab.Json, which the SDK's PlayFabRequestCommon and
// PlayFabManager only import (its one empty type exists for that import).
using Newtonsoft.Json;

namespace PlayFab
{
	public static class SimpleJson
	{
		public static T DeserializeObject<T>(string json) { return JsonConvert.DeserializeObject<T>(json); }
	}
}

namespace PlayFab.Json
{
	static class JsonImport { }
}
