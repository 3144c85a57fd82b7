// Stand-in for the SDK's account types (GSDKUnityLib.Account.*): sign-in and restore-pass results.
namespace GSDKUnityLib.Account
{
	public class AccountInfo
	{
		public string UID;
	}
}

namespace GSDKUnityLib.Account.Login
{
	public enum ELoginResultStatus
	{
		Success,
		Failed,
		Error,
		Busy,
		NotAvailable,
		JsonError,
		AccountDisabled,
		Cancel,
		ThirdParty,
		UnKnow,
		Succeed = Success
	}

	public class LoginResultInfo
	{
		public ELoginResultStatus Status;
		public GSDKUnityLib.Account.AccountInfo AccountInfo;
	}
}

namespace GSDKUnityLib.Account.RestorePass
{
	public class RestorePassResultInfo
	{
	}
}
