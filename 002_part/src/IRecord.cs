namespace OTL
{
	/// <summary>
	/// マスターデータの1レコード
	/// </summary>
	public interface IRecord<TKey>
	{
		TKey PrimaryKey { get; }
	}
}
