////////////////////////////////////////////////////////////////////////////////
// シーン番号

public static class SceneNo
{
	/// <summary>
	/// Scene indices start at Boot as 0 and rise by one.
	/// </summary>
	public const int Boot = 0;
	
	public const int StartScreen = 1;
	public const int MiniUnoPaz = 2;
	public const int LoadLevel = 3;
	public const int Home = 4;
	
	/// <summary>
	/// Gacha and Breed take 5 and 6, after Home.
	/// </summary>
	public const int Gacha = 5;
	public const int Breed = 6;
}
