// Hosts the game as Unity would: registers the scenes, loads the menu and runs frames, taking its
// keyboard, mouse and clock from typed commands (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

Scenes.Register();
Engine.Load("default");
// Counts the Engine.Sounds entries already printed. Load does not clear that list, so each show
// prints only the sounds started since the last show, even across scene changes.
int heard = 0;
string line;
while((line = Console.ReadLine()) != null)
{
	// RemoveEmptyEntries lets runs of spaces separate words, so a blank line gives no words and is
	// skipped.
	string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if(w.Length == 0)
		continue;
	// hold keeps a button down until release, while press holds it for the next frame only. A
	// click counts only in the next frame that wait runs. Each frame adds 0.02 s to Time.time, so
	// wait 50 is one second. A negative count or a number that cannot be read falls through to the
	// error line.
	if(w.Length == 2 && w[0] == "hold")
		Engine.Hold(w[1]);
	else if(w.Length == 2 && w[0] == "release")
		Engine.Release(w[1]);
	else if(w.Length == 2 && w[0] == "press")
		Engine.Press(w[1]);
	else if(w.Length == 3 && w[0] == "click" && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
		&& float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
		Engine.Click(x, y);
	else if(w.Length == 2 && w[0] == "wait" && int.TryParse(w[1], out int frames) && frames >= 0)
		for(int i = 0; i < frames; i++)
			Engine.Frame();
	else if(w.Length == 1 && w[0] == "show")
	{
		Console.WriteLine("level " + Application.loadedLevelName + " at " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + "s");
		// Only what OnGUI drew in the latest frame appears, because Frame clears Drawn just before
		// OnGUI.
		foreach(var d in Engine.Drawn)
			Console.WriteLine((d.button ? "button " : "label ") + d.rect + " \"" + d.text.Replace("\n", "\\n") + "\"");
		foreach(GUIText t in Engine.All<GUIText>())
			Console.WriteLine("text " + t.name + " \"" + t.text.Replace("\n", "\\n") + "\"");
		foreach(OTAnimatingSprite s in Engine.All<OTAnimatingSprite>())
			Console.WriteLine("sprite " + s.name + " at " + s.transform.position + " scale " + s.transform.localScale
				+ " " + (s.animation ? s.animation.name : "-") + (s.isPlaying ? (s.looping ? " looping" : " playing") : " still")
				+ (s.flipHorizontal ? " flipped" : "") + (s.tintColor.r < 1 ? " green" : "") + " alpha " + s.alpha.ToString("0.00", CultureInfo.InvariantCulture));
		if(Camera.main)
			Console.WriteLine("camera at " + Camera.main.transform.position + " size " + Camera.main.orthographicSize.ToString("0.00", CultureInfo.InvariantCulture));
		foreach(var s in Engine.Sounds.Skip(heard))
			Console.WriteLine("sound " + s.source + ": " + s.clip);
		heard = Engine.Sounds.Count;
	}
	else
		Console.WriteLine("error: can't read \"" + line + "\"; use hold B, release B, press B, click X Y, wait N or show");
}
