// The phone controller: StartServer's TCP server on port 8080 (started by the StartMenu scene), UIControl's
// draining of its messages in the 2P modes, and the pairing QR code of the 2P ready panels.
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

public class PhoneControllerTests : MainMenuTest
{
	// The program starts on the StartMenu scene (which holds StartServer), then the player goes to the main menu.
	MainMenu StartToMainMenu()
	{
		Boot();
		Load("StartMenu");
		Assert.NotNull(Find<StartServer>());
		return Menu();
	}

	// The ready panel's start button: into the level scene through Loading.
	static void Enter(MainMenu menu, string scene)
	{
		menu.EnterGameNoHeart();
		Assert.True(RunUntil(() => Application.loadedLevelName == scene && Find<UIControl>() != null, 300));
	}

	static void Send(TcpClient phone, string lines)
	{
		byte[] b = Encoding.UTF8.GetBytes(lines);
		phone.GetStream().Write(b, 0, b.Length);
	}

	[Fact]
	public void J55_PhoneUpPressAndReleaseMoveP2InTheLocalDuel()
	{
		MainMenu menu = StartToMainMenu();
		menu.OpenLocalPVPReadyPanel();
		Enter(menu, "LoaclFight");
		using (TcpClient phone = new TcpClient("127.0.0.1", 8080))
		{
			Send(phone, "upPressed\n");
			Assert.True(RunUntil(() => GameManager.up, 300));
			Send(phone, "upReleased\n");
			Assert.True(RunUntil(() => !GameManager.up, 300));
		}
	}

	[Fact]
	public void J55_PhoneDownOkAndRightFollowTheControllerWordsInEndless2P()
	{
		MainMenu menu = StartToMainMenu();
		menu.OpenInfinite2PReadyPanel(1);
		Enter(menu, "2PInfinite");
		using (TcpClient phone = new TcpClient("127.0.0.1", 8080))
		{
			Send(phone, "downPressed\nokPressed\nrightPressed\nup\n");
			Assert.True(RunUntil(() => GameManager.down && GameManager.ok && GameManager.right, 300));
			Send(phone, "downReleased\nokReleased\nrightReleased\n");
			Assert.True(RunUntil(() => !GameManager.down && !GameManager.ok, 300));
			// A role switch is one-shot: its release does not clear it (the hero switch consumes it).
			Assert.True(GameManager.right);
			Assert.False(GameManager.up);
		}
	}

	[Fact]
	public void J55_2PReadyPanelShowsTheQRCodeOfTheControllerAddress()
	{
		MainMenu menu = StartToMainMenu();
		menu.OpenInfinite2PReadyPanel(1);
		BarcodeCam cam = menu.barcodecam;
		Assert.True(cam.gameObject.activeSelf);
		byte[] gray = new byte[cam.matrix.Width * cam.matrix.Height];
		for (int y = 0; y < cam.matrix.Height; y++)
			for (int x = 0; x < cam.matrix.Width; x++)
				gray[y * cam.matrix.Width + x] = cam.matrix[x, y] ? (byte)0 : (byte)255;
		LuminanceSource picture = new RGBLuminanceSource(gray, cam.matrix.Width, cam.matrix.Height, RGBLuminanceSource.BitmapFormat.Gray8);
		Result read = new QRCodeReader().decode(new BinaryBitmap(new HybridBinarizer(picture)));
		Assert.Equal(StartServer.getwifiip() + ":8080", read.Text);
		// A phone that scans it reaches the controller server at that address.
		string[] address = read.Text.Split(':');
		using (TcpClient phone = new TcpClient(address[0], int.Parse(address[1])))
			Assert.True(phone.Connected);
	}
}
