/*
 * Runs a timed tapping round: Awake restores the play count and the encrypted best score and
 * level, Starter shows the tutorial or a 3-2-1 countdown, and while isPlaying is set, Update
 * drains the Sure bar until it empties and ends the round. Each Yenile call scores a point, moves
 * Dot to a random viewport spot and tops the bar up, while ExtraSure fills toward an ExtraZaman
 * trigger. KucukZamanEkle and ExtraZamanKazan pause the drain for a while. GameOver saves the play
 * count, then OyunArasi, two seconds later, stores a new best, reports to PolyPlatform and shows
 * the results.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using DG.Tweening;

public class RandomSpawn : MonoBehaviour
{
	public GameObject BombCol;
	public GameObject GOLogo;
	public int s;
	public GameObject Tutorial;
	public GameObject BuyukZamanTopu;
	public GameObject SureBar;
	public GameObject ExtraSureBar;
	public tk2dSlicedSprite ExtraSure;
	public GameObject Play;
	public GameObject PlayAgain;
	public GameObject GOScore;
	public TextMeshPro Score_;
	public GameObject GOGameOver;
	public TextMeshPro HighScore_;
	public GameObject GONewHighScore;
	public GameObject GONewOk;
	public Animation NewHs;
	public tk2dCamera Cam;
	public tk2dSlicedSprite Sure;
	public TextMeshPro InScore;
	public GameObject PreCountGO;
	public TextMeshPro PreCount;
	public GameObject PreLevelGO;
	public GameObject Get100Points;
	public TextMeshPro PreLevel;
	public float ZamanKlinlik;
	public GameObject Dot;
	public int xc;
	public int precount;
	public PGInt Score = new PGInt(0);
	public PGInt Nhs = new PGInt(0);
	public PGInt Lev = new PGInt(0);
	public int Artan;
	public int Reset;
	public int Yeni;
	public int Hs;
	public int MainSure;
	public int Kere;
	private float Gen;
	public bool isPlaying;
	public int[] rnd;
	private string srnd;
	public bool Fail;
	public bool KzamanOn;
	public int Ktime;
	public float ReklamYeri;
	public bool Zkazan;
	public int Ttime;
	/// <summary>
	/// Set in Awake so other scripts reach this object through RandomSpawn.inst.
	/// </summary>
	public static RandomSpawn inst = null;

	void Awake()
	{
		RandomSpawn.inst = this;
		Aspects();
		Yeni = PlayerPrefs.GetInt("Yeni");
		// The key string must be built before any encrypted value below is read.
		SetRnd();
		Kere = PlayerPrefs.GetInt("Kere", 0);
		Hs = PlayerPrefs.GetInt("Hs", 0);
		// When no encrypted best exists, a positive plain "Hs" int seeds Nhs; otherwise Nhs keeps
		// its initial 0.
		string storedBest = PlayerPrefs.GetString("Nhs");
		if(string.IsNullOrEmpty(storedBest))
		{
			if(Hs > 0)
			{
				Nhs.Value = Hs;
			}
		}
		else
		{
			Nhs.Value = GetDValueInt(storedBest);
		}
		LevelManager.inst.LevelCont();
		InScore.text = "Tap";
		// A missing "Lev" string starts the player at level 1.
		string storedLevel = PlayerPrefs.GetString("Lev");
		if(string.IsNullOrEmpty(storedLevel))
		{
			Lev.Value = 1;
		}
		else
		{
			Lev.Value = GetDValueInt(storedLevel);
		}
	}

	void Start()
	{
		PolyPlatform.inst.CreateAdMobBanner(true);
	}

	public void SetRnd()
	{
		// Each int in rnd becomes one char of the key used by the four encrypt and decrypt
		// helpers.
		srnd = string.Empty;
		for(int i = 0; i < rnd.Length; i++)
		{
			srnd += (char)rnd[i];
		}
	}

	public string SetEValue(int s)
	{
		return PGUtils.DES_Encrypt(s.ToString(), srnd);
	}

	/// <summary>
	/// int.Parse throws if the decrypted text is not an integer.
	/// </summary>
	public int GetDValueInt(string s)
	{
		return int.Parse(PGUtils.DES_Decrypt(s, srnd));
	}

	public string SetEValue(string s)
	{
		return PGUtils.DES_Encrypt(s, srnd);
	}

	public string GetDValue(string s)
	{
		return PGUtils.DES_Decrypt(s, srnd);
	}

	/// <summary>
	/// Picks the full bar height Gen by screen aspect minus ReklamYeri and resets Sure to it. Bands
	/// are tested in order, so a later match wins, and an aspect in no band leaves Gen unchanged.
	/// For a 9:16 screen, aspect 0.5625 is below 0.565, so Gen becomes 1140 - ReklamYeri.
	/// </summary>
	public void Aspects()
	{
		float aspect = Camera.main.aspect;
		if(aspect >= 0.74f)
		{
			Gen = 970f - ReklamYeri;
		}
		Sure.dimensions = new Vector2(ZamanKlinlik, Gen);
		if(aspect > 0.627f && aspect < 0.67f)
		{
			Gen = 964f - ReklamYeri;
		}
		Sure.dimensions = new Vector2(ZamanKlinlik, Gen);
		if(aspect > 0.61f && aspect < 0.627f)
		{
			Gen = 1030f - ReklamYeri;
		}
		Sure.dimensions = new Vector2(ZamanKlinlik, Gen);
		if(aspect > 0.589f && aspect < 0.61f)
		{
			Gen = 1066f - ReklamYeri;
		}
		Sure.dimensions = new Vector2(ZamanKlinlik, Gen);
		if(aspect > 0.58f && aspect < 0.59f)
		{
			Gen = 1093f - ReklamYeri;
		}
		Sure.dimensions = new Vector2(ZamanKlinlik, Gen);
		if(aspect < 0.565f)
		{
			Gen = 1140f - ReklamYeri;
		}
		Sure.dimensions = new Vector2(ZamanKlinlik, Gen);
	}

	void Update()
	{
		if(isPlaying)
		{
			// Drains Gen / MainSure per second, so a full bar empties in MainSure seconds; with
			// Gen 970 and MainSure 10 that is 97 units each second.
			Sure.dimensions = new Vector2(ZamanKlinlik, Sure.dimensions.y - Time.deltaTime * (Gen / MainSure));
			if(Sure.dimensions.y <= 0f)
			{
				PlayerPrefs.SetInt("Yeni", 1);
				GameOver();
				AudioManager.inst.GameOverAud();
			}
		}
	}

	public void KucukZamanEkle()
	{
		// Stopping the old timer before adding KucukRand makes repeated pickups extend one
		// countdown instead of running two; coroutines started by string can only be stopped by
		// that name.
		StopCoroutine("_Countdown");
		Ktime += RandomPowerUp.inst.KucukRand;
		isPlaying = false;
		KzamanOn = true;
		StartCoroutine("_Countdown");
	}

	private IEnumerator _Countdown()
	{
		// Ticks once per second; when Ktime reaches 0 the drain resumes through DevamEt.
		while(Ktime >= 0)
		{
			yield return new WaitForSeconds(1f);
			Ktime--;
			if(Ktime <= 0)
			{
				DevamEt();
				break;
			}
		}
	}

	public void DevamEt()
	{
		KzamanOn = false;
		isPlaying = true;
	}

	public void Yenile()
	{
		Score.Value++;
		// The extra bar grows by Gen / Artan per point, so with Artan 5 it fills in five points.
		float extraHeight = ExtraSure.dimensions.y + Gen / Artan;
		LevelManager.inst.LevelUp();
		if(Score.Value >= 1)
		{
			DOTween.To(() => ExtraSure.dimensions, delegate(Vector2 j)
			{
				ExtraSure.dimensions = j;
			}, new Vector2(ZamanKlinlik, extraHeight), 0.01f);
		}
		float x = Random.Range(0.1f, 0.9f);
		float y = Random.Range(0.1f, 0.85f);
		Vector2 position = new Vector2(x, y);
		position = Camera.main.ViewportToWorldPoint(position);
		// Each point adds Gen / 25 to the time bar, about 38.8 for Gen 970; this is skipped while
		// the refill tween from ExtraZamanKazan runs.
		float sureHeight = Sure.dimensions.y + Gen / 25f;
		if(!Zkazan)
		{
			DOTween.To(() => Sure.dimensions, delegate(Vector2 r)
			{
				Sure.dimensions = r;
			}, new Vector2(ZamanKlinlik, sureHeight), 0.2f);
		}
		Dot.transform.position = new Vector3(position.x, position.y, 180f);
		RandomPowerUp.inst.PowerUp();
		InScore.text = Score.Value.ToString();
		Reset++;
		// Once Reset reaches Artan, the extra bar empties, ExtraZaman fires, and Artan grows by
		// one, so each later cycle needs one more point.
		if(Reset >= Artan)
		{
			DOTween.To(() => ExtraSure.dimensions, delegate(Vector2 h)
			{
				ExtraSure.dimensions = h;
			}, new Vector2(ZamanKlinlik, 0f), 0.01f);
			Artan++;
			Reset = 0;
			ExtraZaman.inst.ExtraGonder();
			AudioManager.inst.ExtraTimeBar();
		}
	}

	public void Starter()
	{
		// Kere counts finished rounds, so the tutorial shows until more than one round has ended.
		if(Kere <= 1)
		{
			Tutorial.SetActive(true);
			Play.SetActive(false);
			GONewOk.SetActive(false);
			GONewHighScore.SetActive(false);
			PlayAgain.SetActive(false);
			GOScore.SetActive(false);
			GuiEngine.inst.DisableGui();
			Play.SetActive(false);
			GOLogo.SetActive(false);
		}
		else
		{
			StartPreCount();
		}
	}

	public void StartPreCount()
	{
		if(Nhs.Value < 100)
		{
			Get100Points.SetActive(true);
		}
		LevelManager.inst.LevelCont();
		AudioManager.inst.MenuSes();
		// Set to -1 so the Yenile call inside Oyun brings Reset to 0 before real taps count.
		Reset = -1;
		ExtraSure.dimensions = new Vector2(ZamanKlinlik, 0f);
		Aspects();
		Tutorial.SetActive(false);
		GONewOk.SetActive(false);
		GONewHighScore.SetActive(false);
		PlayAgain.SetActive(false);
		GOScore.SetActive(false);
		GuiEngine.inst.DisableGui();
		Play.SetActive(false);
		GOLogo.SetActive(false);
		precount = 3;
		PreCount.text = precount.ToString();
		PreCountGO.SetActive(true);
		PreLevelGO.SetActive(true);
		StartCoroutine(_precount());
	}

	/// <summary>
	/// Shows 3, 2, 1 and GO! 0.6 seconds apart; after the fourth wait precount is -1, the loop
	/// breaks and Oyun starts the round about 2.4 seconds in.
	/// </summary>
	private IEnumerator _precount()
	{
		while(precount > -1)
		{
			PreCount.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
			PreCount.transform.DOScale(1f, 0.3f);
			yield return new WaitForSeconds(0.6f);
			precount--;
			if(precount < 0)
			{
				break;
			}
			if(precount > 0)
			{
				PreCount.text = precount.ToString();
			}
			else
			{
				PreCount.text = "GO!";
			}
		}
		Oyun();
	}

	public void ExtraZamanGonder()
	{
	}

	public void ExtraZamanKazan()
	{
		// Zkazan blocks the bar tween in Yenile while this one fills Sure to Gen over half a
		// second; on completion the drain resumes only if no KucukZamanEkle pause is running.
		Zkazan = true;
		isPlaying = false;
		AudioManager.inst.TimeBar();
		DOTween.To(() => Sure.dimensions, delegate(Vector2 x)
		{
			Sure.dimensions = x;
		}, new Vector2(ZamanKlinlik, Gen), 0.5f).OnComplete(delegate
		{
			Zkazan = false;
			if(!KzamanOn)
			{
				isPlaying = true;
			}
		});
	}

	public void Oyun()
	{
		SureBar.SetActive(true);
		ExtraSureBar.SetActive(true);
		PreCountGO.SetActive(false);
		PreLevelGO.SetActive(false);
		isPlaying = true;
		Get100Points.SetActive(false);
		// This first Yenile places Dot and adds one to Score; the label is then reset to "Tap".
		Yenile();
		ExtraSure.dimensions = new Vector2(ZamanKlinlik, 0f);
		InScore.text = "Tap";
	}

	public void GameOver()
	{
		// Pre-increment, so the saved count includes this round.
		PlayerPrefs.SetInt("Kere", ++Kere);
		PlayerPrefs.Save();
		GuiEngine.inst.Invert();
		ExtraZaman.inst.dur.Kill(true);
		BuyukZamanTopu.transform.position = new Vector3(-1255f, -444f, 180f);
		Dot.transform.position = new Vector3(-1157f, -134f, 180f);
		RandomPowerUp.inst.ResetPowerUps();
		GOGameOver.SetActive(true);
		isPlaying = false;
		SureBar.SetActive(false);
		InScore.text = "Tap";
		ExtraSureBar.SetActive(false);
		// OyunArasi shows the results two seconds later.
		Invoke("OyunArasi", 2f);
	}

	public void OyunArasi()
	{
		// Only a strictly higher score is saved, encrypted, and announced.
		if(Score.Value > Nhs.Value)
		{
			PlayerPrefs.SetString("Nhs", SetEValue(Score.Value));
			PlayerPrefs.Save();
			Nhs.Value = Score.Value;
			GONewHighScore.SetActive(true);
			GONewOk.SetActive(true);
			NewHs.Play();
			AudioManager.inst.NewHighScoreA();
		}
		PolyAnalytics.inst.RecordGamePlayed(Score.Value);
		// Zero scores are not sent to the leaderboard.
		if(Score.Value > 0)
		{
			PolyPlatform.inst.ReportScoreWithID(PolyPlatform.inst.ANDROID_LEADERBOARD_1_ID, Score.Value);
		}
		PolyPlatform.inst.Score = Score.Value;
		AchievementController(Score.Value);
		GOGameOver.SetActive(false);
		Score_.text = Score.Value.ToString();
		GuiEngine.inst.EnableGui();
		Play.SetActive(false);
		PlayAgain.SetActive(true);
		GOScore.SetActive(true);
		isPlaying = false;
		SureBar.SetActive(false);
		InScore.text = "Tap";
		ExtraSureBar.SetActive(false);
		HighScore_.text = Nhs.Value.ToString();
		PolyPlatform.inst.ShowAdmobFullScreenIfReady();
		LevelManager.inst.LevelCont();
	}

	public void Menu()
	{
		Play.SetActive(true);
		isPlaying = false;
		SureBar.SetActive(false);
		InScore.text = "Tap";
		ExtraSureBar.SetActive(false);
	}

	/// <summary>
	/// Thresholds stack: 800 unlocks both the 500 and 750 achievements, 1000 itself misses the
	/// over-1000 one, and any score of 10 or more bumps both played-game counters.
	/// </summary>
	public void AchievementController(int Score)
	{
		if(Score >= 500)
		{
			Unlock_Achi500Points();
		}
		if(Score >= 750)
		{
			Unlock_Achi750Points();
		}
		if(Score > 1000)
		{
			Unlock_AchiOver1000Points();
		}
		if(Score >= 10)
		{
			Achi_PlayedGame();
		}
	}

	public void Unlock_Achi500Points()
	{
		PolyPlatform.inst.ReportProgress("ACHIEVEMENT_500_POINTS_ID", 100.0);
	}

	public void Unlock_Achi750Points()
	{
		PolyPlatform.inst.ReportProgress("ACHIEVEMENT_750_POINTS_ID", 100.0);
	}

	public void Unlock_AchiOver1000Points()
	{
		PolyPlatform.inst.ReportProgress("ACHIEVEMENT_OVER_1000_POINTS_ID", 100.0);
	}

	public void Achi_PlayedGame()
	{
		PolyPlatform.inst.ReportProgressInc("ACHIEVEMENT_PLAYED_GAME_1_ID", 1.0);
		PolyPlatform.inst.ReportProgressInc("ACHIEVEMENT_PLAYED_GAME_2_ID", 1.0);
	}

	public void ShowPolyApps()
	{
		PolyAppsNewsController.inst.AppsViewed();
		PolyAppGUIManager.inst.Open();
	}
}
