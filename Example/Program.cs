// The start: builds the scene, then reads typed lines (tap NAME, wait SECONDS, key escape) and
// prints a status line and what changed on screen after each. The end of input quits the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		var scene = new Scene();
		Engine.Run(0.5f);
		var screen = Screenful();
		Console.WriteLine(scene.Status());
		Console.WriteLine("on screen: " + string.Join(", ", screen.Select(p => p.Value == "" ? p.Key : p.Key + ": " + p.Value)));
		string line;
		while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
		{
			var words = line.Trim().Split(new[] { ' ' }, 2);
			try
			{
				if (words[0] == "tap" && words.Length == 2)
				{
					if (!scene.Tap(words[1]))
						Console.WriteLine("nothing to tap named " + words[1]);
				}
				else if (words[0] == "wait" && words.Length == 2)
					Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
				else if (line.Trim() == "key escape")
					Engine.PressKey(KeyCode.Escape);
				else
				{
					Console.WriteLine("type: tap NAME, wait SECONDS or key escape");
					continue;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e);
			}
			var now = Screenful();
			Console.WriteLine(scene.Status());
			foreach (var shown in now.Where(p => !screen.ContainsKey(p.Key) || screen[p.Key] != p.Value))
				Console.WriteLine("  + " + shown.Key + (shown.Value == "" ? "" : ": " + shown.Value));
			foreach (var gone in screen.Keys.Where(k => !now.ContainsKey(k)))
				Console.WriteLine("  - " + gone);
			screen = now;
		}
		if (!Engine.HasQuit)
			Application.Quit();
	}

	/// <summary>The visible objects on screen, each with its text.</summary>
	static Dictionary<string, string> Screenful()
	{
		var screen = new Dictionary<string, string>();
		foreach (var g in Engine.Objects.Where(g => g.activeInHierarchy && Scene.OnScreen(g)))
		{
			var text = g.GetComponent<TextMeshPro>();
			if (text != null || g.GetComponent<tk2dBaseSprite>() != null || g.GetComponent<tk2dUIItem>() != null || g.GetComponent<SpriteRenderer>() != null)
				screen[g.name] = text == null ? "" : text.text;
		}
		return screen;
	}
}
