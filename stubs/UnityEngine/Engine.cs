// Stand-in for the Unity engine: the host's side of running the game, which Unity itself does.
// The host registers scenes, loads one, sets buttons and clicks, runs frames and reads what was
// drawn and heard.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		public const float Step = 0.02f;

		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> s_scene = new List<GameObject>();
		static readonly List<Object> s_destroy = new List<Object>();
		static readonly HashSet<MonoBehaviour> s_started = new HashSet<MonoBehaviour>();
		static List<Component> s_building;
		static string s_load;
		internal static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
		static readonly HashSet<string> s_pressed = new HashSet<string>();
		internal static Vector3? click;

		/// <summary>What GUI drew in the last frame, and every sound started (object, clip).</summary>
		public static readonly List<(Rect rect, string text, bool button)> Drawn = new List<(Rect, string, bool)>();
		public static readonly List<(string source, string clip)> Sounds = new List<(string, string)>();

		public static void Register(string name, Action build) { s_scenes[name] = build; }
		public static GameObject Prefab(string name) { return new GameObject(name, true); }
		public static List<T> All<T>() { return s_scene.Where(g => !g.destroyed).SelectMany(g => g.components).OfType<T>().ToList(); }

		public static void Hold(string button) { if(held.Add(button)) down.Add(button); }
		public static void Release(string button) { held.Remove(button); }
		public static void Press(string button) { Hold(button); s_pressed.Add(button); }
		public static void Click(float x, float y) { click = new Vector3(x, y, 0); }

		/// <summary>Destroys the running scene and builds the one registered under name.</summary>
		public static void Load(string name)
		{
			Action build = s_scenes[name];
			s_scene.ForEach(Kill);
			s_scene.Clear();
			s_destroy.Clear();
			s_started.Clear();
			s_touching.Clear();
			Drawn.Clear();
			Application.loadedLevelName = name;
			s_building = new List<Component>();
			build();
			List<Component> built = s_building;
			s_building = null;
			built.ForEach(Awake);
		}

		public static void Frame()
		{
			// FixedUpdate runs exactly once per frame here, with Step as the time step; Unity may
			// run it zero or several times per frame.
			Each("FixedUpdate");
			Each("Update");
			// Trigger enter and exit messages come after Update here, while Unity sends them
			// during its physics step, before Update.
			Triggers();
			Drawn.Clear();
			// OnGUI is called once per frame here; Unity calls it once per GUI event, often
			// several times a frame.
			Each("OnGUI");
			s_destroy.ForEach(Kill);
			s_destroy.Clear();
			s_scene.RemoveAll(g => g.destroyed);
			held.ExceptWith(s_pressed);
			s_pressed.Clear();
			down.Clear();
			click = null;
			if(s_load != null)
			{
				string name = s_load;
				s_load = null;
				Load(name);
			}
			Time.time += Step;
		}

		internal static void LoadLater(string name)
		{
			if(s_scenes.ContainsKey(name))
				s_load = name;
			else
				Console.WriteLine("Error: Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}

		internal static void Add(GameObject g) { s_scene.Add(g); }
		internal static void Destroy(Object o) { s_destroy.Add(o); }

		internal static void Awake(Component c)
		{
			if(s_building != null)
				s_building.Add(c);
			else if(c is MonoBehaviour m)
				Send(m, "Awake", null);
		}

		static void Kill(Object o)
		{
			o.destroyed = true;
			if(o is GameObject g)
				g.components.ForEach(c => c.destroyed = true);
			else if(o is Component c)
				c.gameObject.components.Remove(c);
		}

		static void Each(string message)
		{
			foreach(MonoBehaviour m in All<MonoBehaviour>())
			{
				if(m.enabled && !m.destroyed && s_started.Add(m))
					Send(m, "Start", null);
				if(m.enabled && !m.destroyed)
					Send(m, message, null);
			}
		}

		/// <summary>Sends a message to every live, enabled script on g.</summary>
		internal static void Send(GameObject g, string message, object arg)
		{
			foreach(MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
				if(m.enabled && !g.destroyed)
					Send(m, message, arg);
		}

		static void Send(MonoBehaviour m, string message, object arg)
		{
			MethodInfo method = m.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(method != null)
				method.Invoke(m, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { arg }, null);
		}

		/// <summary>Copies a game object with its components; references to the original's own parts point at the copy's.</summary>
		internal static GameObject Instantiate(GameObject original, Vector3 position)
		{
			GameObject copy = new GameObject(original.name + "(Clone)", true) { tag = original.tag };
			Dictionary<Object, Object> map = new Dictionary<Object, Object> { [original] = copy, [original.transform] = copy.transform };
			foreach(Component c in original.components.Skip(1))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.components.Add(n);
				map[c] = n;
			}
			foreach(Component c in original.components)
				for(Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
					foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(c);
						f.SetValue(map[c], v is Object o && map.TryGetValue(o, out Object mine) ? mine : v);
					}
			copy.transform.position = position;
			copy.prefab = false;
			Add(copy);
			copy.components.ForEach(Awake);
			return copy;
		}
	}
}
