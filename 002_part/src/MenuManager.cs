using UnityEngine;

/// <summary>
/// メニュー管理
/// </summary>
public class MenuManager : MonoBehaviour
{
	// メニューのルート
	public static GameObject root { get; private set; }

	void Awake()
	{
		root = gameObject;
	}
}
