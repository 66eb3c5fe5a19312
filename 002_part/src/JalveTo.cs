using System.Collections;
using UnityEngine;

/// <summary>
/// 移動アクション
/// </summary>
public static class JalveTo
{
	/// <summary>
	/// Each frame the object covers speed * deltaTime of the distance left, so a larger speed moves
	/// faster; within thresh of target it stops there.
	/// </summary>
	public static IEnumerator MoveActionCoroutine(GameObject target, Vector3 to, float speed, float thresh)
	{
		while (Vector3.Distance(target.transform.localPosition, to) > thresh)
		{
			target.transform.localPosition = Vector3.Lerp(target.transform.localPosition, to, speed * Time.deltaTime);
			yield return null;
		}
		target.transform.localPosition = to;
	}
}
