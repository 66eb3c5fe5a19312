/*
 * Copies the account id and login hash that a transfer hands over out of a reply token.
 */
using Newtonsoft.Json.Linq;

/// <summary>
/// 引き継ぎ先のアカウント
/// </summary>
public class Data_user_transfer
{
	public int usr_user_id;
	public string user_login_hash;

	public Data_user_transfer(object obj)
	{
		JToken data = (JToken)obj;
		usr_user_id = (int)data["usr_user_id"];
		user_login_hash = (string)data["user_login_hash"];
	}
}
