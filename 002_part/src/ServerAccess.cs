/*
 * Posts a dictionary as UTF-8 JSON to the server's api path. The post goes through a hidden
 * component that is created on first use and kept across scene loads. The reply's data, or its
 * error text, is handed to one of two callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// サーバー通信: posts the request as JSON to serverUrl + api. The reply is {"data": …} or
/// {"error": message}; the callbacks run in the game's frames.
/// </summary>
public class ServerAccess : MonoBehaviour
{
	// サーバーのURL（この端末のサーバー）
	public static string serverUrl = "http://127.0.0.1:8080/";

	static ServerAccess instance;

	public static void Request(string api, Dictionary<string, object> request, Action<object> onSuccess, Action<string> onFailed)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("(ServerAccess)");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<ServerAccess>();
		}
		instance.StartCoroutine(instance.RequestCoroutine(api, request, onSuccess, onFailed));
	}

	IEnumerator RequestCoroutine(string api, Dictionary<string, object> request, Action<object> onSuccess, Action<string> onFailed)
	{
		byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(request));
		Dictionary<string, string> headers = new Dictionary<string, string>() { { "Content-Type", "application/json" } };
		WWW www = new WWW(serverUrl + api, body, headers);
		yield return www;

		// A transport or HTTP error goes to onFailed with Unity's error message, and the body is
		// not read.
		if (!string.IsNullOrEmpty(www.error))
		{
			onFailed(www.error);
			yield break;
		}

		// A body that is not a JSON object makes Parse throw, which ends the coroutine before
		// either callback is called.
		JObject reply = JObject.Parse(www.text);
		if (reply["error"] != null)
		{
			onFailed((string)reply["error"]);
		}
		else
		{
			onSuccess(reply["data"]);
		}
	}
}
