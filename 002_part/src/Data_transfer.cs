/*
 * Copies a transfer code and its end date out of a reply token; a missing date makes the DateTime
 * cast throw.
 */
using System;
using Newtonsoft.Json.Linq;

/// <summary>
/// 引き継ぎコード
/// </summary>
public class Data_transfer
{
	public string transfer_code;
	public DateTime transfer_end_date;

	public Data_transfer(object obj)
	{
		JToken data = (JToken)obj;
		transfer_code = (string)data["transfer_code"];
		transfer_end_date = (DateTime)data["transfer_end_date"];
	}
}
