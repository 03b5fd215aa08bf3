/*
 * The start: loads the game's scene through the engine stand-in, then reads commands from
 * standard input, one a line, running 60 frames a second:
 *   wait SECONDS · key K · click X Y · press NAME · show · quit
 * The log, played sounds and opened addresses print as they happen.
 */
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		GameScene.Load();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			if (words[0] == "quit")
				return;
			if (words[0] == "wait" && words.Length == 2)
				GameScene.Run(float.Parse(words[1], CultureInfo.InvariantCulture), true);
			else if (words[0] == "key" && words.Length == 2 && Enum.TryParse(words[1], true, out KeyCode key))
				GameScene.Key(key);
			else if (words[0] == "click" && words.Length == 3)
				GameScene.Click(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
			else if (words[0] == "press" && words.Length == 2)
				GameScene.Press(words[1]);
			else if (words[0] == "show")
				GameScene.Show();
			else
				Console.WriteLine("commands: wait SECONDS, key Q|W|O|P|F, click X Y, press NAME, show, quit");
		}
	}
}
