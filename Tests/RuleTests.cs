/*
 * Checks single game rules directly on a launched scene: the level reached from a best score, the
 * time bar's height for several screen sizes, which entries of the served other-games list
 * survive, which achievements each score reports, and the Pack and UnPack encoding. Each test sets
 * a value or screen size and calls the rule's method itself, then compares the resulting fields,
 * texts or shown lines.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the features rest on: levels, the bar's height, the other-games filter, achievements, packing.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void LevelContStartsFromTheBestScoresLevel()
	{
		Launch();
		// Set after Launch, so LevelCont reads 250 rather than any best score loaded at start.
		RandomSpawn.inst.Nhs.Value = 250;
		LevelManager.inst.LevelCont();
		Assert.Equal(3, LevelManager.inst.Lev.Value);
		Assert.Equal(199, RandomSpawn.inst.Score.Value);
		Assert.Equal(300, LevelManager.inst.TempLev);
		Assert.Equal(20, RandomSpawn.inst.Artan);
		Assert.Equal("Level 3", RandomSpawn.inst.PreLevel.text);
		Assert.Equal(3, RandomSpawn.inst.GetDValueInt(PlayerPrefs.GetString("Lev")));
	}

	[Theory]
	[InlineData(768, 1024, 870)]
	[InlineData(600, 923, 864)]
	[InlineData(620, 1000, 930)]
	[InlineData(600, 1000, 966)]
	[InlineData(5895, 10000, 993)]
	[InlineData(700, 1000, 1040)]
	public void TheTimeBarsHeightFollowsTheScreenAspect(int width, int height, float bar)
	{
		Launch();
		// Screen size changes after Launch, so Aspects is called again to recompute the bar for
		// it.
		Screen.width = width;
		Screen.height = height;
		RandomSpawn.inst.Aspects();
		Assert.Equal(bar, RandomSpawn.inst.Sure.dimensions.y);
	}

	[Fact]
	public void TheOtherGamesListDropsThisGameAndOtherPlatformsAndCountsIconsThatFailed()
	{
		// This new folder has no imgs subfolder, so the server answers 404 for every icon.
		string folder = Directory.CreateDirectory(Path.Combine(Data, "list")).FullName;
		string own = "{\"PolyID_iOS\":\"x\",\"PolyID_Android\":\"dottap-android\",\"iOS\":\"1\",\"Android\":\"1\",\"AppName\":\"Own\",\"IconURL\":\"own\",\"iOSAppID\":\"1\",\"AndroidBundID\":\"a.own\",\"OrderID\":1,\"LastUpdate\":\"2026-01-01 00:00:00\"}";
		string iosOnly = own.Replace("dottap-android", "ios-only").Replace("\"Android\":\"1\"", "\"Android\":\"0\"");
		string androidOnly = own.Replace("dottap-android", "android-only").Replace("\"iOS\":\"1\"", "\"iOS\":\"0\"").Replace("\"a.own\"", "null").Replace("\"Own\"", "\"Droid\"");
		File.WriteAllText(Path.Combine(folder, "polyapps.json"), "[" + own + "," + iosOnly + "," + androidOnly + "]");
		StartServer(folder);
		Launch();
		var app = Assert.Single(PolyApps.inst.PolyAppList);
		Assert.Equal("Droid", app.AppName);
		Assert.Equal("", app.AndroidBundID);
		Assert.Equal(new System.DateTime(2026, 1, 1), app.LastUpdate);
		Assert.Equal("1", Text("Badge"));

		// The server reads the file at each request, so the relaunch sees only the game's own
		// entry.
		File.WriteAllText(Path.Combine(folder, "polyapps.json"), "[" + own + "]");
		Launch();
		Assert.Empty(PolyApps.inst.PolyAppList);
		Assert.False(Tap("OtherApps"));
	}

	[Theory]
	[InlineData(9, "")]
	[InlineData(10, "PLAYED_GAME_1 PLAYED_GAME_2")]
	[InlineData(500, "500_POINTS PLAYED_GAME_1 PLAYED_GAME_2")]
	[InlineData(1000, "500_POINTS 750_POINTS PLAYED_GAME_1 PLAYED_GAME_2")]
	[InlineData(1001, "500_POINTS 750_POINTS OVER_1000_POINTS PLAYED_GAME_1 PLAYED_GAME_2")]
	public void AchievementsAreReportedFromTheirThresholds(int score, string achievements)
	{
		Launch();
		int before = Engine.Shown.Count;
		RandomSpawn.inst.AchievementController(score);
		// Keeps only the second word of each line shown by the call, so ACHIEVEMENT_500_POINTS_ID:
		// becomes 500_POINTS.
		var reported = Engine.Shown.Skip(before).Select(l => l.Split(' ')[1].Replace("ACHIEVEMENT_", "").Replace("_ID:", ""));
		Assert.Equal(achievements, string.Join(" ", reported));
	}

	[Fact]
	public void PackIsBase64ThenRot13AndUnPackReversesIt()
	{
		// hi is aGk= in base64, and rot13 turns each letter: a to n, G to T, k to x.
		Assert.Equal("nTx=", PolyAnalytics.Pack("hi"));
		Assert.Equal("{\"ad\":\"Çiğdem\"}", PolyAnalytics.UnPack(PolyAnalytics.Pack("{\"ad\":\"Çiğdem\"}")));
	}
}
