// Plain stand-in for the game's server. It keeps a few users in memory, seeded from users.json, and
// answers the calls the game makes: user/login, user/issuanceCode and user/transfer. Every reply is
// JSON: {"data": …} on success, {"error": message} otherwise.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class Server : IDisposable
	{
		readonly List<JObject> users;
		readonly Dictionary<string, JObject> transferCodes = new Dictionary<string, JObject>();
		readonly HttpListener listener = new HttpListener();

		public Server(string usersFile)
		{
			users = JArray.Parse(File.ReadAllText(usersFile)).Cast<JObject>().ToList();
		}

		public void Start(int port)
		{
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Task.Run(Serve);
		}

		async Task Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = await listener.GetContextAsync(); }
				catch (Exception) { return; }
				string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
				JObject reply;
				lock (users) reply = Answer(context.Request.Url.AbsolutePath.Trim('/'), JObject.Parse(body));
				byte[] bytes = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
				context.Response.ContentType = "application/json";
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		}

		JObject Answer(string api, JObject request)
		{
			JObject user = users.FirstOrDefault(u => (string)u["usr_user_id"] == (string)request["usr_user_id"] && (string)u["login_hash"] == (string)request["ulh"]);
			switch (api)
			{
				case "user/login":
					if (user == null) return Error("ログインできません");
					return Data("user_data", new JObject(user.Properties().Where(p => p.Name != "login_hash")));
				case "user/issuanceCode":
					if (user == null) return Error("ログインできません");
					string code = RandomNumberGenerator.GetString("ABCDEFGHJKLMNPQRSTUVWXYZ23456789", 8);
					transferCodes[code] = user;
					DateTime endDate = DateTime.Now.Date.AddDays(8).AddSeconds(-1);
					return Data("transfer_data", new JObject { { "transfer_code", code }, { "transfer_end_date", endDate } });
				case "user/transfer":
					string given = (string)request["transfer_code"] ?? "";
					JObject owner;
					if (!transferCodes.TryGetValue(given, out owner) || (string)owner["unique_id"] != (string)request["unique_id"])
					{
						return Error("引き継ぎコードかユーザーIDが正しくありません");
					}
					transferCodes.Remove(given);
					return Data("transfer_user_data", new JObject { { "usr_user_id", owner["usr_user_id"] }, { "user_login_hash", owner["login_hash"] } });
				default:
					return Error("unknown api: " + api);
			}
		}

		static JObject Data(string key, JObject value)
		{
			return new JObject { { "data", new JObject { { key, value } } } };
		}

		static JObject Error(string message)
		{
			return new JObject { { "error", message } };
		}

		public void Dispose()
		{
			listener.Close();
		}
	}
}
