// The game's scene, built in code as the engine would load it: the objects with the game's own
// components, their fields set as the scene sets them, the buttons wired to the methods that they
// call, all activated in an order that meets each Awake's needs. The start and the tests build it.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;

/// <summary>
/// Builds every object under one inactive root and wires each field and button before the closing
/// SetActive(true), so no component wakes with unset fields. The comments on the audio and
/// RandomSpawn objects rely on objects waking in the order they are added here. Besides building
/// the scene, Scene decides what counts as on screen, delivers taps and formats the status line.
/// </summary>
public class Scene
{
	// Width of both time bars and the space the banner ad takes from the bar's height.
	const float BarWidth = 24f, BannerSpace = 100f;

	/// <summary>
	/// The default parent for Add and Text; it stays inactive until the constructor's last line.
	/// </summary>
	readonly GameObject root;

	public Scene()
	{
		Engine.Reset();
		root = new GameObject("Scene");
		// Every child added below stays asleep while this root is inactive.
		root.SetActive(false);
		// tk2dCamera is handed to RandomSpawn as Cam, and Animation to Bomba as Kamera.
		var camera = Add("Main Camera", 0, 0, true, typeof(Camera), typeof(tk2dCamera), typeof(Animation));

		// The first screen: the logo, Play and the menu; Sound and Invert wait for GuiEngine.Awake.
		var logo = Add("Logo", 0, 300, true, typeof(tk2dSprite));
		// Play and PlayAgain both call spawn.Starter; PlayAgain starts hidden.
		var play = Button("Play", 0, 0, true);
		var playAgain = Button("PlayAgain", 0, -100, false);
		var sound = Button("Sound", -250, -450, false, typeof(tk2dUIToggleButton));
		// A GameObject passed among the parts, here sound, becomes the parent, so both sprites
		// show and hide with the Sound button.
		var soundOn = Add("SoundOn", 0, 0, true, typeof(tk2dSprite), sound);
		var soundOff = Add("SoundOff", 0, 0, true, typeof(tk2dSprite), sound);
		var invert = Button("Invert", -150, -450, false, typeof(tk2dUIToggleButton));
		// Its label is added later by Text(null, ...) onto this same object; the server-down test
		// reads that label's alpha.
		var otherApps = Button("OtherApps", -50, -450, true, typeof(Animation));
		// Hidden at first; the news controller gets it as bdg and its text as tmBdg.
		var badge = Add("Badge", 20, 20, false, typeof(TextMeshPro), otherApps);
		var rate = Button("Rate", 50, -450, true);
		var valnenexApps = Button("ValnenexApps", 150, -450, true);
		var gameCenter = Button("GameCenter", 250, -450, true);
		var share = Button("Share", -250, -350, true);
		var achievements = Button("Achievements", 250, -350, true);

		// The tips are children of Tutorial, so they show and hide with it; their y values are
		// 100, 40, -20 and -80.
		var tutorial = Button("Tutorial", 0, 0, false);
		var tips = new[] { "Avoid the bomb", "Catch the extra-time ball", "Tap the dot before the bar empties", "Small time freezes the bar" }
			.Select((tip, i) => Text("Tip" + (i + 1), tip, 0, 100 - 60 * i, true, tutorial)).ToArray();
		// Has no components of its own; it groups Menu, DevApps, Score and HighScore so they show
		// and hide together.
		var score = Add("ScorePanel", 0, 150, false);
		var menu = Button("Menu", -100, -80, true, score);
		var devApps = Button("DevApps", 100, -80, true, score);
		var newHighScore = Add("NewHighScore", 0, 260, false, typeof(TextMeshPro), typeof(Animation));
		newHighScore.GetComponent<TextMeshPro>().text = "New High Score!";
		var valnenexAd = Add("ValnenexAd", 0, 0, false, typeof(tk2dSprite));
		var finalGuit = Button("FinalGuit", 0, 0, true, valnenexAd);
		var valnenexClose = Button("ValnenexClose", 0, -200, true, valnenexAd);

		// Close, ScrollArea and Container are its children, so the window hides them all at once.
		var window = Add("AppsWindow", 0, 0, false, typeof(tk2dSprite));
		var close = Button("Close", 250, 450, true, window);
		var scroll = Add("ScrollArea", 0, 0, true, typeof(tk2dUIScrollableArea), window).GetComponent<tk2dUIScrollableArea>();
		scroll.VisibleAreaLength = 12f;
		var container = Add("Container", 0, 200, true, null, window);
		// At x = -2000 the template lies off screen (e.g. half of a 640-wide screen is 320), so
		// neither Scene.Tap nor the start's screen listing ever finds it.
		var entry = Add("AppEntry", -2000, 0, true, typeof(tk2dUIItem), typeof(Collider));

		// Both bars start hidden; RandomSpawn gets their objects as SureBar and ExtraSureBar.
		var sure = Add("SureBar", -300, -300, false, typeof(tk2dSlicedSprite)).GetComponent<tk2dSlicedSprite>();
		var extraSure = Add("ExtraSureBar", 300, -300, false, typeof(tk2dSlicedSprite)).GetComponent<tk2dSlicedSprite>();
		// The dot and pickups start far left of the screen; each has a Collider, which Tap checks.
		var dot = Add("Dot", -1157, -134, true, typeof(Destroy), typeof(Collider), typeof(tk2dSprite));
		var bomb = Add("Bomb", -1276, -134, true, typeof(Bomba), typeof(Collider), typeof(tk2dSprite));
		bomb.GetComponent<Bomba>().Kamera = camera.GetComponent<Animation>();
		var extraScore = Add("ExtraScore", -1421, -134, true, typeof(ExtraScore), typeof(Collider), typeof(TextMeshPro));
		var smallTime = Add("SmallTime", -1114, -299, true, typeof(KucukZaman), typeof(Collider), typeof(TextMeshPro));
		var ball = Add("ExtraTimeBall", -1255, -444, true, typeof(ZamanTopu), typeof(Collider), typeof(tk2dSprite));

		// The audio object wakes before GuiEngine, which reads the sound setting into it.
		var audio = Add("Audio", -3000, 0, true, typeof(AudioManager)).GetComponent<AudioManager>();
		// Each public AudioSource field on AudioManager gets its own child object, named after the
		// field with any trailing underscores removed; a field named X_ would give a child X.
		foreach (var f in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
			f.SetValue(audio, Add(f.Name.TrimEnd('_'), 0, 0, true, typeof(AudioSource), audio.gameObject).GetComponent<AudioSource>());

		// Made after Audio, so AudioManager has woken before GuiEngine reads the sound setting
		// into it.
		var gui = Add("GuiEngine", 0, 0, true, typeof(GuiEngine)).GetComponent<GuiEngine>();
		gui.SoundOn = soundOn.GetComponent<tk2dSprite>();
		gui.SoundOff = soundOff.GetComponent<tk2dSprite>();
		gui.SoundToogle = sound.GetComponent<tk2dUIToggleButton>();
		gui.Aktif = invert.GetComponent<tk2dUIToggleButton>();
		gui.L1 = Text("InScore", "Tap", 0, 500, true);
		gui.L2 = Text("Score", "0", 0, 40, true, score);
		// The count text starts hidden and reads "3".
		gui.L3 = Text("PreCount", "3", 0, 0, false);
		gui.L4 = Text("Level", "Level 1", 0, 450, true);
		// L5 to L8 are the same TextMeshPro objects as the tutorial tips.
		gui.L5 = tips[0];
		gui.L6 = tips[1];
		gui.L7 = tips[2];
		gui.L8 = tips[3];
		gui.L9 = Text("HighScore", "0", 0, 0, true, score);
		gui.L10 = Text("LevelUp", "Level Up!", 0, 200, false);
		gui.MainTop = new Material();
		gui.GOSound = sound;
		gui.GOInvert = invert;
		gui.GOOtherApps = otherApps;
		gui.Rate = rate;
		gui.GOValnenexApps = valnenexApps;
		gui.GOGameCent = gameCenter;
		gui.GOShare = share;
		gui.GOAchiv = achievements;
		gui.Kamera = camera.GetComponent<Camera>();
		gui.Progress_Kirmizi = sure;
		gui.Progress_Mavi = extraSure;
		// GuiEngine gets one set of colours for each theme; the theme test expects the Siyah set
		// after the theme is toggled.
		gui.preSet_Beyaz_Kirmizi = new Color(.9f, .2f, .2f);
		gui.preSet_Beyaz_Mavi = new Color(.2f, .4f, .9f);
		gui.preSet_Siyah_Kirmizi = new Color(1f, .35f, .35f);
		gui.preSet_Siyah_Mavi = new Color(.35f, .55f, 1f);
		gui.preSet_Play_Beyaz = new Color(.1f, .1f, .1f);
		gui.preSet_Play_Siyah = new Color(.8f, .8f, .8f);
		// With a null name, the text goes onto the Play button object itself.
		gui.Play1 = Text(null, "Play", 0, 0, true, play);
		gui.Play2 = Text(null, "Play Again", 0, 0, true, playAgain);

		var level = Add("LevelManager", 0, 0, true, typeof(LevelManager)).GetComponent<LevelManager>();
		// LevelManager and GuiEngine share the same Level and LevelUp texts.
		level.Level = gui.L4;
		level.TmLevelUp = gui.L10;
		level.GOLevelUp = gui.L10.gameObject;

		var platform = Add("PolyPlatform", 0, 0, true, typeof(PolyPlatform)).GetComponent<PolyPlatform>();
		// The share sheet in the tests is built from the app name and share link set here, and the
		// leaderboard lines show this ID.
		platform.AppName_ANDROID = "Dot Tap";
		platform.ANDROID_LEADERBOARD_1_ID = "LEADERBOARD_1_ID";
		platform.Enable_AdMob_Banner_Android = true;
		platform.ADMOB_Android_INTER_ID = "INTERSTITIAL_ID";
		platform.ANDROID_Share_URL = "https://play.google.com/store/apps/details?id=com.example.dottap";

		var analytics = Add("PolyAnalytics", 0, 0, true, typeof(PolyAnalytics)).GetComponent<PolyAnalytics>();
		// The analytics test expects AppID_Android in the session post.
		analytics.AppID_Android = "dottap-android";
		analytics.AppID_IOS = "dottap-ios";
		analytics.AppVer_Android = 1;
		Add("PolyApps", 0, 0, true, typeof(PolyApps));

		var news = Add("PolyAppsNews", 0, 0, true, typeof(PolyAppsNewsController)).GetComponent<PolyAppsNewsController>();
		news.bdg = badge;
		news.tmBdg = badge.GetComponent<TextMeshPro>();
		// The Other Games label sits on the OtherApps button itself, like the Play labels.
		news._sprite = Text(null, "Other Games", 0, 0, true, otherApps);

		var apps = Add("PolyAppGUI", 0, 0, true, typeof(PolyAppGUIManager)).GetComponent<PolyAppGUIManager>();
		apps.container = container.transform;
		apps.scroll = scroll;
		apps.pfPrefab = entry;
		apps.window = window;

		var power = Add("RandomPowerUp", 0, 0, true, typeof(RandomPowerUp)).GetComponent<RandomPowerUp>();
		power.ExtraScore = extraScore;
		power.ExtraScoreText = extraScore.GetComponent<TextMeshPro>();
		power.KucukTime = smallTime;
		power.KucukTimeText = smallTime.GetComponent<TextMeshPro>();
		power.Bomba = bomb;
		// An empty transform off screen, at -1500, -800.
		power.Dummy = Add("Dummy", -1500, -800, true).transform;

		// The ball's anchors stand just outside the screen's edges and corners.
		var extra = Add("ExtraZaman", 0, 0, true, typeof(ExtraZaman)).GetComponent<ExtraZaman>();
		// With a 640x1136 screen, ax = 360 and ay = 608, so every anchor is 40 units past an edge
		// and fails OnScreen.
		float ax = Screen.width / 2f + 40f, ay = Screen.height / 2f + 40f;
		extra.SolUst = Add("SolUst", -ax, ay, true).transform;
		extra.OrtaUst = Add("OrtaUst", 0, ay, true).transform;
		extra.SagUst = Add("SagUst", ax, ay, true).transform;
		extra.SagOrta = Add("SagOrta", ax, 0, true).transform;
		extra.SolOrta = Add("SolOrta", -ax, 0, true).transform;
		extra.SagAlt = Add("SagAlt", ax, -ay, true).transform;
		extra.OrtaAlt = Add("OrtaAlt", 0, -ay, true).transform;
		extra.SolAlt = Add("SolAlt", -ax, -ay, true).transform;
		extra.ExtraTop = ball;
		extra.hiz = 3f;

		// RandomSpawn wakes after LevelManager, whose LevelCont it calls.
		var spawn = Add("RandomSpawn", 0, 0, true, typeof(RandomSpawn)).GetComponent<RandomSpawn>();
		spawn.BombCol = Add("BombFlash", 0, 0, false, typeof(tk2dSprite));
		spawn.GOLogo = logo;
		spawn.Tutorial = tutorial;
		spawn.BuyukZamanTopu = ball;
		spawn.SureBar = sure.gameObject;
		spawn.ExtraSureBar = extraSure.gameObject;
		spawn.ExtraSure = extraSure;
		spawn.Play = play;
		spawn.PlayAgain = playAgain;
		spawn.GOScore = score;
		spawn.Score_ = gui.L2;
		spawn.GOGameOver = Text("GameOverText", "Game Over", 0, 0, false).gameObject;
		spawn.HighScore_ = gui.L9;
		spawn.GONewHighScore = newHighScore;
		spawn.GONewOk = Add("NewOk", 0, 220, false, typeof(tk2dSprite));
		spawn.NewHs = newHighScore.GetComponent<Animation>();
		spawn.Cam = camera.GetComponent<tk2dCamera>();
		spawn.Sure = sure;
		spawn.InScore = gui.L1;
		spawn.PreCountGO = gui.L3.gameObject;
		spawn.PreCount = gui.L3;
		spawn.PreLevel = Text("PreLevel", "Level 1", 0, 150, false);
		spawn.PreLevelGO = spawn.PreLevel.gameObject;
		spawn.Get100Points = Text("Get100Points", "Get 100 points for the next level", 0, -150, false).gameObject;
		// BarWidth is 24 and BannerSpace 100; RandomSpawn gets them as ZamanKlinlik and
		// ReklamYeri.
		spawn.ZamanKlinlik = BarWidth;
		spawn.ReklamYeri = BannerSpace;
		// MainSure is set to 10.
		spawn.MainSure = 10;
		spawn.Dot = dot;
		spawn.rnd = new[] { 71, 52, 109, 51, 75, 51, 121, 33 };

		var house = Add("ValnenexAdManager", 0, 0, true, typeof(ValnenexAdManager)).GetComponent<ValnenexAdManager>();
		house.GOValnenexAd = valnenexAd;

		OnClick(play, spawn.Starter);
		OnClick(playAgain, spawn.Starter);
		OnClick(tutorial, spawn.StartPreCount);
		// The toggle is flipped before audio.Sound() runs, so Sound runs with the new IsOn value
		// in place; Invert does the same before WritePreference.
		OnClick(sound, () => { gui.SoundToogle.IsOn = !gui.SoundToogle.IsOn; audio.Sound(); });
		OnClick(invert, () => { gui.Aktif.IsOn = !gui.Aktif.IsOn; gui.WritePreference(); });
		OnClick(otherApps, spawn.ShowPolyApps);
		OnClick(close, apps.CloseWindow);
		OnClick(rate, gui.RateUs);
		OnClick(devApps, gui.OtherApp);
		OnClick(gameCenter, platform.ShowLeaderboard);
		OnClick(achievements, platform.ShowAchievements);
		OnClick(share, platform.TakeScreenShotAndShare);
		OnClick(menu, spawn.Menu);
		OnClick(valnenexApps, house.ValnenexAdOn);
		OnClick(valnenexClose, house.ValnenexAdOff);
		OnClick(finalGuit, gui.FinalGuit);

		// Everything wakes here, with every field and click already set.
		root.SetActive(true);
	}

	/// <summary>
	/// Parts mixes the parent and the components: the first GameObject among them is the parent,
	/// each Type is added as a component, and null entries, like the one passed for Container, are
	/// skipped by both OfType filters. The object stays inactive while it is parented and its
	/// components are added, then takes the requested state.
	/// </summary>
	GameObject Add(string name, float x, float y, bool active, params object[] parts)
	{
		var parent = parts.OfType<GameObject>().FirstOrDefault() ?? root;
		var g = new GameObject(name);
		g.SetActive(false);
		g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, 0f);
		foreach (var type in parts.OfType<Type>())
			g.AddComponent(type);
		g.SetActive(active);
		return g;
	}

