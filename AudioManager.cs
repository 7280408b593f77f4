/*
 * Holds one AudioSource per game sound and plays each only while SoundOnOff is true, so every play
 * method does nothing when muted. The toggle is saved under the "Sound" key, which GuiEngine reads
 * back at startup, and other scripts reach the manager through the static inst.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public AudioSource MenuSes_;
	public AudioSource Nokta_;
	public AudioSource TimeBar_;
	public AudioSource ExtraTimeBar_;
	public AudioSource ExtraTime_;
	public AudioSource GameOver_;
	public AudioSource NewHighScore_;
	public AudioSource Bomb_;
	public AudioSource KucukZaman_;
	public AudioSource ExtraScore_;
	public AudioSource LevelUp_;

	public bool SoundOnOff = true;

	/// <summary>
	/// Assigned in Awake; if several managers wake, the last one wins.
	/// </summary>
	public static AudioManager inst = null;

	void Awake()
	{
		inst = this;
	}

	public void Sound()
	{
		SoundOnOff = !SoundOnOff;

		PlayerPrefs.SetInt("Sound", SoundOnOff ? 1 : 0);

		// Played after the flip, so the click is heard when sound is turned on but not when it is
		// turned off.
		MenuSes();
	}

	public void MenuSes()
	{
		if (SoundOnOff)
		{
			MenuSes_.Play();
		}
	}

	public void Nokta()
	{
		if (SoundOnOff)
		{
			Nokta_.Play();
		}
	}

	public void TimeBar()
	{
		if (SoundOnOff)
		{
			TimeBar_.Play();
		}
	}

	public void ExtraTimeBar()
	{
		if (SoundOnOff)
		{
			ExtraTimeBar_.Play();
		}
	}

	public void ExtraTime()
	{
		if (SoundOnOff)
		{
			ExtraTime_.Play();
		}
	}
	public void GameOverAud()
	{
		if (SoundOnOff)
		{
			GameOver_.Play();
		}
	}
	public void NewHighScoreA()
	{
		if (SoundOnOff)
		{
			NewHighScore_.Play();
		}
	}
	public void BombA()
	{
		if (SoundOnOff)
		{
			Bomb_.Play();
		}
	}
	public void KucukZamanA()
	{
		if (SoundOnOff)
		{
			KucukZaman_.Play();
		}
	}
	public void ExtraScoreA()
	{
		if (SoundOnOff)
		{
			ExtraScore_.Play();
		}
	}
	public void LevelUpA()
	{
		if (SoundOnOff)
		{
			LevelUp_.Play();
		}
	}
}
