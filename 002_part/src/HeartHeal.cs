/*
 * Drives one heart of the life display. The sprite is visible only while its index num is at most
 * Status.instance.life, and plus or minus particle effects play on request.
 */
using UnityEngine;

/// <summary>
/// ハート回復 データ管理クラス
/// </summary>
public class HeartHeal : MonoBehaviour
{
	// フラグ
	private bool onceOff = false;

	// エフェクトの要素
	public ParticleSystem particlePlus;
	public ParticleSystem particleMinus;

	// 体力表示の番号
	public int num;

	// スプライト
	private UISprite sprite;


	// スプライトの有効/無効
	public bool spriteEnable{
		// Visibility is stored as alpha 1 or 0, so any alpha in between reads as disabled.
		get { return sprite.alpha == 1; }
		set { sprite.alpha = value ? 1 : 0; }
	}


	// エフェクトの再生
	public void PlayPlusEffect(){
		particlePlus.Play();
	}

	public void PlayMinusEffect(){
		particleMinus.Play();
	}


	// エフェクトの再生中かどうか
	public bool IsPlayPlusEffect()
	{
		return particlePlus.isPlaying;
	}

	public bool IsPlayMinusEffect()
	{
		return particleMinus.isPlaying;
	}


	// 非表示にしたとき
	void OnDisable() {
		onceOff = true;
	}
	
	// 再度表示したとき
	void OnEnable() {
		// The sprite is fetched on every enable, so spriteEnable cannot be used before the first
		// OnEnable. For example, with num 3 and life 2 the heart is hidden.
		sprite = GetComponent<UISprite>();
		spriteEnable = num <= Status.instance.life;
		if(onceOff) {
			onceOff = false;
		}
	}

}
