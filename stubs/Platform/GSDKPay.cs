// Stand-in for the SDK's payment types (GSDKUnityLib.Pay), plus the global `Pay` type through which
// BuyHeartUI.cs (importing only GSDKUnityLib) names them: Pay.PayInfo, Pay.EPayResultStatus.EPaySuccess/EPayCancel.
namespace GSDKUnityLib.Pay
{
	// Three spellings of the same statuses are used by the game; the aliases share one value.
	public enum EPayResultStatus
	{
		Success,
		Cancel,
		Failed,
		PAY_SUCCEED = Success,
		PAY_CANCEL = Cancel
	}

	public class PayInfo
	{
		public string PropID;
		public string PropName;
		public string PropDesc;
		public string UserID;
		public string ServerID;
		public string UserAccount;
		public long PriceInCurrency;
	}

	public class PayResultInfo
	{
		public EPayResultStatus Status;
		public string InfoStr;
		public string InternalErrorStr;
	}
}

public static class Pay
{
	public class PayInfo : GSDKUnityLib.Pay.PayInfo
	{
	}

	public static class EPayResultStatus
	{
		public const GSDKUnityLib.Pay.EPayResultStatus EPaySuccess = GSDKUnityLib.Pay.EPayResultStatus.Success;
		public const GSDKUnityLib.Pay.EPayResultStatus EPayCancel = GSDKUnityLib.Pay.EPayResultStatus.Cancel;
	}
}
