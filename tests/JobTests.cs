/*
 * Drives the example's scenes through Engine the way the host does: each test resets input and
 * sounds, loads a scene, runs frames, then checks positions, animations, GUI output and recorded
 * sounds. Engine, PlayerPrefs and Time are static and carry state from one test to the next. For
 * that reason parallel runs are turned off, and Begin releases every button and clears the sounds
 * first. Helpers find live objects through their transforms and press a GUI button by clicking
 * inside the rectangle drawn for it in the last frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of ../shared/jobs.md, through the example's scenes, then the rules they rest on.</summary>
public class JobTests
{
	/// <summary>
	/// Registers the scenes once, before any test calls Engine.Load.
	/// </summary>
	static JobTests() { Scenes.Register(); }

	static void Begin(string scene)
	{
		// A button held by an earlier test stays in Engine.held until released, so every button
		// the game reads is let go here.
		foreach(string b in new[] { "Left", "Right", "Jump", "Eat", "Continue" })
			Engine.Release(b);
		// Load does not clear Sounds, so without this Heard could match a sound from an earlier
		// test.
		Engine.Sounds.Clear();
		Engine.Load(scene);
	}

	static void Run(int frames) { for(int i = 0; i < frames; i++) Engine.Frame(); }
	/// <summary>
	/// Every game object has a Transform and All skips destroyed objects, so this finds live
	/// objects only. Prefabs never appear because they are not in the scene, and First throws when
	/// no object has the name.
	/// </summary>
	static GameObject Find(string name) { return Engine.All<Transform>().First(t => t.name == name).gameObject; }
	static OTAnimatingSprite Sprite(Component c) { return c.GetComponent<OTAnimatingSprite>(); }
	static OTAnimatingSprite Sprite(string name) { return Find(name).GetComponent<OTAnimatingSprite>(); }
	/// <summary>
	/// Objects are listed in the order they were created, so Last gives the most recently spawned
	/// player.
	/// </summary>
	static PlayerController Player { get { return Engine.All<PlayerController>().Last(); } }
	static bool Drawn(string text) { return Engine.Drawn.Any(d => d.text == text); }
	/// <summary>
	/// The match is a prefix, so "walkDirt" matches any of walkDirt1 to walkDirt6.
	/// </summary>
	static bool Heard(string source, string clip) { return Engine.Sounds.Any(s => s.source == source && s.clip.StartsWith(clip)); }
	static void Put(Component c, float x, float y) { c.transform.position = new Vector3(x, y, 0); }

	/// <summary>
	/// Clicks just inside the button's rectangle and runs one frame so that OnGUI sees the click. A
	/// level change the button asks for happens at the end of that same frame, so loadedLevelName
	/// is already updated when this returns.
	/// </summary>
	static void Click(string text)
	{
		Rect r = Engine.Drawn.First(d => d.text == text).rect;
		Engine.Click(r.x + 1, r.y + 1);
		Run(1);
	}

	[Fact]
	public void J01_StartGameLoadsControls()
	{
		Begin("default");
		// One frame has to draw the menu before Click can find a button's rectangle.
		Run(1);
		Click("Start Game");
		Assert.Equal("Controls", Application.loadedLevelName);
	}

	[Fact]
	public void J02_StartedLevelIsSavedAndListed()
	{
		// PlayerPrefs keeps values from earlier tests, so it is emptied first.
		PlayerPrefs.DeleteAll();
		Begin("TheApple");
		Run(1);
		Begin("TheApple");
		Run(1);
		Assert.Equal("TheApple", PlayerPrefs.GetString("UnlockedLevels"));
		Begin("default");
		Run(1);
		Assert.True(Drawn("Levels"));
		Click("The Apple");
		Assert.Equal("TheApple", Application.loadedLevelName);
	}

	[Fact]
	public void J02_UnlockLevelRecordsEachNameOnce()
	{
		PlayerPrefs.DeleteAll();
		foreach(string name in new[] { "default", "TheApple", "Apple", "TheApple" })
			DebugLevel.UnlockLevel(name);
		// The assertion shows that "default" is not stored and that the second "TheApple" is not
		// stored again; names are joined by colons.
		Assert.Equal("TheApple:Apple", PlayerPrefs.GetString("UnlockedLevels"));
		Assert.Equal("TheApple:Apple", DebugLevel.CompressList(DebugLevel.ParsePP("TheApple:Apple")));
	}

	[Fact]
	public void J03_DebugListLoadsAndResetClearsPrefs()
	{
		PlayerPrefs.SetString("UnlockedLevels", "TheApple");
		Begin("default");
		Run(1);
		Click("Reset PP");
		Assert.Equal("", PlayerPrefs.GetString("UnlockedLevels"));
		Click("TheApple");
		Assert.Equal("TheApple", Application.loadedLevelName);
	}

	[Fact]
	public void J04_KeysShowHeldButtonsAndContinueLoadsTheApple()
	{
		Begin("Controls");
		// Hold marks Jump as newly down for this one frame, and it stays held after that.
		Engine.Hold("Jump");
		Run(1);
		Assert.Equal("KeyDown", Sprite("KeyJump").animation.name);
		Assert.Equal("KeyUp", Sprite("KeyLeft").animation.name);
		Engine.Hold("Continue");
		Run(1);
		Assert.Equal("TheApple", Application.loadedLevelName);
	}

	[Fact]
	public void J05_EachDeathSpawnsTheNextUntilNoLivesAreLeft()
	{
		Begin("TheApple");
		Run(2);
		PlayerController first = Player;
		Assert.Equal(new Vector3(0, 1, 0), first.transform.position);
		Assert.True(Drawn("3 Lives"));
		first.Die(PlayerController.EDeathType.eFalling, PlayerController.EDeathSurface.eDirt);
		// 110 frames are 2.2 s of game time at 0.02 s per frame.
		Run(110);
		Assert.False(first);
		Assert.Same(Player.transform, CameraMove.Instance.m_cameraTarget);
		Assert.True(Drawn("2 Lives"));
		// With no lives left, the next death spawns no one and the failure text is drawn.
		PlayerSpawner.Instance.numberLives = 0;
		Player.Die(PlayerController.EDeathType.eFalling, PlayerController.EDeathSurface.eDirt);
		Run(110);
		Assert.Empty(Engine.All<PlayerController>());
		Assert.True(Drawn("Failure of a Child"));
	}

	[Fact]
	public void J06_WalksJumpsAndLands()
	{
		Begin("TheApple");
		Run(3);
		Engine.Hold("Right");
		Run(10);
		// Ten frames are 0.2 s, so an x of 1 is an average of 5 units a second, which equals
		// m_maxSpeed.
		Assert.Equal(1, Player.transform.position.x, 3);
		Assert.Equal("PlayerWalk", Sprite(Player).animation.name);
		Assert.True(Heard("Player(Clone)", "walkDirt1"));
		Engine.Release("Right");
		Engine.Hold("Left");
		Run(2);
		Assert.True(Sprite(Player).flipHorizontal);
		Engine.Release("Left");
		// Press holds Jump for the next frame only.
		Engine.Press("Jump");
		Run(3);
		Assert.True(Player.transform.position.y > 1.5f);
		Assert.Equal("PlayerJump", Sprite(Player).animation.name);
		Assert.True(Heard("Player(Clone)", "jumpDirt1"));
		// In the air the pull towards full speed is scaled by m_percentAirSpeed.
		float x = Player.transform.position.x;
		Engine.Hold("Right");
		Run(1);
		Assert.Equal(0.05f, Player.transform.position.x - x, 3);
		Engine.Release("Right");
		Run(60);
		Assert.Equal(1, Player.transform.position.y, 3);
		Assert.Equal("PlayerIdle", Sprite(Player).animation.name);
	}

	[Fact]
	public void J06_StepAndJumpSoundsFollowSurfaceAndSize()
	{
		Begin("TheApple");
		Run(3);
		Engine.Hold("Left");
		// Forty frames of walking left carry the player towards the stump at x -6 to -4, and the
		// jump lands on it.
		Run(40);
		Engine.Press("Jump");
		Run(30);
		Engine.Release("Left");
		Assert.Equal("Stump", Player.m_lastCollidedObject.name);
		Assert.True(Heard("Player(Clone)", "walkTree"));
		Player.Grow();
		Engine.Press("Jump");
		Run(1);
		Assert.True(Heard("Player(Clone)", "jumpTree"));
		// 150 frames let the grown player land on the ground before it walks.
		Put(Player, 0, 3);
		Run(150);
		Engine.Hold("Right");
		Run(20);
		Assert.True(Heard("Player(Clone)", "walkGiant"));
	}

	[Fact]
	public void J07_FallingDeathLeavesTheSurfacesCorpse()
	{
		Begin("TheApple");
		Run(2);
		// From y 6 the player falls 5 units onto the ground at x 5.
		Put(Player, 5, 6);
		Run(40);
		Assert.Equal("PlayerDie", Sprite(Player).animation.name);
		Assert.True(Heard("Player(Clone)", "death3"));
		Run(110);
		// The corpse stays where the player died, and the next player stands at the spawn.
		Assert.Equal(new Vector3(5, 1, 0), Find("CorpseDirt(Clone)").transform.position);
		Assert.Equal(new Vector3(0, 1, 0), Player.transform.position);
	}

	[Fact]
	public void J07_GrownPlayersFallFurtherAndLeaveScaledCorpsesOnFlatGround()
	{
		Begin("TheApple");
		Run(2);
		PlayerController grown = Player;
		grown.Grow();
		// The grown player survives a fall from y 8; the fall from y 26 below kills it.
		Put(grown, 5, 8);
		Run(150);
		Assert.True(grown);
		Put(Player, 5, 26);
		Run(200);
		Assert.Equal(new Vector3(2, 2, 1), Find("CorpseDirt(Clone)").transform.localScale);
		Player.Grow();
		Player.Die(PlayerController.EDeathType.eFalling, PlayerController.EDeathSurface.eTree);
		Run(110);
		Assert.Equal(new Vector3(1, 1, 1), Find("CorpseTree(Clone)").transform.localScale);
	}

	[Fact]
	public void J07_SurfacesWithoutCorpseDataLeaveNoCorpse()
	{
		Begin("TheApple");
		Run(2);
		PlayerController prefab = PlayerSpawner.Instance.m_playerPrefab.GetComponent<PlayerController>();
		// The second entry is dropped, and the assertions show that the acid death then leaves no
		// corpse.
		prefab.m_corpseData = new[] { prefab.m_corpseData[0], prefab.m_corpseData[2] };
		Player.Die(PlayerController.EDeathType.eFalling, PlayerController.EDeathSurface.eDirt, false);
		Run(110);
		Player.Die(PlayerController.EDeathType.eFalling, PlayerController.EDeathSurface.eAcid);
		Run(110);
		Assert.True(Drawn("1 Lives"));
		Assert.DoesNotContain(Engine.All<Transform>(), t => t.tag == "Corpse");
	}

	[Fact]
	public void J08_AcidKillsAndHoldsTheBody()
	{
		Begin("TheApple");
		Run(2);
		// At x 9.4 the player stands 0.1 from the pit's edge at x 10, and it walks right into the
		// acid within at most 30 frames.
		Put(Player, 9.4f, 1);
		Engine.Hold("Right");
		for(int i = 0; i < 30 && Player.m_deathType != PlayerController.EDeathType.eAcid; i++)
			Run(1);
		Assert.Equal(PlayerController.EDeathType.eAcid, Player.m_deathType);
		Assert.True(Heard("Acid", "acidSizzle"));
		float y = Player.transform.position.y;
		Run(20);
		// After the acid death the body stays at the same height.
		Assert.Equal(y, Player.transform.position.y);
	}

	[Fact]
	public void J09_PoisonCountsDownAndKills()
	{
		Begin("TheApple");
		Run(2);
		// The player's box spans x -18.1 to -17.1, which overlaps the bottle's trigger at x -18.25
		// to -17.75.
		Put(Player, -17.6f, 1);
		Run(2);
		Assert.True(Player.IsPoisoned());
		Assert.True(Heard("Poison", "pickup"));
		Assert.True(Heard("Player(Clone)", "cough1"));
		Assert.False(Find("Poison").GetComponent<Renderer>().enabled);
		Assert.Equal(new Color(0, 1, 0, 0), Sprite(Player).tintColor);
		Assert.True(Drawn("4"));
		// Sixty frames are 1.2 s, in which the count drops from 4 to 3.
		Run(60);
		Assert.True(Drawn("3"));
		Assert.Empty(Engine.All<Poison>());
		Run(150);
		Assert.Equal("PlayerDie", Sprite(Player).animation.name);
		Assert.True(Drawn("0"));
	}

	[Fact]
	public void J10_WispKillsRisesAndDivesThenPatrols()
	{
		Begin("TheApple");
		Run(2);
		PlayerController victim = Player;
		GameObject wisp = Find("Wisp");
		Put(victim, 5, 1);
		Run(1);
		Put(wisp.transform, 5, 1);
		Run(1);
		Assert.Equal(PlayerController.EDeathType.eWisp, victim.m_deathType);
		Assert.Contains(Engine.Sounds, s => s.source == "Wisp");
		float top = 0, low = 9;
		// Records the wisp's height before each frame, together with its lowest point once it has
		// risen above y 2.
		for(int i = 0; i < 40; i++, Run(1))
		{
			top = Mathf.Max(top, wisp.transform.position.y);
			if(top > 2)
				low = System.Math.Min(low, wisp.transform.position.y);
		}
		Assert.True(low < 1.6f);
		Assert.True(Sprite(victim).alpha < 1);
		Run(70);
		Assert.False(victim);
		Assert.DoesNotContain(Engine.All<Transform>(), t => t.tag == "Corpse");
		float x = wisp.transform.position.x;
		Run(10);
		Assert.True(wisp.transform.position.x > x + 0.5f);
	}

	[Fact]
	public void J11_EatingGrowsAndRainShrinks()
	{
		Begin("TheApple");
		Run(2);
		// This first death leaves a corpse for the next player to eat.
		Player.Die(PlayerController.EDeathType.eFalling, PlayerController.EDeathSurface.eDirt);
		Run(110);
		Engine.Press("Eat");
		Run(1);
		Assert.True(Heard("Player(Clone)", "eat"));
		Assert.DoesNotContain(Engine.All<Transform>(), t => t.tag == "Corpse");
		Assert.Equal(new Vector3(2, 2, 1), Player.transform.localScale);
		Run(100);
		Assert.True(Camera.main.orthographicSize > 7);
		// The rain trigger spans x 15 to 17 and y 0 to 6.
		Put(Player, 16, 3);
		Run(100);
		Assert.Equal(new Vector3(1, 1, 1), Player.transform.localScale);
		Assert.True(Camera.main.orthographicSize < 6);
	}

	[Fact]
	public void J11_EatingWhenGrownReplacesThePlayer()
	{
		Begin("TheApple");
		Run(2);
		Player.Die(PlayerController.EDeathType.eFalling, PlayerController.EDeathSurface.eDirt);
		Run(110);
		PlayerController grown = Player;
		grown.Grow();
		Engine.Press("Eat");
		// Eating while grown removes that player, and the assertions show that a life is lost: 3
		// deaths, 1 left.
		Run(2);
		Assert.False(grown);
		Assert.Equal(new Vector3(1, 1, 1), Player.transform.localScale);
		Assert.True(Drawn("1 Lives"));
	}

	[Fact]
	public void J12_BubbleCarriesItsRiderThenPops()
	{
		Begin("TheApple");
		Run(2);
		Transform bubble = Find("Bubble").transform;
		Assert.True(Heard("Bubble", "bubbleLoop"));
		Assert.Equal("BubbleIdle", Sprite(bubble).animation.name);
		// x -8 lies inside the bubble's ride trigger, which spans x -9.8 to -8.2.
		Put(Player, -8, 1);
		Run(50);
		Assert.InRange(Player.transform.position.y - bubble.position.y, 1.2f, 1.3f);
		Engine.Hold("Left");
		Run(30);
		Engine.Release("Left");
		Run(100);
		Assert.Equal(1, Player.transform.position.y, 3);
		// By now 632 frames, 12.64 s, have run since the load, which is past m_lifespan of 12.
		Run(450);
		Assert.Single(Engine.Sounds, s => s.clip == "bubblePop");
		Assert.Equal("BubblePop", Sprite(bubble).animation.name);
		Run(50);
		Assert.False(bubble);
	}

	[Fact]
	public void J13_CameraFollowsAndMovesTheParallax()
	{
		Begin("TheApple");
		Run(2);
		Engine.Hold("Right");
		Run(40);
		Vector3 cam = Camera.main.transform.position;
		Assert.True(cam.x > 2 && cam.x < Player.transform.position.x);
		// The hills sit at -0.5 times the camera's x, matching the parallax depth of 0.5.
		Assert.Equal(-0.5f * cam.x, Find("Hills").transform.position.x, 3);
		Engine.Release("Right");
		Run(100);
		Assert.Equal(4, Camera.main.transform.position.y, 1);
	}

	[Fact]
	public void J14_ResetReloadsTheLevel()
	{
		Begin("TheApple");
		Run(2);
		Player.Die(PlayerController.EDeathType.eFalling, PlayerController.EDeathSurface.eDirt);
		Run(110);
		Assert.True(Drawn("2 Lives"));
		Click("Reset");
		Run(2);
		Assert.Equal("TheApple", Application.loadedLevelName);
		Assert.True(Drawn("3 Lives"));
	}

	[Fact]
	public void J15_LevelEndWaitsForItsStoryOrLoadsDefault()
	{
		Begin("TheApple");
		Run(2);
		// x 29.5 is the left edge of the LevelEnd trigger, which spans x 29.5 to 30.5.
		Put(Player, 29.5f, 1);
		Run(2);
		Assert.False(Sprite(Player).isPlaying);
		Assert.NotEqual("", Find("Story").GetComponent<GUIText>().text);
		// 140 frames are 2.8 s, still inside the story's 3 s duration, so the level has not
		// changed yet.
		Run(140);
		Assert.Equal("TheApple", Application.loadedLevelName);
		Run(20);
		Assert.Equal("default", Application.loadedLevelName);
		Begin("TheApple");
		// With no next level set, the end still loads "default".
		Find("LevelEnd").GetComponent<LevelEnd>().m_nextLevel = "";
		Run(2);
		Put(Player, 29.5f, 1);
		Run(2);
		Assert.Equal("default", Application.loadedLevelName);
	}

	[Fact]
	public void J16_StoryShowsOnceThenClears()
	{
		Begin("TheApple");
		Run(2);
		Engine.Hold("Right");
		// Thirty frames are 0.6 s of walking right, which brings the player into the story trigger
		// at x 2.5 to 3.5.
		Run(30);
		GUIText text = Find("Story").GetComponent<GUIText>();
		Assert.Equal("A child woke up hungry.\nThe apple is far away.", text.text);
		Assert.True(Heard("Story", "storyVox"));
		Engine.Release("Right");
		Engine.Hold("Left");
		// The player walks back left through the trigger and 3.2 s pass, which is beyond the 3 s
		// duration.
		Run(160);
		Assert.Equal("", text.text);
		Assert.True(Find("Story").GetComponent<StoryScript>().HasFinished());
		// The voice plays once, even though the player crossed the trigger a second time.
		Assert.Single(Engine.Sounds, s => s.clip == "storyVox");
	}

	[Fact]
	public void J17_AmbientClipsFollowOneAnother()
	{
		Begin("TheApple");
		// At 1.1 s exactly one birdsong has started; by 2.7 s the next one has followed.
		Run(55);
		Assert.Single(Engine.Sounds, s => s.source == "Birds");
		Run(80);
		Assert.Equal(2, Engine.Sounds.Count(s => s.source == "Birds"));
	}

	[Fact]
	public void J18_DecorationLoopsItsAnimation()
	{
		Begin("TheApple");
		Run(1);
		OTAnimatingSprite torch = Sprite("Torch");
		Assert.Equal("TorchFlicker", torch.animation.name);
		Assert.True(torch.looping && torch.isPlaying);
	}
}
