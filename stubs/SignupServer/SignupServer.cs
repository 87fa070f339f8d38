// Stand-in for the publisher's e-mail sign-up service and its mailing list: the two URLs the e-mail module calls
// (Dalberix/webservice_put.cs SOWS_RegisterEmail, Dalberix/enteremailmodule.cs SendText), served on 127.0.0.1 only.
//   GET  /in-game/register-email.php?email=..&first-name=..&last-name=..&lang=..&app=..&app-version=..&device-model=..&system-version=..&gender=&birthdate=
//        records the sign-up and answers "OK"; "ERROR" when it can't be recorded (no address, or an address without '@').
//   POST /subscribe/post  form u, id, EMAIL (url-encoded): records EMAIL in Subscriptions, answers "OK" ("ERROR" without EMAIL).
// Each request is logged as one line "[signup] ..." on Console.Out. Read the lists under lock(list) while it runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class SignUp
{
	public string Email, FirstName, LastName, Lang, App, AppVersion, Device, SystemVersion, Gender, Birthdate;
}

public sealed class SignupServer
{
	public readonly List<SignUp> SignUps = new List<SignUp>();
	public readonly List<string> Subscriptions = new List<string>();
	public int Port { get; private set; }
	public string Address { get { return "127.0.0.1:" + Port; } }

	private TcpListener m_Listener;

	public static SignupServer Start()
	{
		SignupServer s = new SignupServer();
		s.m_Listener = new TcpListener(IPAddress.Loopback, 0);
		s.m_Listener.Start();
		s.Port = ((IPEndPoint)s.m_Listener.LocalEndpoint).Port;
		new Thread(s.AcceptLoop) { IsBackground = true, Name = "SignupServer" }.Start();
		Console.Out.WriteLine("[signup] listening on " + s.Address);
		return s;
	}

	private void AcceptLoop()
	{
		while (true)
		{
			TcpClient client;
			try { client = m_Listener.AcceptTcpClient(); }
			catch (Exception) { continue; }
			ThreadPool.QueueUserWorkItem(_ => Serve(client));
		}
	}

	private void Serve(TcpClient client)
	{
		using (client)
		{
			try
			{
				client.ReceiveTimeout = client.SendTimeout = 5000;
				NetworkStream stream = client.GetStream();
				string[] requestLine = ReadLine(stream).Split(' ');
				if (requestLine.Length < 2)
					return;
				Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				for (string line = ReadLine(stream); line != ""; line = ReadLine(stream))
				{
					int colon = line.IndexOf(':');
					if (colon > 0)
						headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
				}
				string method = requestLine[0], target = requestLine[1];
				int q = target.IndexOf('?');
				string path = q < 0 ? target : target.Substring(0, q);
				int status = 200;
				string reply;
				if (path == "/in-game/register-email.php" && method == "GET")
					reply = Register(ParseForm(q < 0 ? "" : target.Substring(q + 1)));
				else if (path == "/subscribe/post" && method == "POST")
					reply = Subscribe(ReadForm(stream, headers));
				else
				{
					status = 404;
					reply = "Not Found";
					Console.Out.WriteLine("[signup] " + method + " " + path + " -> " + status);
				}
				byte[] body = Encoding.UTF8.GetBytes(reply);
				string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " " + reply) + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
				stream.Write(Encoding.ASCII.GetBytes(head));
				stream.Write(body);
			}
			catch (Exception e)
			{
				Console.Out.WriteLine("[signup] bad request: " + e.Message);
			}
		}
	}

	private string Register(Dictionary<string, string> f)
	{
		SignUp s = new SignUp
		{
			Email = Get(f, "email"), FirstName = Get(f, "first-name"), LastName = Get(f, "last-name"), Lang = Get(f, "lang"),
			App = Get(f, "app"), AppVersion = Get(f, "app-version"), Device = Get(f, "device-model"),
			SystemVersion = Get(f, "system-version"), Gender = Get(f, "gender"), Birthdate = Get(f, "birthdate")
		};
		string reply = "OK";
		if (string.IsNullOrEmpty(s.Email) || s.Email.IndexOf('@') < 0)
			reply = "ERROR";
		else
			lock (SignUps)
				SignUps.Add(s);
		Console.Out.WriteLine("[signup] register-email email=" + s.Email + " lang=" + s.Lang + " app=" + s.App + " app-version=" + s.AppVersion + " device=" + s.Device + " -> " + reply);
		return reply;
	}

	private string Subscribe(Dictionary<string, string> f)
	{
		string email = Get(f, "EMAIL");
		string reply = "OK";
		if (string.IsNullOrEmpty(email))
			reply = "ERROR";
		else
			lock (Subscriptions)
				Subscriptions.Add(email);
		Console.Out.WriteLine("[signup] subscribe u=" + Get(f, "u") + " id=" + Get(f, "id") + " EMAIL=" + email + " -> " + reply);
		return reply;
	}

	private static string Get(Dictionary<string, string> f, string key)
	{
		string v;
		return f.TryGetValue(key, out v) ? v : null;
	}

	// "a=1&b=x%40y+z" (the escaping of WWW.EscapeURL: '+' is a space)
	private static Dictionary<string, string> ParseForm(string s)
	{
		Dictionary<string, string> f = new Dictionary<string, string>();
		foreach (string pair in s.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			string k = eq < 0 ? pair : pair.Substring(0, eq);
			string v = eq < 0 ? "" : pair.Substring(eq + 1);
			f[Uri.UnescapeDataString(k.Replace('+', ' '))] = Uri.UnescapeDataString(v.Replace('+', ' '));
		}
		return f;
	}

	// the url-encoded body that WWWForm sends
	private static Dictionary<string, string> ReadForm(NetworkStream stream, Dictionary<string, string> headers)
	{
		string length;
		byte[] body = new byte[headers.TryGetValue("Content-Length", out length) ? int.Parse(length) : 0];
		stream.ReadExactly(body, 0, body.Length);
		return ParseForm(Encoding.UTF8.GetString(body));
	}

	private static string ReadLine(Stream stream)
	{
		StringBuilder sb = new StringBuilder();
		for (int c = stream.ReadByte(); c != '\n'; c = stream.ReadByte())
		{
			if (c < 0)
				throw new IOException("connection closed");
			if (c != '\r')
				sb.Append((char)c);
		}
		return sb.ToString();
	}
}
