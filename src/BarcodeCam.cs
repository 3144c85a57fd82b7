using UnityEngine;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

/// <summary>
/// Shows the QR code of the phone-controller address (this machine's ip and the port StartServer
/// listens on) in the 2P ready panels.
/// </summary>
public class BarcodeCam : MonoBehaviour {
	public int port = 8080;
	public int size = 256;
	public string address;
	public BitMatrix matrix;

	public void OpenClosePic(bool open)
	{
		if (open) {
			address = StartServer.getwifiip() + ":" + port;
			matrix = new QRCodeWriter().encode(address, BarcodeFormat.QR_CODE, size, size);
		}
		gameObject.SetActive(open);
	}
}
