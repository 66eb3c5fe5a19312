using UnityEngine;

/// <summary>
/// 通信中表示: the indicator shows while the count is above 0, once the first caller's delay has
/// passed.
/// </summary>
public class Connecting : MonoBehaviour
{
	static int count;
	static float showTime;

	[SerializeField] GameObject indicator;

	public static void PlusCount(float delay)
	{
		if (count++ == 0)
		{
			showTime = Time.time + delay;
		}
	}

	public static void MinusCount()
	{
		if (count > 0)
		{
			count--;
		}
	}

	void Update()
	{
		indicator.SetActive(count > 0 && Time.time >= showTime);
	}
}
