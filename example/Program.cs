// The engine's part, and no more: a 1080x1920 screen, a scene holding launch and the video debug
// menu, frames run, each IMGUI button named on the command line pressed in turn, and the controls
// drawn after each press printed along with the console log.
using System;
using UnityEngine;
using UnityStandIn;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.SetScreen(1080, 1920);
		var scene = new GameObject("Scene");
		scene.AddComponent<launch>();
		scene.AddComponent<NicoNicoTestMenu>();
		Host.RunFrames(2);
		Print();
		foreach (var text in args)
		{
			Console.WriteLine("> " + text);
			if (!Host.Press(text)) Console.WriteLine("no button \"" + text + "\"");
			Host.RunFrames(60);
			Print();
		}
	}

	static void Print()
	{
		foreach (var control in Host.Controls) Console.WriteLine("  " + control);
	}
}
