// Stand-in for the PlayFab SDK's client API (PlayFab.PlayFabClientAPI): the calls the game makes, each with the
// SDK's signature. A call goes to the stand-in server (PlayFabServer), which answers from the state it keeps; the
// result or error callback runs on a later frame, from the engine stand-in's frame loop. Every call but the logins
// needs a logged-in player.
using System;
using PlayFab.ClientModels;

namespace PlayFab
{
	public static class PlayFabClientAPI
	{
		/// <summary>
		/// Here and in LoginWithGoogleAccount, neither the request's TitleId nor PlayFabSettings is
		/// read. A login with no title id set therefore still goes ahead, where the SDK throws at
		/// once.
		/// </summary>
		public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("LoginWithCustomID", request, PlayFabServer.LoginWithCustomID, resultCallback, errorCallback, customData, false);
		}

		public static void LoginWithGoogleAccount(LoginWithGoogleAccountRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("LoginWithGoogleAccount", request, PlayFabServer.LoginWithGoogleAccount, resultCallback, errorCallback, customData, false);
		}

		public static void LinkGoogleAccount(LinkGoogleAccountRequest request, Action<LinkGoogleAccountResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("LinkGoogleAccount", request, PlayFabServer.LinkGoogleAccount, resultCallback, errorCallback, customData, true);
		}

		public static void LinkFacebookAccount(LinkFacebookAccountRequest request, Action<LinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("LinkFacebookAccount", request, PlayFabServer.LinkFacebookAccount, resultCallback, errorCallback, customData, true);
		}

		public static void UnlinkGoogleAccount(UnlinkGoogleAccountRequest request, Action<UnlinkGoogleAccountResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("UnlinkGoogleAccount", request, PlayFabServer.UnlinkGoogleAccount, resultCallback, errorCallback, customData, true);
		}

		public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("GetTitleData", request, PlayFabServer.GetTitleData, resultCallback, errorCallback, customData, true);
		}

		public static void GetUserCombinedInfo(GetUserCombinedInfoRequest request, Action<GetUserCombinedInfoResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("GetUserCombinedInfo", request, PlayFabServer.GetUserCombinedInfo, resultCallback, errorCallback, customData, true);
		}

		public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("UpdateUserData", request, PlayFabServer.UpdateUserData, resultCallback, errorCallback, customData, true);
		}

		public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("UpdateUserTitleDisplayName", request, PlayFabServer.UpdateUserTitleDisplayName, resultCallback, errorCallback, customData, true);
		}

		public static void GetPlayerStatistics(GetPlayerStatisticsRequest request, Action<GetPlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("GetPlayerStatistics", request, PlayFabServer.GetPlayerStatistics, resultCallback, errorCallback, customData, true);
		}

		public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("UpdatePlayerStatistics", request, PlayFabServer.UpdatePlayerStatistics, resultCallback, errorCallback, customData, true);
		}

		public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("GetLeaderboard", request, PlayFabServer.GetLeaderboard, resultCallback, errorCallback, customData, true);
		}

		public static void GetLeaderboardAroundCurrentUser(GetLeaderboardAroundCurrentUserRequest request, Action<GetLeaderboardAroundCurrentUserResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("GetLeaderboardAroundCurrentUser", request, PlayFabServer.GetLeaderboardAroundCurrentUser, resultCallback, errorCallback, customData, true);
		}

		public static void GetFriendLeaderboard(GetFriendLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("GetFriendLeaderboard", request, PlayFabServer.GetFriendLeaderboard, resultCallback, errorCallback, customData, true);
		}

		public static void GetFriendsList(GetFriendsListRequest request, Action<GetFriendsListResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("GetFriendsList", request, PlayFabServer.GetFriendsList, resultCallback, errorCallback, customData, true);
		}

		public static void RemoveFriend(RemoveFriendRequest request, Action<RemoveFriendResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("RemoveFriend", request, PlayFabServer.RemoveFriend, resultCallback, errorCallback, customData, true);
		}

		public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("ExecuteCloudScript", request, PlayFabServer.ExecuteCloudScript, resultCallback, errorCallback, customData, true);
		}

		public static void GetCatalogItems(GetCatalogItemsRequest request, Action<GetCatalogItemsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("GetCatalogItems", request, PlayFabServer.GetCatalogItems, resultCallback, errorCallback, customData, true);
		}

		public static void PurchaseItem(PurchaseItemRequest request, Action<PurchaseItemResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("PurchaseItem", request, PlayFabServer.PurchaseItem, resultCallback, errorCallback, customData, true);
		}

		public static void StartPurchase(StartPurchaseRequest request, Action<StartPurchaseResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("StartPurchase", request, PlayFabServer.StartPurchase, resultCallback, errorCallback, customData, true);
		}

		public static void ConfirmPurchase(ConfirmPurchaseRequest request, Action<ConfirmPurchaseResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("ConfirmPurchase", request, PlayFabServer.ConfirmPurchase, resultCallback, errorCallback, customData, true);
		}

		public static void ValidateIOSReceipt(ValidateIOSReceiptRequest request, Action<ValidateIOSReceiptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("ValidateIOSReceipt", request, PlayFabServer.ValidateIOSReceipt, resultCallback, errorCallback, customData, true);
		}

		public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, Action<ValidateGooglePlayPurchaseResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("ValidateGooglePlayPurchase", request, PlayFabServer.ValidateGooglePlayPurchase, resultCallback, errorCallback, customData, true);
		}

		public static void RedeemCoupon(RedeemCouponRequest request, Action<RedeemCouponResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("RedeemCoupon", request, PlayFabServer.RedeemCoupon, resultCallback, errorCallback, customData, true);
		}

		public static void AddUserVirtualCurrency(AddUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("AddUserVirtualCurrency", request, PlayFabServer.AddUserVirtualCurrency, resultCallback, errorCallback, customData, true);
		}

		public static void SubtractUserVirtualCurrency(SubtractUserVirtualCurrencyRequest request, Action<ModifyUserVirtualCurrencyResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("SubtractUserVirtualCurrency", request, PlayFabServer.SubtractUserVirtualCurrency, resultCallback, errorCallback, customData, true);
		}

		public static void WritePlayerEvent(WriteClientPlayerEventRequest request, Action<WriteEventResponse> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("WritePlayerEvent", request, PlayFabServer.WritePlayerEvent, resultCallback, errorCallback, customData, true);
		}

		public static void RegisterForIOSPushNotification(RegisterForIOSPushNotificationRequest request, Action<RegisterForIOSPushNotificationResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("RegisterForIOSPushNotification", request, PlayFabServer.RegisterForIOSPushNotification, resultCallback, errorCallback, customData, true);
		}

		public static void AndroidDevicePushNotificationRegistration(AndroidDevicePushNotificationRegistrationRequest request, Action<AndroidDevicePushNotificationRegistrationResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
		{
			PlayFabServer.Serve("AndroidDevicePushNotificationRegistration", request, PlayFabServer.AndroidDevicePushNotificationRegistration, resultCallback, errorCallback, customData, true);
		}
	}
}
