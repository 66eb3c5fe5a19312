using UnityEngine;

/// <summary>
/// サウンド管理: the scene's SoundManager plays each sound effect's clip through its AudioSource.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public enum eSeResource
	{
		Decide,
		Select,
		Cancel,
		Back,
	}

	static SoundManager instance;

	[SerializeField] AudioSource seSource;
	// eSeResource の順に並べる
	[SerializeField] AudioClip[] seClips = new AudioClip[0];

	void Awake()
	{
		instance = this;
	}

	// 効果音の再生（シーンに SoundManager がなければ何もしない）
	public static void PlaySE(eSeResource se)
	{
		if (instance == null || instance.seSource == null || (int)se >= instance.seClips.Length)
		{
			return;
		}
		instance.seSource.PlayOneShot(instance.seClips[(int)se]);
	}
}
