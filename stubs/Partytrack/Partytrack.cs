// Plain stand-in for the Partytrack install-tracking SDK: start only logs that tracking began.
using UnityEngine;

public static class Partytrack
{
	public static void start(int appId, string appKey)
	{
		Debug.Log("Partytrack start: app id " + appId);
	}
}
