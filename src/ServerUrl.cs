using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Addresses of the game server, the token key and the server clock. The base address and the key
/// come from the settings GAME_SERVER_URL and GAME_SERVER_KEY (environment); every field stays
/// settable.
/// </summary>
public static class ServerUrl
{
	public static string accountID = null;
	public static string key = Setting("GAME_SERVER_KEY", "local-game-key");
	// Server clock in unix seconds, and the server clock minus the local clock. Until a server reply
	// tells otherwise (testHttp reads its Date header) the local clock stands in.
	public static int serverTime = ConvertDateTimeInt(DateTime.Now);
	public static int delideltaTime = 0;

	public static string base_url = Setting("GAME_SERVER_URL", "http://127.0.0.1:5080/");
	public static string get_save_date = "get_save_date?";
	public static string set_save_date = "set_save_date?";
	public static string createrole = "createrole?";
	public static string get_notice_data = "get_notice_data";
	public static string get_rank = base_url + "get_rank?";
	public static string statistic_user_info = base_url + "statistic_user_info?";
	public static string static_cd_key = base_url + "static_cd_key?";

	private static string Setting(string name, string fallback)
	{
		string value = Environment.GetEnvironmentVariable(name);
		if (string.IsNullOrEmpty(value))
			return fallback;
		return value;
	}

	public static int ConvertDateTimeInt(DateTime time)
	{
		return (int)new DateTimeOffset(time.ToUniversalTime()).ToUnixTimeSeconds();
	}

	public static DateTime StampToDateTime(string timeStamp)
	{
		return DateTimeOffset.FromUnixTimeSeconds(long.Parse(timeStamp)).LocalDateTime;
	}

	/// <summary>
	/// MD5 of the UTF-8 bytes of the string, as lowercase hex.
	/// </summary>
	public static string GetMD5Hash(string str)
	{
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(str));
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < hash.Length; i++)
			sb.Append(hash[i].ToString("x2"));
		return sb.ToString();
	}

	public static int GetOnlineTime(int startTime)
	{
		return ConvertDateTimeInt(DateTime.Now) - startTime;
	}
}
