/*
 * Checks the launch component logs its tracker start, app id 1, on the first frame, not when
 * added.
 */
using UnityEngine;
using UnityStandIn;
using Xunit;

public class LaunchTests : SceneTest
{
	[Fact]
	public void TrackerStartsOnTheFirstFrameNotBefore()
	{
		Assert.DoesNotContain("Partytrack start", Log(() => Make("Boot").AddComponent<launch>()));
		Assert.Contains("Partytrack start: app id 1", Log(Host.RunFrame));
	}
}
