/*
 * A tap parks all power-ups, runs RandomSpawn's Yenile step and plays the point sound.
 */
using UnityEngine;

public class Destroy : MonoBehaviour
{

    void OnFingerDown(FingerDownEvent e)
    {
        Yenile();
    }

    void Yenile()
    {
        RandomPowerUp.inst.ResetPowerUps();
        RandomSpawn.inst.Yenile();
        AudioManager.inst.Nokta();
    }
}
