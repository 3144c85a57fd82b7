// Stand-in for the TV platform SDK's entry class (GSDKUnityLib.GSDK): sign-in fails, payments answer
// not paid, no upgrade is offered, the platform id is empty.
using System;
using System.Globalization;
using GSDKUnityLib.Account.Login;
using GSDKUnityLib.Account.RestorePass;
using GSDKUnityLib.MainUpgrade;
using GSDKUnityLib.Pay;

namespace GSDKUnityLib
{
	public class GSDK
	{
		public static GSDK Instance { get; } = new GSDK();

		// Setting: whether this is an "internal network" platform (no game server). Read once from the
		// environment variable GSDK_INTERNAL_NETWORK ("1" or "true"); tests may set it directly.
		public static bool InternalNetworkPlatform { get; set; } = ReadInternalNetworkSetting();

		// Test hook only: when true, StartPayAsync answers paid. Default false; nothing in the game
		// or the start program sets it.
		public static bool TestAnswersPaid { get; set; }

		static bool ReadInternalNetworkSetting()
		{
			string v = Environment.GetEnvironmentVariable("GSDK_INTERNAL_NETWORK");
			return v == "1" || string.Equals(v, "true", StringComparison.OrdinalIgnoreCase);
		}

		public string GSDKPlatformIDStr
		{
			get { return string.Empty; }
		}

		public void Initialize(object arg)
		{
		}

		public void OnAppExiting()
		{
		}

		public bool IsInternalNetworkPlatform()
		{
			return InternalNetworkPlatform;
		}

		public bool SupportPlatformAccount()
		{
			return false;
		}

		public bool GuiAvailableRestorePass()
		{
			return false;
		}

		public void StartLoginAsnyc(Action<LoginResultInfo> callback)
		{
			LoginResultInfo result = new LoginResultInfo();
			result.Status = ELoginResultStatus.Failed;
			if (callback != null)
				callback(result);
		}

		public void StartRestorePassAsync(Action<RestorePassResultInfo> callback)
		{
		}

		public void StartMainUpgradeAsync(string arg, Action<MainUpgradeResultInfo> callback)
		{
			MainUpgradeResultInfo result = new MainUpgradeResultInfo();
			result.Status = EMainUpgradeResultStatus.UseCached;
			if (callback != null)
				callback(result);
		}

		public void StartPayAsync(PayInfo info, Action<PayResultInfo> callback)
		{
			PayResultInfo result = new PayResultInfo();
			if (TestAnswersPaid) {
				result.Status = EPayResultStatus.Success;
				result.InfoStr = string.Empty;
				result.InternalErrorStr = string.Empty;
			} else {
				result.Status = EPayResultStatus.Failed;
				result.InfoStr = "payment not available";
				result.InternalErrorStr = "no payment service in this build";
			}
			if (callback != null)
				callback(result);
		}

		public string GetExchangeName()
		{
			return "Currency";
		}

		// Price in fen shown in the platform's currency: fen / 100.
		public string GetExchangePrice(float fen)
		{
			return (fen / 100f).ToString(CultureInfo.InvariantCulture);
		}
	}
}
