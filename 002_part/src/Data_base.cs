/*
 * Wraps the data token of a server reply; GetData reads one field of it by key.
 */
using Newtonsoft.Json.Linq;

/// <summary>
/// サーバーの返信データ
/// </summary>
public class Data_base
{
	readonly JToken data;

	public Data_base(object obj)
	{
		data = (JToken)obj;
	}

	public object GetData(string key)
	{
		return data[key];
	}
}
