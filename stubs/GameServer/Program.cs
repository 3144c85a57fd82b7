// Stand-in for the game's server: command-line start of GameServerHost (port: first argument or GAME_SERVER_PORT, default 5080; key: GAME_SERVER_KEY).
using System;
using System.Threading;

public static class Program
{
	public static int Main(string[] args)
	{
		string portText = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
		int port = string.IsNullOrEmpty(portText) ? GameServerHost.DefaultPort : int.Parse(portText);
		string key = Environment.GetEnvironmentVariable("GAME_SERVER_KEY");
		if (string.IsNullOrEmpty(key))
			key = GameServerHost.DefaultKey;
		ManualResetEvent stop = new ManualResetEvent(false);
		Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e) {
			e.Cancel = true;
			stop.Set();
		};
		using (GameServerHost.Start(port, key)) {
			Console.WriteLine("Game server stand-in listening on http://127.0.0.1:" + port + "/");
			stop.WaitOne();
		}
		return 0;
	}
}
