// Stand-in for the game's account server: POST regist, login and store with the form fields id, pw and data,
// answered with JSON {"status":200,"id":...,"pw":...,"data":"..."} or a non-200 status with err. Accounts are kept
// in memory while it runs, on loopback only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public class AccountServer
{
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, (string pw, string data)> accounts = new Dictionary<string, (string pw, string data)>();
	public readonly int port;

	public AccountServer(int port)
	{
		this.port = port;
		listener.Prefixes.Add("http://localhost:" + port + "/");
		listener.Start();
		Task.Run(Serve);
	}
	public void Stop() { listener.Close(); }

	public static void Main(string[] args)
	{
		int port = int.Parse(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("ACCOUNT_SERVER_PORT") ?? "5080");
		new AccountServer(port);
		Console.WriteLine("account server on http://localhost:" + port + "/");
		Task.Delay(-1).Wait();
	}

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext ctx;
			try { ctx = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] kv = pair.Split('=', 2);
				form[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
			}
			byte[] answer = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(Answer(ctx.Request.Url.AbsolutePath.Trim('/'), form)));
			ctx.Response.ContentType = "application/json";
			ctx.Response.OutputStream.Write(answer, 0, answer.Length);
			ctx.Response.Close();
		}
	}

	Dictionary<string, object> Answer(string form, Dictionary<string, string> f)
	{
		f.TryGetValue("id", out string id);
		f.TryGetValue("pw", out string pw);
		f.TryGetValue("data", out string data);
		lock (accounts)
		{
			bool known = id != null && accounts.ContainsKey(id);
			switch (form)
			{
				case "regist":
					if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(pw)) return Refuse(400, "Enter an id and a password.");
					if (known) return Refuse(409, "The id is already taken.");
					accounts[id] = (pw, data ?? "");
					break;
				case "login":
					if (!known || accounts[id].pw != pw) return Refuse(401, "Wrong id or password.");
					break;
				case "store":
					if (!known || accounts[id].pw != pw) return Refuse(401, "Wrong id or password.");
					accounts[id] = (pw, data ?? "");
					break;
				default:
					return Refuse(404, "Unknown request.");
			}
			return new Dictionary<string, object> { ["status"] = 200, ["id"] = id, ["pw"] = pw, ["data"] = accounts[id].data };
		}
	}
	static Dictionary<string, object> Refuse(int status, string err)
	{
		return new Dictionary<string, object> { ["status"] = status, ["err"] = err };
	}
}
