/// <summary>
/// ユーザーの所持アイテム
/// </summary>
public class Data_user_item
{
	public int mst_item_id;
	public long item_num;
}
