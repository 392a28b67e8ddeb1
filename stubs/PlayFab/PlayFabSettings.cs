// Stand-in for the PlayFab SDK's PlayFabSettings (namespace PlayFab): the title id the game sets before logging in.
namespace PlayFab
{
	public static class PlayFabSettings
	{
		public static string TitleId;
	}
}
