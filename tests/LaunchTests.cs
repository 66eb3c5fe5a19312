using System;
using System.IO;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class LaunchTests : SceneTest
{
	[Fact]
	public void TrackerStartsOnTheFirstFrameNotBefore()
	{
		var log = new StringWriter();
		var console = Console.Out;
		Console.SetOut(log);
		try
		{
			Make("Boot").AddComponent<launch>();
			Assert.DoesNotContain("Partytrack start", log.ToString());
			Host.RunFrame();
			Assert.Contains("Partytrack start: app id 1", log.ToString());
		}
		finally
		{
			Console.SetOut(console);
		}
	}
}
