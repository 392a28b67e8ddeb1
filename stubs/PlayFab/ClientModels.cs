// Stand-in for the PlayFab SDK's client models (namespace PlayFab.ClientModels): the request and result types of
// the client API calls the game makes, with the SDK's field names and types. Requests and results build on the
// shipped PlayFabRequestCommon / PlayFabResultCommon (001_PlayFab/src/PlayFab/SharedModels).
using System;
using System.Collections.Generic;
using PlayFab.SharedModels;

namespace PlayFab.ClientModels
{
	// === Shared models ===

	public enum UserDataPermission { Private, Public }
	public enum CloudScriptRevisionOption { Live, Latest, Specific }

	public class UserDataRecord
	{
		public string Value;
		public DateTime LastUpdated;
		public UserDataPermission? Permission;
	}

	public class StatisticValue
	{
		public string StatisticName;
		public int Value;
		public uint Version;
	}

	public class StatisticUpdate
	{
		public string StatisticName;
		public int Value;
		public uint? Version;
	}

	/// <summary>
	/// The SDK's entry also has a Profile, filled when the request asks for one. This stub has no
	/// Profile, and its leaderboard requests take no profile constraints.
	/// </summary>
	public class PlayerLeaderboardEntry
	{
		public string PlayFabId;
		public string DisplayName;
		public int StatValue;
		// Zero-based rank.
		public int Position;
	}

	public class FriendInfo
	{
		public string FriendPlayFabId;
		public string Username;
		public string TitleDisplayName;
		public List<string> Tags;
	}

	public class UserTitleInfo
	{
		public string DisplayName;
		public DateTime Created;
		public DateTime? FirstLogin;
		public DateTime? LastLogin;
		public bool? isBanned;
	}

	public class UserCustomIdInfo { public string CustomId; }
	public class UserGoogleInfo { public string GoogleId; public string GoogleEmail; }
	public class UserGameCenterInfo { public string GameCenterId; }
	public class UserFacebookInfo { public string FacebookId; public string FullName; }

	/// <summary>
	/// The SDK's UserAccountInfo also holds other kinds of linked account, such as Steam or device
	/// ids, and private info with the contact email. Only these four links exist in this stub.
	/// </summary>
	public class UserAccountInfo
	{
		public string PlayFabId;
		public DateTime Created;
		public string Username;
		public UserTitleInfo TitleInfo;
		public UserCustomIdInfo CustomIdInfo;
		public UserGoogleInfo GoogleInfo;
		public UserGameCenterInfo GameCenterInfo;
		public UserFacebookInfo FacebookInfo;
	}

	public class CatalogItemBundleInfo
	{
		public List<string> BundledItems;
		public Dictionary<string, uint> BundledVirtualCurrencies;
	}

	public class CatalogItem
	{
		public string ItemId;
		public string ItemClass;
		public string CatalogVersion;
		public string DisplayName;
		public string Description;
		public Dictionary<string, uint> VirtualCurrencyPrices;
		public Dictionary<string, uint> RealCurrencyPrices;
		public List<string> Tags;
		public string CustomData;
		public CatalogItemBundleInfo Bundle;
	}

	public class ItemInstance
	{
		public string ItemId;
		public string ItemInstanceId;
		public string ItemClass;
		public DateTime? PurchaseDate;
		public string CatalogVersion;
		public string DisplayName;
		public string UnitCurrency;
		public uint UnitPrice;
		public string Annotation;
		public string BundleParent;
	}

	public class CartItem
	{
		public string ItemId;
		public string ItemClass;
		public string DisplayName;
		public string Description;
		public Dictionary<string, uint> VirtualCurrencyPrices;
		public Dictionary<string, uint> RealCurrencyPrices;
	}

	public class ScriptExecutionError
	{
		public string Error;
		public string Message;
		public string StackTrace;
	}

	// === Login and linked accounts ===

	public class LoginWithCustomIDRequest : PlayFabRequestCommon
	{
		public string TitleId;
		public string CustomId;
		public bool? CreateAccount;
	}

	public class LoginWithGoogleAccountRequest : PlayFabRequestCommon
	{
		public string TitleId;
		public string AccessToken;
		public bool? CreateAccount;
	}