	GameObject Button(string name, float x, float y, bool active, params object[] parts)
	{
		// The button's own parts come first, so a parent GameObject passed by the caller still
		// takes effect.
		return Add(name, x, y, active, parts.Concat(new object[] { typeof(tk2dUIItem), typeof(Collider) }).ToArray());
	}

	/// <summary>A text on its own object, or on the parent itself when the name is null.</summary>
	TextMeshPro Text(string name, string text, float x, float y, bool active, GameObject parent = null)
	{
		// With a null name, x, y and active are ignored and the parent must not be null. Otherwise
		// a new child is made, under root when no parent is given.
		var tm = name == null ? parent.AddComponent<TextMeshPro>() : Add(name, x, y, active, typeof(TextMeshPro), parent ?? root).GetComponent<TextMeshPro>();
		tm.text = text;
		return tm;
	}

	static void OnClick(GameObject button, Action action)
	{
		// Clicks add up: calling this twice on one button would run both actions on each click.
		button.GetComponent<tk2dUIItem>().OnClick += action;
	}

	public static bool OnScreen(GameObject g)
	{
		var p = g.transform.position - Camera.main.transform.position;
		// Compares against the main camera's position, with the edges counted as on screen: on a
		// 640-wide screen x = 320 is in and 321 is out.
		return Math.Abs(p.x) <= Screen.width / 2f && Math.Abs(p.y) <= Screen.height / 2f;
	}

