// Stand-in for SDK namespaces the game imports but never calls (account register/upgrade, single pay,
// the SDK's QR code helpers). A namespace in another assembly exists only through a type in it.
namespace GSDKUnityLib.Account.Register
{
	class NamespaceMarker
	{
	}
}

namespace GSDKUnityLib.Account.Upgrade
{
	class NamespaceMarker
	{
	}
}

namespace GSDKUnityLib.SinglePay
{
	class NamespaceMarker
	{
	}
}

namespace GSDKUnityLib.Zxing
{
	class NamespaceMarker
	{
	}
}

namespace GSDKUnityLib.Zxing.QRCode.Encoder
{
	class NamespaceMarker
	{
	}
}
