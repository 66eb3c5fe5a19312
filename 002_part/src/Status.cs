/*
 * Keeps the player's state in one instance made on first access. Only the user id and login hash
 * persist: they are read from PlayerPrefs when the instance is made and written back by
 * ApplyParameter.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// プレイヤーの状態. It starts from the account that ApplyParameter last kept.
/// </summary>
public class Status
{
	static Status s_Instance;

	public static Status instance
	{
		get
		{
			if (s_Instance == null) s_Instance = new Status();
			return s_Instance;
		}
	}

	public int life;
	public int userId;
	public string loginHash;
	public int userUniqueId;
	public string playerName;
	public List<Data_user_item> itemList = new List<Data_user_item>();

	Status()
	{
		userId = PlayerPrefs.GetInt("userId");
		loginHash = PlayerPrefs.GetString("loginHash");
	}

	// 今のアカウントを保存
	public void ApplyParameter()
	{
		PlayerPrefs.SetInt("userId", userId);
		PlayerPrefs.SetString("loginHash", loginHash);
		// Save writes the values to disk at once instead of waiting for the application to quit.
		PlayerPrefs.Save();
	}
}
