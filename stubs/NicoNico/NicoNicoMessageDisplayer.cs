// Plain stand-in for the NicoNico video/live SDK's message log: the newest messages as GUI labels;
// the device camera, recorder, upload, broadcast and sign-in are not rebuilt.
using System.Collections.Generic;
using UnityEngine;

public class NicoNicoMessageDisplayer
{
	public bool display = true;

	readonly int maxLines, lineHeight;
	readonly List<string> messages = new List<string>();

	public NicoNicoMessageDisplayer(int maxLines, int lineHeight)
	{
		this.maxLines = maxLines;
		this.lineHeight = lineHeight;
	}

	public void Display(string text)
	{
		messages.Add(text);
		while (messages.Count > maxLines) messages.RemoveAt(0);
	}

	// Oldest at the top of the screen, one line under the other.
	public void DisplayAll()
	{
		if (!display) return;
		for (int i = 0; i < messages.Count; i++)
		{
			GUI.Label(new Rect(0, i * lineHeight, Screen.width, lineHeight), messages[i]);
		}
	}
}