	/// <summary>
	/// The SDK's LoginResult can also carry an InfoResultPayload, asked for through the login
	/// request's InfoRequestParameters. This stub has neither.
	/// </summary>
	public class LoginResult : PlayFabResultCommon
	{
		public string PlayFabId;
		public string SessionTicket;
		public bool NewlyCreated;
		public DateTime? LastLoginTime;
	}

	public class LinkGoogleAccountRequest : PlayFabRequestCommon
	{
		public string AccessToken;
		public bool? ForceLink;
	}
	public class LinkGoogleAccountResult : PlayFabResultCommon { }

	public class LinkFacebookAccountRequest : PlayFabRequestCommon
	{
		public string AccessToken;
		public bool? ForceLink;
	}
	public class LinkFacebookAccountResult : PlayFabResultCommon { }

	public class UnlinkGoogleAccountRequest : PlayFabRequestCommon { }
	public class UnlinkGoogleAccountResult : PlayFabResultCommon { }

	// === Title and user data ===

	public class GetTitleDataRequest : PlayFabRequestCommon { public List<string> Keys; }
	public class GetTitleDataResult : PlayFabResultCommon { public Dictionary<string, string> Data; }

	// The Get* switches left null count as true, as the legacy call does.
	public class GetUserCombinedInfoRequest : PlayFabRequestCommon
	{
		public string PlayFabId;
		public string TitleDisplayName;
		public bool? GetAccountInfo;
		public bool? GetInventory;
		public bool? GetVirtualCurrency;
		public bool? GetUserData;
		public List<string> UserDataKeys;
	}

	/// <summary>
	/// Unlike the SDK's result, this one has no read-only user data (ReadOnlyData), and the request
	/// cannot ask for it.
	/// </summary>
	public class GetUserCombinedInfoResult : PlayFabResultCommon
	{
		public string PlayFabId;
		public UserAccountInfo AccountInfo;
		public List<ItemInstance> Inventory;
		public Dictionary<string, int> VirtualCurrency;
		public Dictionary<string, UserDataRecord> Data;
		public uint DataVersion;
	}

	public class UpdateUserDataRequest : PlayFabRequestCommon
	{
		public Dictionary<string, string> Data;
		public List<string> KeysToRemove;
		public UserDataPermission? Permission;
	}
	public class UpdateUserDataResult : PlayFabResultCommon { public uint DataVersion; }

	public class UpdateUserTitleDisplayNameRequest : PlayFabRequestCommon { public string DisplayName; }
	public class UpdateUserTitleDisplayNameResult : PlayFabResultCommon { public string DisplayName; }

	// === Statistics and leaderboards ===

	public class GetPlayerStatisticsRequest : PlayFabRequestCommon { public List<string> StatisticNames; }
	public class GetPlayerStatisticsResult : PlayFabResultCommon { public List<StatisticValue> Statistics; }

	public class UpdatePlayerStatisticsRequest : PlayFabRequestCommon { public List<StatisticUpdate> Statistics; }
	public class UpdatePlayerStatisticsResult : PlayFabResultCommon { }

	public class GetLeaderboardRequest : PlayFabRequestCommon
	{
		public string StatisticName;
		public int StartPosition;
		public int? MaxResultsCount;
	}

	public class GetFriendLeaderboardRequest : PlayFabRequestCommon
	{
		public string StatisticName;
		public int StartPosition;
		public int? MaxResultsCount;
	}

	public class GetLeaderboardResult : PlayFabResultCommon { public List<PlayerLeaderboardEntry> Leaderboard; }

	public class GetLeaderboardAroundCurrentUserRequest : PlayFabRequestCommon
	{
		public string StatisticName;
		public int? MaxResultsCount;
	}
	public class GetLeaderboardAroundCurrentUserResult : PlayFabResultCommon { public List<PlayerLeaderboardEntry> Leaderboard; }

	// === Friends ===

	public class GetFriendsListRequest : PlayFabRequestCommon { }
	public class GetFriendsListResult : PlayFabResultCommon { public List<FriendInfo> Friends; }

	public class RemoveFriendRequest : PlayFabRequestCommon { public string FriendPlayFabId; }
	public class RemoveFriendResult : PlayFabResultCommon { }

	// === Cloud script ===

