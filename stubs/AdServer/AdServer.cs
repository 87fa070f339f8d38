// Stand-in for the ad network's advert service that the Norlatro native ad calls (Norlatro.cs apiUrl, GetAd),
// served on 127.0.0.1 only.
//   GET /advertising/services.getadvert/?UserId=..&ApiKey=..&ExtendedData=<json>
//       records the request and answers with the fields that Norlatro.Campaign.CreateFromJson reads: StatusCode 0,
//       StatusMessage and Response { CampaignId, CampaignData (the campaign page's url), CampaignType, Window { Width,
//       Height } }, a campaign built from the key; with no key, StatusCode 1 "no campaign".
//   GET /campaign/<id>  the page of a campaign that it handed out (404 for any other).
// Each request is logged as one line "[adserver] ..." on Console.Out. Read Requests under lock(Requests) while it runs.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public sealed class AdRequest
{
	public string UserId, ApiKey, ExtendedData;
}

public sealed class AdServer
{
	public readonly List<AdRequest> Requests = new List<AdRequest>();
	public string Address { get; private set; }

	private readonly Dictionary<string, string> m_Campaigns = new Dictionary<string, string>();	// id -> key
	private HttpListener m_Listener;

	public static AdServer Start()
	{
		// HttpListener takes no port 0: ask the system for a free one.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		AdServer s = new AdServer { Address = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port, m_Listener = new HttpListener() };
		probe.Stop();
		s.m_Listener.Prefixes.Add("http://" + s.Address + "/");
		s.m_Listener.Start();
		new Thread(s.AcceptLoop) { IsBackground = true, Name = "AdServer" }.Start();
		Console.Out.WriteLine("[adserver] listening on " + s.Address);
		return s;
	}

	private void AcceptLoop()
	{
		while (true)
		{
			HttpListenerContext c = m_Listener.GetContext();
			string path = c.Request.Url.AbsolutePath, reply, key;
			c.Response.ContentType = "application/json";
			if (path == "/advertising/services.getadvert/")
				reply = GetAdvert(c.Request);
			else if (path.StartsWith("/campaign/") && m_Campaigns.TryGetValue(Uri.UnescapeDataString(path.Substring("/campaign/".Length)), out key))
			{
				c.Response.ContentType = "text/html; charset=utf-8";
				reply = "<html><body>" + WebUtility.HtmlEncode("Campaign for " + key) + "</body></html>";
				Console.Out.WriteLine("[adserver] page " + path);
			}
			else
			{
				c.Response.StatusCode = 404;
				reply = "Not Found";
				Console.Out.WriteLine("[adserver] " + path + " -> 404");
			}
			byte[] body = Encoding.UTF8.GetBytes(reply);
			c.Response.OutputStream.Write(body, 0, body.Length);
			c.Response.Close();
		}
	}

	private string GetAdvert(HttpListenerRequest q)
	{
		AdRequest r = new AdRequest { UserId = q.QueryString["UserId"], ApiKey = q.QueryString["ApiKey"], ExtendedData = q.QueryString["ExtendedData"] };
		lock (Requests)
			Requests.Add(r);
		object answer = new { StatusCode = 1, StatusMessage = "no campaign" };
		if (!string.IsNullOrEmpty(r.ApiKey))
		{
			string id = "C-" + r.ApiKey;
			m_Campaigns[id] = r.ApiKey;
			answer = new
			{
				StatusCode = 0, StatusMessage = "OK",
				Response = new { CampaignId = id, CampaignData = "http://" + q.Url.Authority + "/campaign/" + Uri.EscapeDataString(id), CampaignType = 1, Window = new { Width = 320, Height = 480 } }
			};
		}
		string json = JsonSerializer.Serialize(answer);
		Console.Out.WriteLine("[adserver] getadvert key=" + r.ApiKey + " user=" + r.UserId + " extended=" + r.ExtendedData + " -> " + json);
		return json;
	}
}
