/*
 * Keeps itself across scene loads and, in Awake, starts the static TcpHelper on port 8080 with the
 * address Network.player reports.
 */
using UnityEngine;
using System.Net;

public class StartServer : MonoBehaviour {
    public static TcpHelper tcpHelper = new TcpHelper();
	void Awake () {
        DontDestroyOnLoad(this.gameObject);
        tcpHelper.Run(8080, getwifiip());
	}

    public static string GetIP()
    {
        string hostName = Dns.GetHostName();               //本机名  
        IPHostEntry localhost = Dns.GetHostEntry(hostName);
        IPAddress[] addressList = localhost.AddressList;
        // Takes the last address in the host's DNS entry.
        return addressList[addressList.Length - 1].ToString();

    }
    public static string getwifiip()
    {
        return Network.player.ipAddress;
    }
}
