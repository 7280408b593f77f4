/*
 * Drives the game end to end through the scene that Scene builds, by object name: Tap presses an
 * object, Visible finds an active on-screen one, Text reads its text, and Engine.Run advances game
 * time in seconds. Side effects such as sounds, ads, URLs and shares are checked as exact lines in
 * Engine.Shown. Several tests launch more than once with Application.Quit between, so PlayerPrefs
 * and files under Data carry over to the next launch. Tests that need the other-games list,
 * analytics posts or the score post call StartServer before Launch.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>One test a feature of the game, played through the start's scene with taps, waits and the back key.</summary>
public class FeatureTests : GameTest
{
	/// <summary>
	/// The first launch plays one game to a score of 150 and turns sound off and the theme over, so
	/// the second launch has all of these to restore.
	/// </summary>
	[Fact]
	public void LaunchRestoresTheSavedBestScoreItsLevelTheThemeTheSoundAndThePlayCount()
	{
		Launch();
		PlayGame(150);
		Tap("Sound");
		Tap("Invert");
		Application.Quit();

		Launch();
		Assert.Equal(150, RandomSpawn.inst.Nhs.Value);
		// The best score is stored in an encoded form, never as its plain digits.
		Assert.NotEqual("150", PlayerPrefs.GetString("Nhs"));
		Assert.Equal("Level 2", Text("Level"));
		// 99 is one tap short of the 100 at which LevelUpAtTheLevelsThreshold sees Level Up, so a
		// player restored to level 2 starts just under that threshold.
		Assert.Equal(99, RandomSpawn.inst.Score.Value);
		Assert.Equal(0f, Camera.main.backgroundColor.r);
		Assert.False(AudioManager.inst.SoundOnOff);
		Assert.False(GuiEngine.inst.SoundToogle.IsOn);
		// Kere counts the one game played before the relaunch.
		Assert.Equal(1, RandomSpawn.inst.Kere);
		// Sound starts inactive in the scene and is shown during GuiEngine's wake-up, so seeing it
		// proves that wake-up ran.
		Assert.NotNull(Visible("Sound"));
	}

	/// <summary>
	/// The first two plays show the tutorial; the third goes straight to the count.
	/// </summary>
	[Fact]
	public void PlayShowsTheTutorialOnTheFirstPlaysThenCountsThreeTwoOneGo()
	{
		Launch();
		Tap("Play");
		Assert.Null(Visible("Play"));
		Tap("Tutorial");
		var counted = new System.Collections.Generic.List<string>();
		// Polls each step and records PreCount's text only when it differs from the last one
		// recorded, so each step of the count appears once; the run stops when play starts or
		// after 3 seconds.
		RunUntil(() =>
		{
			var count = Visible("PreCount");
			if (count != null && counted.LastOrDefault() != Text("PreCount"))
				counted.Add(Text("PreCount"));
			return RandomSpawn.inst.isPlaying;
		}, 3);
		Assert.Equal(new[] { "3", "2", "1", "GO!" }, counted);
		Assert.NotNull(Visible("Dot"));

		RunUntil(() => Visible("PlayAgain") != null, 30);
		Tap("PlayAgain");
		Assert.NotNull(Visible("Tutorial"));
		Tap("Tutorial");
		RunUntil(() => Visible("PlayAgain") != null, 30);
		Tap("PlayAgain");
		// On the third play the tutorial is skipped, and PreCount is back at "3".
		Assert.Null(Visible("Tutorial"));
		Assert.Equal("3", Text("PreCount"));
	}

	[Fact]
	public void TappingTheDotScoresRefillsTheBarMovesTheDotAndSendsTheBallEveryArtanTaps()
	{
		Launch();
		StartPlay();
		var dot = Visible("Dot").transform.position;
		float bar = RandomSpawn.inst.Sure.dimensions.y;
		Tap("Dot");
		// A quarter second lets the refill show on the bar's height.
		Engine.Run(0.25f);
		Assert.Equal(1, RandomSpawn.inst.Score.Value);
		Assert.Equal("1", Text("InScore"));
		Assert.True(RandomSpawn.inst.Sure.dimensions.y > bar + 10);
		Assert.NotEqual(dot.x, Visible("Dot").transform.position.x);

		// Nine more taps make ten; the ball must stay hidden before each one.
		for (int i = 1; i < 10; i++)
		{
			Assert.Null(Visible("ExtraTimeBall"));
			Tap("Dot");
		}
		Assert.Contains("sound: ExtraTimeBar", Engine.Shown);
		Assert.Equal(11, RandomSpawn.inst.Artan);
		// The ball is sent on the tenth tap but takes up to 1.5 seconds to reach the screen.
		Engine.Run(1.5f);
		Assert.NotNull(Visible("ExtraTimeBall"));
	}

	[Fact]
	public void GameOverWhenTheBarEmptiesThenTheBestIsSavedShownPostedReportedAndTheInterstitialShown()
	{
		StartServer();
		Launch();
		StartPlay();
		// Twelve taps set a best of 12; then nothing is tapped until the bar empties.
		for (int i = 0; i < 12; i++)
			Tap("Dot");
		RunUntil(() => !RandomSpawn.inst.isPlaying, 60);
		Assert.NotNull(Visible("GameOverText"));
		Assert.Contains("sound: GameOver", Engine.Shown);
		// 1.9 seconds after game over, PlayAgain is still hidden; 0.2 more seconds bring the score
		// screen.
		Engine.Run(1.9f);
		Assert.Null(Visible("PlayAgain"));
		Engine.Run(0.2f);

		Assert.Equal("12", Text("HighScore"));
		Assert.NotNull(Visible("NewHighScore"));
		// Reads the stored best back through the game's own decoder, since the saved form is
		// encoded.
		Assert.Equal(12, RandomSpawn.inst.GetDValueInt(PlayerPrefs.GetString("Nhs")));
		Assert.Contains("leaderboard LEADERBOARD_1_ID: score 12 reported", Engine.Shown);
		Assert.Contains(Engine.Shown, l => l.StartsWith("achievement ACHIEVEMENT_PLAYED_GAME_1_ID: +1"));
		Assert.Contains("ad: interstitial shown, closed by the user", Engine.Shown);
		// Waits for the server to receive a score post whose body holds the score.
		Assert.Contains("\"score\":\"12\"", WaitFor("/pga/s "));
	}

	[Fact]
	public void LevelUpAtTheLevelsThreshold()
	{
		Launch();
		StartPlay();
		// Stops at 99 so the next tap is the one that crosses 100.
		TapDotUntil(() => RandomSpawn.inst.Score.Value == 99);
		Assert.Null(Visible("LevelUp"));
		Tap("Dot");
		Assert.NotNull(Visible("LevelUp"));
		Assert.Contains("sound: LevelUp", Engine.Shown);
		Assert.Equal(200, LevelManager.inst.TempLev);
		Engine.Run(1.3f);
		Assert.Null(Visible("LevelUp"));
		// After the banner hides, its alpha is back at 1 for the next level up.
		Assert.Equal(1f, LevelManager.inst.TmLevelUp.color.a);
	}

	[Fact]
	public void PickupsAppearAboveScore25AwayFromTheDot()
	{
		Launch();
		StartPlay();
		GameObject pickup = null;
		// Taps the dot until any of the three pickups is visible, and keeps the first one found.
		TapDotUntil(() => (pickup = new[] { "Bomb", "ExtraScore", "SmallTime" }.Select(Visible).FirstOrDefault(g => g != null)) != null);
		Assert.True(RandomSpawn.inst.Score.Value > 25);
		// A pickup is never placed within 110 units of the dot.
		Assert.True(Vector3.Distance(pickup.transform.position, Visible("Dot").transform.position) >= 110);
	}

	[Fact]
	public void TheBombStopsPlayAndGameOverFollows1Point1SecondsLater()
	{
		Launch();
		StartPlay();
		TapDotUntil(() => Visible("Bomb") != null);
		Tap("Bomb");
		Assert.False(RandomSpawn.inst.isPlaying);
		Assert.Contains("vibrate", Engine.Shown);
		Assert.NotNull(Visible("BombFlash"));
		Assert.Null(Visible("Bomb"));
		// Game over comes between 1.0 and 1.2 seconds after the bomb; by then the flash is gone.
		Engine.Run(1f);
		Assert.Null(Visible("GameOverText"));
		Engine.Run(0.2f);
		Assert.NotNull(Visible("GameOverText"));
		Assert.Null(Visible("BombFlash"));
	}

	[Fact]
	public void TheExtraScorePickupAddsItsBonus()
	{
		Launch();
		StartPlay();
		TapDotUntil(() => Visible("ExtraScore") != null);
		int score = RandomSpawn.inst.Score.Value, bonus = RandomPowerUp.inst.ExtraScRand.Value;
		// The pickup shows its bonus as "+" and the number, e.g. "+5" for a bonus of 5.
		Assert.Equal("+" + bonus, Text("ExtraScore"));
		Tap("ExtraScore");
		Assert.Equal(score + bonus, RandomSpawn.inst.Score.Value);
		Assert.Equal((score + bonus).ToString(), Text("InScore"));
		Assert.Null(Visible("ExtraScore"));
	}

	[Fact]
	public void TheSmallTimePickupFreezesTheBarForItsSecondsThenPlayResumes()
	{
		Launch();
		StartPlay();
		TapDotUntil(() => Visible("SmallTime") != null);
		// KucukRand is read before the tap, since it holds the freeze length in seconds.
		int seconds = RandomPowerUp.inst.KucukRand;
		Tap("SmallTime");
		Assert.False(RandomSpawn.inst.isPlaying);
		Engine.Run(0.3f);
		float bar = RandomSpawn.inst.Sure.dimensions.y;
		// With seconds = 3, the bar is read at 0.3 s, is unchanged at 2.8 s, and play has resumed
		// by 3.1 s.
		Engine.Run(seconds - 0.5f);
		Assert.False(RandomSpawn.inst.isPlaying);
		Assert.Equal(bar, RandomSpawn.inst.Sure.dimensions.y);
		Engine.Run(0.3f);
		Assert.True(RandomSpawn.inst.isPlaying);
	}

	[Fact]
	public void TheExtraTimeBallRefillsTheBar()
	{
		Launch();
		StartPlay();
		// Ten taps send the ball, as in the dot test; Tap returns true only if the ball took the
		// tap.
		for (int i = 0; i < 10; i++)
			Tap("Dot");
		Engine.Run(1.5f);
		Assert.True(Tap("ExtraTimeBall"));
		Assert.False(RandomSpawn.inst.isPlaying);
		Assert.Contains("sound: ExtraTime", Engine.Shown);
		Engine.Run(0.5f);
		Assert.True(RandomSpawn.inst.isPlaying);
		// The refilled bar's height must end between 1030 and 1040.
		Assert.InRange(RandomSpawn.inst.Sure.dimensions.y, 1030f, 1040f);
		Assert.Null(Visible("ExtraTimeBall"));
	}

	[Fact]
	public void TheSoundToggleIsSavedAndNoSoundPlaysWhileOff()
	{
		Launch();
		// PlayGame(0) ends one game, so the Sound button is on screen to tap.
		PlayGame(0);
		Tap("Sound");
		Assert.Equal(0, PlayerPrefs.GetInt("Sound", 1));
		int before = Engine.Shown.Count;
		StartPlay();
		Tap("Dot");
		// Checks only the lines added since sound went off: no line starting with "sound:" may be
		// among them.
		Assert.DoesNotContain(Engine.Shown.Skip(before), l => l.StartsWith("sound:"));
		RunUntil(() => Visible("Sound") != null, 30);
		Tap("Sound");
		// Turning sound back on plays the menu sound at once.
		Assert.Equal("sound: MenuSes", Engine.Shown.Last());
	}

	[Fact]
	public void TheThemeToggleChangesTheColoursAndIsSaved()
	{
		Launch();
		PlayGame(0);
		// Before the toggle, the background's red channel is .94; after it, 0.
		Assert.Equal(.94f, Camera.main.backgroundColor.r);
		Tap("Invert");
		Assert.Equal(0f, Camera.main.backgroundColor.r);
		Assert.Equal(200 / 255f, GuiEngine.inst.L1.color.r);
		Assert.Equal(GuiEngine.inst.preSet_Siyah_Kirmizi, GuiEngine.inst.Progress_Kirmizi.color);
		Assert.Equal(GuiEngine.inst.preSet_Play_Siyah, GuiEngine.inst.Play2.color);
		Assert.Equal(0, PlayerPrefs.GetInt("isInvert", 1));
	}

	[Fact]
	public void StoreAndWebLinksOpenTheirUrls()
	{
		Launch();
		Tap("Rate");
		// A menu button plays its sound first, then opens its link, so both must be the last two
		// lines.
		Assert.Equal(new[] { "sound: MenuSes", "open url: https://itunes.apple.com/app/idYOUR_APP_ID" }, Engine.Shown.TakeLast(2));
		Tap("ValnenexApps");
		Tap("FinalGuit");
		Assert.Equal("open url: https://itunes.apple.com/app/final-guitar/idYOUR_APP_ID", Engine.Shown.Last());
		Tap("ValnenexClose");
		PlayGame(0);
		Tap("DevApps");
		Assert.Equal("open url: https://itunes.apple.com/artist/belnotor/idYOUR_ARTIST_ID", Engine.Shown.Last());
	}

	[Fact]
	public void OtherGamesAreListedFilteredCachedBadgedAndOpenTheirStorePage()
	{
		StartServer();
		Launch();
		Assert.Equal("1", Text("Badge"));
		// Only the one listed game's icon is cached as a PNG in Data.
		Assert.Equal(Path.Combine(Data, "colorrun.png"), Assert.Single(Directory.GetFiles(Data, "*.png")));
		Tap("OtherApps");
		Assert.NotNull(Visible("AppsWindow"));
		Assert.Null(Visible("Badge"));
		// Each game in the window is an object named "PolyApp_" followed by the game's name.
		Tap("PolyApp_Color Run");
		Assert.Equal("open url: https://play.google.com/store/apps/details?id=com.example.colorrun", Engine.Shown.Last());
		Tap("Close");
		Assert.Null(Visible("AppsWindow"));
	}

	[Fact]
	public void TheBadgeReturnsAtTheNextLaunchUntilTheGamesAreViewed()
	{
		StartServer();
		Launch();
		Application.Quit();
		Launch();
		// bdcount is 0 at the second launch, yet the badge still reads "1" until the games are
		// viewed.
		Assert.Equal(0, PolyApps.inst.bdcount);
		Assert.Equal("1", Text("Badge"));
		Tap("OtherApps");
		Application.Quit();
		Launch();
		Assert.Null(Visible("Badge"));
		// After the games are viewed, the badge stays hidden at the next launch while the button
		// still takes taps.
		Assert.True(Tap("OtherApps"));
	}

	[Fact]
	public void WithTheServerDownTheOtherGamesButtonIsGreyedWithNoBadge()
	{
		Launch();
		// With no server the button's collider is off, so Scene.Tap refuses the tap and returns
		// false.
		Assert.False(Tap("OtherApps"));
		Assert.Equal(0.5f, Visible("OtherApps").GetComponent<TextMeshPro>().color.a);
		Assert.Null(Visible("Badge"));
	}

	[Fact]
	public void AnalyticsPostsTheSessionAtLaunchACustomEventAndCountsLaunches()
	{
		StartServer();
		Launch();
		string session = WaitFor("/pga/r ");
		// The session post carries the app ID set in the scene, the device ID saved under PGA_dID,
		// and a launch count of 1.
		Assert.Contains("\"_appid\":\"dottap-android\",\"_did\":\"" + PlayerPrefs.GetString("PGA_dID") + "\",\"_app_launch\":\"1\"", session);
		Assert.Contains("\"_resolution\":\"640x1136\"", session);
		PolyAnalytics.inst.RecordEvent("Shared", "12");
		Assert.Contains("\"EventName\":\"Shared\",\"EventValue\":\"12\"", WaitFor("/pga/e "));
		Application.Quit();
		Launch();
		// The second launch posts the same device ID with the launch count at 2.
		Assert.Contains("\"_did\":\"" + PlayerPrefs.GetString("PGA_dID") + "\"", WaitFor("\"_app_launch\":\"2\""));
	}

	[Fact]
	public void AdsShowTheBannerAndTheInterstitialAfterGameOverThenRequestAnotherAndTheHouseAdOpensAndCloses()
	{
		Launch();
		Assert.Contains("ad: banner shown", Engine.Shown);
		PlayGame(0);
		int shown = Engine.Shown.IndexOf("ad: interstitial shown, closed by the user");
		// Right after an interstitial is closed, another is loaded.
		Assert.Equal("ad: interstitial loaded", Engine.Shown[shown + 1]);
		PolyPlatform.inst.RemoveAdMobBanner();
		Assert.Equal("ad: banner hidden", Engine.Shown.Last());
		Tap("ValnenexApps");
		Assert.NotNull(Visible("ValnenexAd"));
		Tap("ValnenexClose");
		Assert.Null(Visible("ValnenexAd"));
	}

	[Fact]
	public void AFailedInterstitialLoadIsRetried15SecondsLater()
	{
		// With no network, the banner is never shown and the first interstitial load fails.
		Application.internetReachability = NetworkReachability.NotReachable;
		Launch();
		Assert.DoesNotContain("ad: banner shown", Engine.Shown);
		// 14.4 s after Launch returns, exactly one load has failed; the retry falls between 14.4
		// and 14.6 s.
		Engine.Run(14.4f);
		Assert.Single(Engine.Shown, "ad: interstitial failed to load");
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Engine.Run(0.2f);
		Assert.Equal("ad: interstitial loaded", Engine.Shown.Last());
	}

	[Fact]
	public void LeaderboardAndAchievementScreensShowWhatWasReported()
	{
		Launch();
		PlayGame(10);
		Tap("GameCenter");
		Assert.Equal("leaderboard screen LEADERBOARD_1_ID: best 10", Engine.Shown.Last());
		Tap("Achievements");
		// Both played-game achievements were reported once each by the one game played.
		Assert.Equal("achievements screen: ACHIEVEMENT_PLAYED_GAME_1_ID 1, ACHIEVEMENT_PLAYED_GAME_2_ID 1", Engine.Shown.Last());
	}

	[Fact]
	public void ShareWritesAScreenshotThenSharesItASecondLaterWithTheScore()
	{
		Launch();
		PlayGame(3);
		Tap("Share");
		// Share's last line names the screenshot's path after the "screenshot: " prefix.
		string path = Engine.Shown.Last().Substring("screenshot: ".Length);
		Assert.Equal(Data, Path.GetDirectoryName(path));
		Assert.Equal(137, File.ReadAllBytes(path)[0]);
		Engine.Run(1f);
		// A second after the screenshot, the share sheet lists the app name, the score line with
		// the store link, and the same path.
		Assert.Equal("share sheet: Dot Tap High Score | I just scored 3 points in Dot Tap! https://play.google.com/store/apps/details?id=com.example.dottap | " + path, Engine.Shown.Last());
	}

	[Fact]
	public void TheBackKeyTwiceWithin0Point8SecondsSavesAndQuitsButOnceDoesNot()
	{
		Launch();
		Engine.PressKey(KeyCode.Escape);
		// A second passes, so the next press is outside the 0.8-second window and counts as a
		// first press.
		Engine.Run(1f);
		Engine.PressKey(KeyCode.Escape);
		Assert.False(Engine.HasQuit);
		// This press comes within 0.8 seconds of the one before, so the game saves its prefs to
		// PlayerPrefs.json and quits.
		Engine.PressKey(KeyCode.Escape);
		Assert.True(Engine.HasQuit);
		Assert.True(File.Exists(Path.Combine(Data, "PlayerPrefs.json")));
	}

	[Fact]
	public void PerPlatformValuesComeFromTheRunningPlatformAndEdition()
	{
		Launch();
		PolyPlatform.inst.CustomVars.Add(new PGVariableItem { VariableName = "url" });
		PolyPlatform.inst.CustomVars[0].VarItems.Add(new PGVariableBase { Platform = RuntimePlatform.IPhonePlayer, Value = "ios" });
		PolyPlatform.inst.CustomVars[0].VarItems.Add(new PGVariableBase { Platform = RuntimePlatform.Android, Value = "android" });
		// The running platform is Android, so its entry wins; an unknown name gives "".
		Assert.Equal("android", PolyPlatform.inst.GetCustomVar("url"));
		Assert.Equal("", PolyPlatform.inst.GetCustomVar("none"));

		var vars = new GameObject("Vars", typeof(UniPlatformVariables)).GetComponent<UniPlatformVariables>();
		Assert.Equal("", vars.GetValue("ads"));
		vars.Keys.Add(new UPVariableItem { VariableName = "ads" });
		vars.Keys[0].VarItems.Add(new UPVariableBase { Platform = eUniPlatform.Android, Edition = eUniEdition.Paid, Value = "none" });
		vars.Keys[0].VarItems.Add(new UPVariableBase { Platform = eUniPlatform.Android, Edition = eUniEdition.All, Value = "banner" });
		vars.Keys.Add(new UPVariableItem { VariableName = "ads" });
		vars.Keys[1].VarItems.Add(new UPVariableBase { Platform = eUniPlatform.iOS, Edition = eUniEdition.All, Value = "later" });
		vars.SetPlatform(eUniPlatform.Android, eUniEdition.Free);
		// Asked for Free on Android, the entry marked All answers.
		Assert.Equal("banner", vars.GetValue<string>("ads"));
		// The test expects the Paid entry to answer a request for All, as it is the first Android
		// entry.
		Assert.Equal("none", vars.GetValue("ads", eUniPlatform.Android, eUniEdition.All));
		// The test expects "" for iOS, since the iOS entry sits under a second key of the same
		// name.
		Assert.Equal("", vars.GetValue("ads", eUniPlatform.iOS, eUniEdition.Free));
		Assert.Equal("", vars.GetValue("unknown"));
	}

	[Fact]
	public void ThePlatformTransformUtilMovesItsTransformOnlyOnItsPlatform()
	{
		var target = new GameObject("Target").transform;
		target.localPosition = new Vector3(1, 2, 0);
		System.Func<RuntimePlatform, ePlatformTransformActions, GameObject> util = (platform, action) =>
		{
			var g = new GameObject("Util");
			g.SetActive(false);
			var u = g.AddComponent<PGPlatformTransformUtil>();
			u.Platform = platform;
			u.TR = target;
			u.action = action;
			u.Vector = new Vector3(10, 0, 0);
			g.SetActive(true);
			return g;
		};
		// A util for another platform leaves the target at x = 1.
		util(RuntimePlatform.IPhonePlayer, ePlatformTransformActions.Set);
		Assert.Equal(1f, target.localPosition.x);
		util(RuntimePlatform.Android, ePlatformTransformActions.Set);
		Assert.Equal(new Vector3(10, 0, 0), target.localPosition);
		// Add applies on each enable: Set leaves x at 10, two enables of the Add util make 10 + 10
		// + 10 = 30, then Sub takes 10 away, leaving 20.
		var add = util(RuntimePlatform.Android, ePlatformTransformActions.Add);
		add.SetActive(false);
		add.SetActive(true);
		Assert.Equal(30f, target.localPosition.x);
		util(RuntimePlatform.Android, ePlatformTransformActions.Sub);
		Assert.Equal(20f, target.localPosition.x);
	}

	[Fact]
	public void CheckAppInstalledAsksTheDevice()
	{
		Launch();
		Assert.False(PolyPlatform.inst.CheckAppInstalled("", "com.example.colorrun"));
		// The package is added only for this check; finally clears the list so later tests see no
		// installed apps.
		AndroidJavaObject.InstalledPackages.Add("com.example.colorrun");
		try
		{
			Assert.True(PolyPlatform.inst.CheckAppInstalled("", "com.example.colorrun"));
		}
		finally
		{
			AndroidJavaObject.InstalledPackages.Clear();
		}
	}

	[Fact]
	public void PolyPlatformExampleShowsTheGameServicesState()
	{
		Launch();
		new GameObject("Example", typeof(PolyPlatformExample));
		// One step lets the example draw its GUI, which shows a single label reading "True".
		Engine.Step();
		Assert.Equal(new[] { "True" }, GUI.Labels);
	}

	[Fact]
	public void MenuReturnsToTheFirstScreen()
	{
		Launch();
		PlayGame(0);
		Tap("Menu");
		Assert.NotNull(Visible("Play"));
		Assert.False(RandomSpawn.inst.isPlaying);
		Assert.Null(Visible("SureBar"));
	}
}
