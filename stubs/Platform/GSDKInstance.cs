// Stand-in for the SDK's GSDK namespace: Savedata.cs imports namespace GSDK, so the game's
// `GSDK.Instance.X(...)` binds to this static class, which forwards to GSDKUnityLib.GSDK.Instance.
using System;
using GSDKUnityLib.Account.Login;
using GSDKUnityLib.Account.RestorePass;
using GSDKUnityLib.MainUpgrade;
using GSDKUnityLib.Pay;

namespace GSDK
{
	/// <summary>
	/// Every member forwards its arguments and result unchanged to GSDKUnityLib.GSDK.Instance, read
	/// afresh on each call, with no checks or state of its own.
	/// </summary>
	public static class Instance
	{
		static global::GSDKUnityLib.GSDK sdk
		{
			get { return global::GSDKUnityLib.GSDK.Instance; }
		}

		public static string GSDKPlatformIDStr
		{
			get { return sdk.GSDKPlatformIDStr; }
		}

		public static void Initialize(object arg)
		{
			sdk.Initialize(arg);
		}

		public static void OnAppExiting()
		{
			sdk.OnAppExiting();
		}

		public static bool IsInternalNetworkPlatform()
		{
			return sdk.IsInternalNetworkPlatform();
		}

		public static bool SupportPlatformAccount()
		{
			return sdk.SupportPlatformAccount();
		}

		public static bool GuiAvailableRestorePass()
		{
			return sdk.GuiAvailableRestorePass();
		}

		public static void StartLoginAsnyc(Action<LoginResultInfo> callback)
		{
			sdk.StartLoginAsnyc(callback);
		}

		public static void StartRestorePassAsync(Action<RestorePassResultInfo> callback)
		{
			sdk.StartRestorePassAsync(callback);
		}

		public static void StartMainUpgradeAsync(string arg, Action<MainUpgradeResultInfo> callback)
		{
			sdk.StartMainUpgradeAsync(arg, callback);
		}

		public static void StartPayAsync(PayInfo info, Action<PayResultInfo> callback)
		{
			sdk.StartPayAsync(info, callback);
		}

		public static string GetExchangeName()
		{
			return sdk.GetExchangeName();
		}

		public static string GetExchangePrice(float fen)
		{
			return sdk.GetExchangePrice(fen);
		}
	}
}
