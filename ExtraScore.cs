/*
 * A tap adds the rolled bonus to the score and shows it, parks the power-ups, then checks for a
 * level-up.
 */
using UnityEngine;

public class ExtraScore : MonoBehaviour
{

    void OnFingerDown(FingerDownEvent e)
    {
        Kazan();
    }

    void Kazan()
    {
        RandomSpawn.inst.Score.Value += RandomPowerUp.inst.ExtraScRand.Value;
        RandomSpawn.inst.InScore.text = RandomSpawn.inst.Score.Value.ToString();


        RandomPowerUp.inst.ResetPowerUps();
        // Runs after the bonus is added, so the bonus itself can cross the level threshold.
        LevelManager.inst.LevelUp();
        AudioManager.inst.ExtraScoreA();
    }
}
