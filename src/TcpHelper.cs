using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// Phone-controller server: every text line a phone sends becomes a SocketMessage in msgPool,
/// which UIControl drains on the main thread.
/// </summary>
public class TcpHelper
{
	/// <summary>
	/// The queue is filled by the socket threads and drained by the main thread, so every access locks.
	/// </summary>
	public class MessagePool
	{
		private Queue<SocketMessage> queue = new Queue<SocketMessage>();

		public int Count {
			get {
				lock (queue) {
					return queue.Count;
				}
			}
		}

		public void Enqueue(SocketMessage message)
		{
			lock (queue) {
				queue.Enqueue(message);
			}
		}

		public SocketMessage Dequeue()
		{
			lock (queue) {
				return queue.Dequeue();
			}
		}
	}

	public MessagePool msgPool = new MessagePool();
	private TcpListener listener;

	/// <summary>
	/// Listens on all interfaces, so the phone reaches it at ip:port and this machine at 127.0.0.1.
	/// A second call keeps the listener that already runs.
	/// </summary>
	public void Run(int port, string ip)
	{
		if (listener != null)
			return;
		TcpListener l = new TcpListener(IPAddress.Any, port);
		try {
			l.Start();
		} catch (SocketException e) {
			Debug.Log("TcpHelper: cannot listen on port " + port + ": " + e.Message);
			return;
		}
		listener = l;
		Thread t = new Thread(AcceptLoop);
		t.IsBackground = true;
		t.Start();
	}

	private void AcceptLoop()
	{
		while (true) {
			TcpClient client;
			try {
				client = listener.AcceptTcpClient();
			} catch (SocketException) {
				continue;
			} catch (System.ObjectDisposedException) {
				return;
			}
			Thread t = new Thread(ReadLines);
			t.IsBackground = true;
			t.Start(client);
		}
	}

	private void ReadLines(object state)
	{
		using (TcpClient client = (TcpClient)state) {
			try {
				StreamReader reader = new StreamReader(client.GetStream(), new UTF8Encoding(false));
				string line;
				while ((line = reader.ReadLine()) != null) {
					SocketMessage message = new SocketMessage();
					message.Message = line;
					msgPool.Enqueue(message);
				}
			} catch (IOException) {
			}
		}
	}
}
