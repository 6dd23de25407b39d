// Stand-in for the game maker's receipt check server (POST /android/check-item): a small HTTP server
// on 127.0.0.1 that refuses every receipt unless a test accepted its product, a plain stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class ReceiptCheckServer : IDisposable
{
	private readonly HashSet<string> m_accepted = new HashSet<string>();
	private HttpListener m_listener;

	public string Url { get; private set; }

	public void Accept(string productId)
	{
		lock (m_accepted) {
			m_accepted.Add(productId);
		}
	}

	public void Start()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();

		Url = "http://127.0.0.1:" + port;
		m_listener = new HttpListener();
		m_listener.Prefixes.Add(Url + "/");
		m_listener.Start();
		Task.Run(serve);
	}

	public void Stop()
	{
		if (m_listener != null) {
			m_listener.Close();
			m_listener = null;
		}
	}

	public void Dispose()
	{
		Stop();
	}

	private async Task serve()
	{
		HttpListener listener = m_listener;
		while (listener.IsListening) {
			HttpListenerContext context;
			try {
				context = await listener.GetContextAsync();
			}
			catch (Exception) {
				return; // stopped
			}
			answer(context);
		}
	}

	private void answer(HttpListenerContext context)
	{
		HttpListenerResponse response = context.Response;
		if (context.Request.HttpMethod != "POST" || context.Request.Url.AbsolutePath != "/android/check-item") {
			response.StatusCode = 404;
			response.Close();
			return;
		}
		string body;
		using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) {
			body = reader.ReadToEnd();
		}
		string productId = null;
		string exception = null;
		try {
			productId = (string)JObject.Parse(HttpUtility.ParseQueryString(body)["response_data"])["productId"];
		}
		catch (Exception e) {
			exception = "Unreadable receipt: " + e.Message;
		}
		bool accepted;
		lock (m_accepted) {
			accepted = productId != null && m_accepted.Contains(productId);
		}
		if (!accepted && exception == null) {
			exception = "Receipt refused.";
		}
		byte[] reply = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { ProductId = productId, Result = accepted, Exception = exception }));
		response.ContentType = "application/json";
		response.ContentLength64 = reply.Length;
		response.OutputStream.Write(reply, 0, reply.Length);
		response.Close();
	}
}
