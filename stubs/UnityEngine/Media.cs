// Stand-in for the Unity engine: screen, GUI, camera, sound, saved prefs and level loading. What
// is drawn and heard is recorded in Engine for the host to show.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class GUI
	{
		public static void Label(Rect position, string text, GUIStyle style) { Engine.Drawn.Add((position, text, false)); }
		public static bool Button(Rect position, string text) { return Button(position, text, null); }

		// True in the frame in which the host's click lies inside the button.
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Engine.Drawn.Add((position, text, true));
			return Engine.click is Vector3 c && c.x >= position.x && c.x < position.x + position.width
				&& c.y >= position.y && c.y < position.y + position.height;
		}
	}

	public class GUIStyle
	{
	}

	public class GUISkin
	{
		public GUIStyle button = new GUIStyle();
		public GUIStyle label = new GUIStyle();
		public GUIStyle GetStyle(string name) { return name == "Button" ? button : name == "Label" ? label : null; }
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is always 800 by 600 in this stub, unlike Unity, which reports the real
		/// window size.
		/// </summary>
		public static int width { get { return 800; } }
		public static int height { get { return 600; } }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public static Camera main { get { return Engine.All<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }
	}

	public class AudioClip : Object
	{
		public readonly float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		bool m_playing;
		float m_end;

		public bool isPlaying { get { return m_playing && (loop || Time.time < m_end); } }

		public void Play()
		{
			m_playing = clip != null;
			if(m_playing)
			{
				m_end = Time.time + clip.length;
				Engine.Sounds.Add((name, clip.name));
			}
		}

		public void Stop() { m_playing = false; }

		public void PlayOneShot(AudioClip oneShot)
		{
			if(oneShot == null)
				Console.WriteLine("Warning: PlayOneShot was called with a null AudioClip.");
			else
				Engine.Sounds.Add((name, oneShot.name));
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> s_values = new Dictionary<string, string>();
		public static string GetString(string key) { return s_values.TryGetValue(key, out string v) ? v : string.Empty; }
		/// <summary>
		/// Values are kept only in memory and are lost when the process ends, while Unity keeps
		/// them between runs.
		/// </summary>
		public static void SetString(string key, string value) { s_values[key] = value; }
		public static void DeleteAll() { s_values.Clear(); }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = string.Empty;

		// The scene changes at the end of the frame.
		public static void LoadLevel(string name) { Engine.LoadLater(name); }
	}
}