	/// <summary>
	/// A finger on the active, on-screen object of that name: the nearest object up from it with a
	/// button or a finger handler gets the tap, unless its collider is off. False when nothing took it.
	/// </summary>
	public bool Tap(string name)
	{
		// When several active, on-screen objects share the name, the first one in Engine.Objects
		// is used.
		var target = Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy && OnScreen(g));
		// Walks from the object up through its parents, so tapping Tip1 reaches the Tutorial
		// button and tapping SoundOn reaches Sound.
		for (var t = target == null ? null : target.transform; t != null; t = t.parent)
		{
			var item = t.GetComponent<tk2dUIItem>();
			// An object handles a finger if any of its MonoBehaviours has an instance method named
			// OnFingerDown.
			bool finger = t.gameObject.GetComponents<MonoBehaviour>().Any(c => c.GetType().GetMethod("OnFingerDown", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) != null);
			if (item == null && !finger)
				continue;
			var collider = t.GetComponent<Collider>();
			// The first handler found with a disabled collider ends the walk with false; the tap
			// is not passed on to its parents.
			if (collider != null && !collider.enabled)
				return false;
			if (item != null)
				item.Click();
			else
				t.gameObject.SendMessage("OnFingerDown", new FingerDownEvent());
			// One engine step runs after the click or message, so the tap's results show before
			// the caller reads the state.
			Engine.Step();
			return true;
		}
		return false;
	}

	public string Status()
	{
		// Reads the singletons that RandomSpawn, LevelManager, AudioManager and GuiEngine hold, so
		// the scene must be awake; both bar heights are rounded to whole numbers.
		var s = RandomSpawn.inst;
		return string.Format("score {0} | level {1} | best {2} | bar {3:0}/{4:0} | {5} | sound {6} | theme {7}",
			s.Score.Value, LevelManager.inst.Lev.Value, s.Nhs.Value, s.Sure.dimensions.y, s.ExtraSure.dimensions.y,
			s.isPlaying ? "playing" : "not playing", AudioManager.inst.SoundOnOff ? "on" : "off", GuiEngine.inst.isInvert ? "light" : "dark");
	}
}
