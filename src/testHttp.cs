using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// Asynchronous HTTP GET for the game server. The requests run in turn on a worker thread; the reply text
/// is handed to the callback on the main thread, from the Update of a hidden object that survives
/// scene loads. A request that fails gets no callback, only a log line.
/// </summary>
public class testHttp
{
	private static testHttp instance;
	private HttpPump pump;
	private Queue<Reply> pending = new Queue<Reply>();
	private Queue<Reply> finished = new Queue<Reply>();
	private Thread worker;

	private class Reply
	{
		public HttpPump owner;
		public HttpGetStringQueueInfo info;
		public string date;
		public string error;
	}

	public static testHttp GetInstance()
	{
		if (instance == null)
			instance = new testHttp();
		return instance;
	}

	public void Init()
	{
		StartPump();
	}

	public void Get(string url, Action<string> onText)
	{
		HttpPump owner = StartPump();
		// System.Uri escapes the raw { } " : and spaces the callers put in the query.
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(url));
		Reply reply = new Reply();
		reply.owner = owner;
		reply.info = new HttpGetStringQueueInfo(request, onText);
		lock (pending) {
			pending.Enqueue(reply);
			if (worker == null) {
				worker = new Thread(Work);
				worker.IsBackground = true;
				worker.Start();
			}
		}
	}

	// One request at a time, in the order asked (a later change of a row must reach the server after
	// an earlier one), on a thread of its own that ends when the queue is empty.
	private void Work()
	{
		while (true) {
			Reply reply;
			lock (pending) {
				if (pending.Count == 0) {
					worker = null;
					return;
				}
				reply = pending.Dequeue();
			}
			try {
				using (HttpWebResponse response = (HttpWebResponse)reply.info.request.GetResponse())
				using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8)) {
					reply.info.html = reader.ReadToEnd();
					reply.date = response.Headers["Date"];
				}
			} catch (Exception e) {
				reply.error = reply.info.request.RequestUri + " failed: " + e.Message;
			}
			lock (finished) {
				finished.Enqueue(reply);
			}
		}
	}

	// The server's clock, from the Date header of its reply. The header counts whole seconds, so a
	// difference of one second is no difference.
	private static void TakeServerTime(string date)
	{
		DateTimeOffset server;
		if (date != null && DateTimeOffset.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.None, out server)) {
			int local = ServerUrl.ConvertDateTimeInt(DateTime.Now);
			int delta = (int)server.ToUnixTimeSeconds() - local;
			if (Math.Abs(delta) <= 1)
				delta = 0;
			ServerUrl.delideltaTime = delta;
			ServerUrl.serverTime = local + delta;
		}
	}

	// The pump goes when the engine destroys every object; a new one is made on the next use.
	private HttpPump StartPump()
	{
		if (!pump) {
			GameObject go = new GameObject("testHttp");
			UnityEngine.Object.DontDestroyOnLoad(go);
			pump = go.AddComponent<HttpPump>();
		}
		return pump;
	}

	// Runs on the main thread. Replies of requests made under an earlier, destroyed pump are dropped.
	private void Deliver(HttpPump current)
	{
		while (true) {
			Reply reply;
			lock (finished) {
				if (finished.Count == 0)
					return;
				reply = finished.Dequeue();
			}
			if (!object.ReferenceEquals(reply.owner, current))
				continue;
			if (reply.error != null) {
				Debug.Log("testHttp: " + reply.error);
				continue;
			}
			TakeServerTime(reply.date);
			try {
				reply.info.action(reply.info.html);
			} catch (Exception e) {
				Debug.LogError(e.ToString());
			}
		}
	}

	private class HttpPump : MonoBehaviour
	{
		void Update()
		{
			GetInstance().Deliver(this);
		}
	}
}
