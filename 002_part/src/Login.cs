/*
 * Sends the saved account to user/login through ServerAccess and waits one frame at a time for
 * either callback. On success it copies the reply's name, unique id, life and items into Status,
 * and then it reports whether the call succeeded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// ログイン: logs in with the account in Status and fills Status from the reply's user_data.
/// </summary>
public class Login : MonoBehaviour
{
	public YieldInstruction Request(Action<bool> onResult)
	{
		return StartCoroutine(RequestCoroutine(onResult));
	}

	IEnumerator RequestCoroutine(Action<bool> onResult)
	{
		Dictionary<string, object> request = new Dictionary<string, object>()
		{
			{ "usr_user_id", Status.instance.userId },
			{ "ulh", Status.instance.loginHash },
		};

		bool isWait = true;
		bool success = false;
		ServerAccess.Request("user/login", request, (object obj) =>
		{
			isWait = false;
			success = true;
			SetupStatus(obj);
		}, (string errorString) =>
		{
			isWait = false;
			Debug.LogWarning("login failed: " + errorString);
		});

		// ServerAccess calls back from its own coroutine, so this loop checks the flag once per
		// frame. As a result, onResult runs only after SetupStatus has already filled Status.
		while (isWait)
		{
			yield return null;
		}

		if (onResult != null)
		{
			onResult(success);
		}
	}

	void SetupStatus(object obj)
	{
		JToken user = (JToken)new Data_base(obj).GetData("user_data");
		Status.instance.playerName = (string)user["name"];
		Status.instance.userUniqueId = (int)user["unique_id"];
		Status.instance.life = (int)user["life"];
		// Each entry of items becomes a Data_user_item, and the new list replaces the old one; an
		// empty array gives an empty list.
		Status.instance.itemList = user["items"].Select(item => new Data_user_item
		{
			mst_item_id = (int)item["mst_item_id"],
			item_num = (long)item["item_num"],
		}).ToList();
	}
}
