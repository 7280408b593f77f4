/*
 * Derives the starting level from RandomSpawn's Nhs value. The level then rises by one each time
 * the score reaches the next multiple of 100, and a fading level-up message flashes.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class LevelManager : MonoBehaviour
{

    public TMPro.TextMeshPro Level;

    public PGInt Lev = new PGInt(0);
    public int TempLev;

    public TMPro.TextMeshPro TmLevelUp;
    public GameObject GOLevelUp;

    public static LevelManager inst = null;
    void Awake()
    {
        inst = this;
    }

    public void LevelCont()
    {
        // Example: an Nhs of 250 truncates to 2, giving Lev 3, TempLev 300, Score 199 and Artan
        // 20.
        float lev = RandomSpawn.inst.Nhs.Value / 100;

        int Lev2 = Convert.ToInt32(Math.Truncate(lev));
        Lev.Value = Lev2 + 1;
        TempLev = Lev.Value * 100;
        RandomSpawn.inst.Score.Value = (Lev2) * 100 - 1;
        PlayerPrefs.SetString("Lev", RandomSpawn.inst.SetEValue(Lev.Value));

        Level.text = "Level " + Lev.Value.ToString();
        RandomSpawn.inst.PreLevel.text = "Level " + Lev.Value.ToString();

        RandomSpawn.inst.Artan = 10 + (Lev2 * 5);
    }

    public void LevelUp()
    {
        if (RandomSpawn.inst.Score.Value >= TempLev)
        {
            AudioManager.inst.LevelUpA();

            // The threshold rises by only 100 per call, so a score that jumps past several
            // thresholds levels up once.
            TempLev += 100;
            GOLevelUp.SetActive(true);
            DOTween.To(() => TmLevelUp.color, x => TmLevelUp.color = x, new Color32(100, 100, 100, 0), 1.2f).OnComplete(
                () =>
                {
                    GOLevelUp.SetActive(false);
                    // A zero-duration tween snaps the alpha back to full, so the next level-up
                    // message starts opaque.
                    DOTween.To(() => TmLevelUp.color, x => TmLevelUp.color = x, new Color32(100, 100, 100, 255), 0f);
                });
        }
    }
}
