// Stand-in for the SDK's main-upgrade result types (GSDKUnityLib.MainUpgrade).
namespace GSDKUnityLib.MainUpgrade
{
	public enum EMainUpgradeResultStatus
	{
		Start,
		Failed,
		UseCached
	}

	public class MainUpgradeResultInfo
	{
		public EMainUpgradeResultStatus Status;
	}
}
