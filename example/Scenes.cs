/*
 * Builds the game's scenes in code. Register gives Engine one builder per scene name, and
 * Engine.Load runs the builder for the name it is asked for. A builder creates game objects with
 * At, Box and Sprite, attaches the game's scripts and fills in their fields. Components added
 * while a builder runs are awakened only after it returns, so every field set here is in place
 * before any Awake runs. Player and Corpse build prefabs through Engine.Prefab; these stay out of
 * the scene until they are copied.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's three scenes, built in code from the project's scripts; art is left blank. Up is +y;
/// the ground's top is y 0 and the player spawns at x 0.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// Program loads "default" first. Application.LoadLevel with a name not registered here
		// only prints an error, so the menu's level list and LevelEnd.m_nextLevel must use these
		// exact names.
		Engine.Register("default", Menu);
		Engine.Register("Controls", Controls);
		Engine.Register("TheApple", TheApple);
	}

	public static void Menu()
	{
		DebugLevel menu = new GameObject("Menu").AddComponent<DebugLevel>();
		menu.skin = new GUISkin();
		menu.noTexButtonSkin = new GUISkin();
		menu.levelList = new[] { "Controls", "TheApple" };
	}

	public static void Controls()
	{
		new GameObject("Controls").AddComponent<EnterToContinue>();
		// Each animation is an object with that name, because OT.AnimationByName looks animations
		// up by their object's name.
		Animations("KeyDown", "KeyUp");
		string[] keys = { "Left", "Right", "Jump", "Eat" };
		for(int i = 0; i < keys.Length; i++)
			Sprite(At("Key" + keys[i], -3 + 2 * i, 0)).AddComponent<KeyDown>().m_keyToLookFor = keys[i];
	}

	public static void TheApple()
	{
		Animations("PlayerIdle", "PlayerWalk", "PlayerJump", "PlayerJumpFall", "PlayerDie", "BubbleIdle", "BubblePop", "WispFly", "TorchFlicker");

		GameObject cam = At("Main Camera", 0, 3, -10);
		// Camera.main returns the first enabled camera whose object carries this tag.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		GameObject hills = At("Hills", 0, 2, 5);
		CameraMove move = cam.AddComponent<CameraMove>();
		move.m_bigSize = 8;
		move.m_growSpeed = 2;
		move.m_parralaxes = new[] { new CameraMove.ParralaxAsset { m_object = hills, m_depth = 0.5f } };
		GameHUD hud = cam.AddComponent<GameHUD>();
		hud.hudSkin = new GUISkin();
		hud.poisonSkin = new GUISkin();

		// The ground, left to right, with an acid pit at x 10..12.
		Box("WallLeft", "Concrete", -20.5f, 5, 1, 10);
		// Box positions are centres. Ground spans x -20 to 10 with its top at y 0, the pit floor
		// spans x 10 to 12 with its top at -2, Ground2 spans x 12 to 31, and the walls fill x -21
		// to -20 and x 31 to 32.
		Box("Ground", "Dirt", -5, -0.5f, 30, 1);
		Box("PitFloor", "DirtGround", 11, -2.5f, 2, 1);
		Box("Ground2", "Dirt", 21.5f, -0.5f, 19, 1);
		Box("WallRight", "Concrete", 31.5f, 5, 1, 10);
		// The stump fills x -6 to -4 and y 0 to 1.5; the ledge below fills x -16 to -10 and y 4.5
		// to 5.
		Box("Stump", "Tree", -5, 0.75f, 2, 1.5f);
		Box("Ledge", "Concrete", -13, 4.75f, 6, 0.5f);

		// A controller of height 2 centred here has its bottom at y 0, on the ground's top.
		GameObject spawn = At("Spawn", 0, 1);
		PlayerSpawner spawner = new GameObject("PlayerSpawner").AddComponent<PlayerSpawner>();
		spawner.numberLives = 4;
		spawner.m_spawnLocation = spawn;
		// The player is a prefab, so it has no part in the scene until the spawner copies it.
		spawner.m_playerPrefab = Player();

		Sprite(At("Torch", -2, 1)).AddComponent<PlayAnAnimation>().m_animationName = "TorchFlicker";
		GameObject birds = new GameObject("Birds");
		birds.AddComponent<AudioSource>();
		AudioSet set = birds.AddComponent<AudioSet>();
		set.clips = Clips("birdsong", 3, 1.5f);
		set.randomDelayRange = 1;

		// The bottle's trigger spans x -18.25 to -17.75 and y 0 to 0.5, so it rests on the ground.
		GameObject bottle = Sprite(Box("Poison", "Untagged", -18, 0.25f, 0.5f, 0.5f, true));
		bottle.AddComponent<Renderer>();
		bottle.AddComponent<AudioSource>();
		bottle.AddComponent<Poison>().pickupAudio = new AudioClip("pickup", 1);

		// The bubble rises from the ground beside the ledge; its solid top is what the rider stands on.
		GameObject bubble = Sprite(Box("Bubble", "Bubble", -9, 0.5f, 1, 0.5f));
		// With the bubble at y 0.5, this trigger spans x -9.8 to -8.2 and y 0.7 to 2.3, which lies
		// above the solid box that fills y 0.25 to 0.75.
		BoxCollider ride = bubble.AddComponent<BoxCollider>();
		ride.isTrigger = true;
		ride.center = new Vector3(0, 1, 0);
		ride.size = new Vector3(1.6f, 1.6f, 1);
		bubble.AddComponent<Rigidbody>();
		bubble.AddComponent<AudioSource>();
		Bubble b = bubble.AddComponent<Bubble>();
		b.m_riseSpeed = 0.5f;
		b.m_lifespan = 12;
		b.m_popAnimTime = 1;
		b.popAudio = new AudioClip("bubblePop", 0.5f);
		b.loopAudio = new AudioClip("bubbleLoop", 2);
		bubble.AddComponent<BubbleTrigger>().m_myBubble = b;

		GameObject story = Box("Story", "Untagged", 3, 1, 1, 2, true);
		story.AddComponent<GUIText>();
		story.AddComponent<AudioSource>();
		StoryScript storyScript = story.AddComponent<StoryScript>();
		// The doubled backslash stores a backslash and an n, not a line break; the story test
		// expects a real line break in the shown text.
		storyScript.text = "A child woke up hungry.\\nThe apple is far away.";
		storyScript.duration = 3;
		storyScript.vox = new AudioClip("storyVox", 3);

		// The acid fills the pit from the pit floor's top at y -2 up to -0.5, between x 10 and 12.
		GameObject acid = Box("Acid", "Acid", 11, -1.25f, 2, 1.5f, true);
		acid.AddComponent<AudioSource>();
		acid.AddComponent<DeathZone>().acidDeath = new AudioClip("acidSizzle", 1);

		Box("Rain", "Untagged", 16, 3, 2, 6, true).AddComponent<Rain>();

		GameObject wisp = Sprite(Box("Wisp", "Untagged", 20, 3, 1, 1, true));
		wisp.AddComponent<AudioSource>();
		Wisp w = wisp.AddComponent<Wisp>();
		w.m_speed = 3;
		w.eatAudio = Clips("wispEat", 2, 1);
		w.m_destination1 = At("WispPoint1", 20, 3).transform;
		w.m_destination2 = At("WispPoint2", 26, 3).transform;

		LevelEnd end = Box("LevelEnd", "Untagged", 30, 1, 1, 2, true).AddComponent<LevelEnd>();
		end.m_nextLevel = "default";
		end.storyObj = storyScript;
	}

	static GameObject Player()
	{
		GameObject player = Engine.Prefab("Player");
		player.AddComponent<CharacterController>();
		player.AddComponent<OTAnimatingSprite>();
		player.AddComponent<AudioSource>();
		// GetComponent and audio return the first AudioSource, the one added on the line above, so
		// this second source can be reached only through poisonAudioSource.
		AudioSource cough = player.AddComponent<AudioSource>();
		PlayerController pc = player.AddComponent<PlayerController>();
		pc.m_accelSpeed = 1;
		pc.m_maxSpeed = 5;
		pc.m_gravity = 1;
		pc.m_jumpSpeed = 15;
		pc.m_deathFallSpeed = 20;
		pc.stepAudioLenth = 0.3f;
		pc.m_canDieFromFalling = true;
		pc.walkDirtAudio = Clips("walkDirt", 6, 0.2f);
		pc.walkTreeAudio = Clips("walkTree", 6, 0.2f);
		pc.walkGiantAudio = Clips("walkGiant", 6, 0.2f);
		pc.walkAcidAudio = Clips("walkAcid", 6, 0.2f);
		pc.jumpDirtAudio = Clips("jumpDirt", 3, 0.3f);
		pc.jumpAcidAudio = Clips("jumpAcid", 3, 0.3f);
		pc.jumpTreeAudio = Clips("jumpTree", 3, 0.3f);
		pc.jumpGiantAudio = Clips("jumpGiant", 3, 0.3f);
		pc.deathAudio = Clips("death", 4, 1);
		pc.poisonAudio = Clips("cough", 4, 0.5f);
		pc.eatAudio = new AudioClip("eat", 0.5f);
		pc.poisonAudioSource = cough;
		// There is one entry per EDeathSurface value. Substring(1) drops the value's first letter,
		// so eDirt gives the prefab CorpseDirt.
		pc.m_corpseData = System.Enum.GetValues<PlayerController.EDeathSurface>()
			.Select(s => new PlayerController.CorpseData { m_surface = s, m_associatedCorpse = Corpse("Corpse" + s.ToString().Substring(1)) }).ToArray();
		return player;
	}

	// A body lying at the feet of the player that died, solid to stand on.
	static GameObject Corpse(string name)
	{
		GameObject corpse = Engine.Prefab(name);
		corpse.tag = "Corpse";
		BoxCollider box = corpse.AddComponent<BoxCollider>();
		// The box lies 1 to 0.5 below the corpse's position. A corpse at y 1, where a standing
		// player's centre is, therefore fills y 0 to 0.5 on the ground.
		box.center = new Vector3(0, -0.75f, 0);
		box.size = new Vector3(1.5f, 0.5f, 1);
		corpse.AddComponent<OTAnimatingSprite>();
		return corpse;
	}

	static GameObject Box(string name, string tag, float x, float y, float width, float height, bool trigger = false)
	{
		GameObject box = At(name, x, y);
		box.tag = tag;
		BoxCollider c = box.AddComponent<BoxCollider>();
		c.size = new Vector3(width, height, 1);
		c.isTrigger = trigger;
		return box;
	}

	static GameObject At(string name, float x, float y, float z = 0)
	{
		GameObject obj = new GameObject(name);
		obj.transform.position = new Vector3(x, y, z);
		return obj;
	}

	static GameObject Sprite(GameObject obj)
	{
		obj.AddComponent<OTAnimatingSprite>();
		return obj;
	}

	static void Animations(params string[] names)
	{
		foreach(string name in names)
			new GameObject(name).AddComponent<OTAnimation>();
	}

	static AudioClip[] Clips(string name, int count, float length)
	{
		// Clip numbers start at 1, so Clips("walkDirt", 6, 0.2f) gives walkDirt1 to walkDirt6,
		// each 0.2 s long.
		return Enumerable.Range(1, count).Select(i => new AudioClip(name + i, length)).ToArray();
	}
}
