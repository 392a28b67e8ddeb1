// Stand-in for the PlayFab SDK's error types (namespace PlayFab): PlayFabError, which every failed call hands
// to its error callback, and the PlayFabErrorCode values the game and the stand-in server use.
using System.Collections.Generic;
using System.Text;

namespace PlayFab
{
	public enum PlayFabErrorCode
	{
		Success = 0,
		Unknown = 1,
		ConnectionError = 2,
		JsonParseError = 3,
		InvalidParams = 1000,
		AccountNotFound = 1001,
		AccountBanned = 1002,
		AccountAlreadyLinked = 1011,
		LinkedAccountAlreadyClaimed = 1012,
		InvalidGoogleToken = 1013,
		AccountNotLinked = 1014,
		ItemNotFound = 1047,
		NameNotAvailable = 1058,
		InsufficientFunds = 1059,
		WrongVirtualCurrency = 1063,
		WrongPrice = 1064,
		NotAuthenticated = 1074,
		InvalidReceipt = 1080,
		ReceiptAlreadyUsed = 1081,
		PurchaseDoesNotExist = 1096,
		InvalidPurchaseTransactionStatus = 1097,
		CouponCodeNotFound = 1150,
		CouponAlreadyRedeemed = 1151,
		UsersAlreadyFriends = 1183,
		CloudScriptNotFound = 1186
	}

	public class PlayFabError
	{
		public string ApiEndpoint;
		public int HttpCode;
		public string HttpStatus;
		public PlayFabErrorCode Error;
		public string ErrorMessage;
		public Dictionary<string, List<string>> ErrorDetails;
		public object CustomData;

		public override string ToString() { return GenerateErrorReport(); }

		// One readable text: the call, the message and each detail line.
		public string GenerateErrorReport()
		{
			var report = new StringBuilder();
			if (ApiEndpoint != null) report.Append(ApiEndpoint).Append(": ");
			report.Append(ErrorMessage ?? Error.ToString());
			if (ErrorDetails != null)
				foreach (KeyValuePair<string, List<string>> detail in ErrorDetails)
					foreach (string line in detail.Value)
						report.Append('\n').Append(detail.Key).Append(": ").Append(line);
			return report.ToString();
		}
	}
}