	public class ExecuteCloudScriptRequest : PlayFabRequestCommon
	{
		public string FunctionName;
		public object FunctionParameter;
		public bool? GeneratePlayStreamEvent;
		public CloudScriptRevisionOption? RevisionSelection;
		public int? SpecificRevision;
	}

	/// <summary>
	/// The SDK's result also reports the script's log lines (Logs) and its resource use. This stub
	/// keeps only the name, revision, returned value and error.
	/// </summary>
	public class ExecuteCloudScriptResult : PlayFabResultCommon
	{
		public string FunctionName;
		public int Revision;
		// A PlayFab.Json.JsonObject / JsonArray, a plain value, or null.
		public object FunctionResult;
		// Set when the function failed; the call itself still succeeds.
		public ScriptExecutionError Error;
	}

	// === Catalog, virtual currency, purchases ===

	public class GetCatalogItemsRequest : PlayFabRequestCommon { public string CatalogVersion; }
	public class GetCatalogItemsResult : PlayFabResultCommon { public List<CatalogItem> Catalog; }

	public class PurchaseItemRequest : PlayFabRequestCommon
	{
		public string ItemId;
		public string VirtualCurrency;
		public int Price;
		public string CatalogVersion;
		public string StoreId;
	}
	public class PurchaseItemResult : PlayFabResultCommon { public List<ItemInstance> Items; }

	public class ItemPurchaseRequest
	{
		public string ItemId;
		public uint Quantity;
		public string Annotation;
	}

	public class StartPurchaseRequest : PlayFabRequestCommon
	{
		public string CatalogVersion;
		public string StoreId;
		public List<ItemPurchaseRequest> Items;
	}

	public class StartPurchaseResult : PlayFabResultCommon
	{
		public string OrderId;
		public List<CartItem> Contents;
		public Dictionary<string, int> VirtualCurrencyBalances;
	}

	public class ConfirmPurchaseRequest : PlayFabRequestCommon { public string OrderId; }
	public class ConfirmPurchaseResult : PlayFabResultCommon
	{
		public string OrderId;
		public DateTime PurchaseDate;
		public List<ItemInstance> Items;
	}

	public class ValidateIOSReceiptRequest : PlayFabRequestCommon
	{
		public string ReceiptData;
		public string CurrencyCode;
		public int PurchasePrice;
	}
	public class ValidateIOSReceiptResult : PlayFabResultCommon { }

	public class ValidateGooglePlayPurchaseRequest : PlayFabRequestCommon
	{
		public string ReceiptJson;
		public string Signature;
		public string CurrencyCode;
		public uint? PurchasePrice;
	}
	public class ValidateGooglePlayPurchaseResult : PlayFabResultCommon { }

	public class RedeemCouponRequest : PlayFabRequestCommon
	{
		public string CouponCode;
		public string CatalogVersion;
	}
	public class RedeemCouponResult : PlayFabResultCommon { public List<ItemInstance> GrantedItems; }

	public class AddUserVirtualCurrencyRequest : PlayFabRequestCommon
	{
		public string VirtualCurrency;
		public int Amount;
	}

	public class SubtractUserVirtualCurrencyRequest : PlayFabRequestCommon
	{
		public string VirtualCurrency;
		public int Amount;
	}

	public class ModifyUserVirtualCurrencyResult : PlayFabResultCommon
	{
		public string PlayFabId;
		public string VirtualCurrency;
		public int BalanceChange;
		public int Balance;
	}

	// === Events and push notifications ===

	public class WriteClientPlayerEventRequest : PlayFabRequestCommon
	{
		public string EventName;
		public Dictionary<string, object> Body;
		public DateTime? Timestamp;
	}
	public class WriteEventResponse : PlayFabResultCommon { public string EventId; }

	public class RegisterForIOSPushNotificationRequest : PlayFabRequestCommon
	{
		public string DeviceToken;
		public bool? SendPushNotificationConfirmation;
		public string ConfirmationMessage;
	}
	public class RegisterForIOSPushNotificationResult : PlayFabResultCommon { }

	public class AndroidDevicePushNotificationRegistrationRequest : PlayFabRequestCommon
	{
		public string DeviceToken;
		public bool? SendPushNotificationConfirmation;
		public string ConfirmationMessage;
	}
	public class AndroidDevicePushNotificationRegistrationResult : PlayFabResultCommon { }
}
