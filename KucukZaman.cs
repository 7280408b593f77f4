/*
 * A tap adds time through RandomSpawn, parks all power-ups and plays its sound.
 */
using UnityEngine;

public class KucukZaman : MonoBehaviour
{

    void OnFingerDown(FingerDownEvent e)
    {
        Kzaman();
    }

    void Kzaman()
    {
        RandomSpawn.inst.KucukZamanEkle();
        RandomPowerUp.inst.ResetPowerUps();
        AudioManager.inst.KucukZamanA();
    }
}
