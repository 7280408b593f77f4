/*
 * A tap on the bomb stops play, plays the camera animation and bomb sound, parks the bomb at a
 * fixed point, and shows BombCol for 1.1 seconds before the game ends.
 */
using UnityEngine;

public class Bomba : MonoBehaviour
{
    public Animation Kamera;

    void OnFingerDown(FingerDownEvent e)
    {
        Patlat();
    }

    void Patlat()
    {
	
		Handheld.Vibrate ();
        RandomSpawn.inst.isPlaying = false;
        Kamera.Play();
        AudioManager.inst.BombA();
        gameObject.transform.position = new Vector3(-1157f, -134f, 180f);
        RandomSpawn.inst.BombCol.SetActive(true);
        // Invoke finds the method by its name string, so renaming GameOverB stops this call.
        Invoke("GameOverB", 1.1f);
        
    }

    void GameOverB()
    {
        RandomSpawn.inst.BombCol.SetActive(false);
        RandomSpawn.inst.GameOver();
    }
}
