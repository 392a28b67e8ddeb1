// Stand-in for the PlayFab SDK's PlayStream base types (namespace PlayFab.PlayStreamModels) that the shipped
// event models (001_PlayFab/src/PlayFab/PlayStreamModels) build on: the event envelope and the enums they name.
using System;
using PlayFab.ClientModels;

namespace PlayFab.PlayStreamModels
{
	// What every PlayStream event carries besides its own data.
	public class PlayStreamEventBase
	{
		public string EventId;
		public string EventName;
		public string TitleId;
		public SourceType? SourceType;
		public DateTime Timestamp;
	}

	public enum Region { USCentral, USEast, EUWest, Singapore, Japan, Brazil, Australia }
	public enum MetricUnit { Value, Count, Percent, Milliseconds }
	public enum NewsStatus { None, Unpublished, Published, Archived }
	public enum StatisticResetIntervalOption { Never, Hour, Day, Week, Month }
	public enum PushNotificationPlatform { ApplePushNotificationService, GoogleCloudMessaging }
	public enum LoginIdentityProvider { Unknown, PlayFab, Custom, GameCenter, GooglePlay, Steam, XBoxLive, PSN, Kongregate, Facebook, IOSDevice, AndroidDevice, Twitch, WindowsHello }
	public enum TaskInstanceStatus { Succeeded, Starting, InProgress, Failed, Aborted, Pending }
}
