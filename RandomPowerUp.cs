/*
 * Places at most one power-up per PowerUp call at a random screen point kept away from
 * RandomSpawn's Dot. ResetPowerUps parks them all again, and the tap scripts call it after a
 * pickup. Dummy acts as a scratch transform that carries the chosen point to whichever object gets
 * placed.
 */
using System;
using UnityEngine;

public class RandomPowerUp : MonoBehaviour
{

    public static RandomPowerUp inst = null;

    public GameObject ExtraScore;
    public TMPro.TextMeshPro ExtraScoreText;
    public GameObject KucukTime;
    public TMPro.TextMeshPro KucukTimeText;
    public GameObject Bomba;


    public int PwrKullan;


    public PGInt ExtraScRand = new PGInt(0);
    public int KucukRand;

    public Transform Dummy;
    void Awake()
    {
        inst = this;
    }


    public void PowerUp()
    {
        bool retry = true;
        while (retry)
        {
            retry = false;
            // Nothing spawns until the score exceeds 25; below that, the loop ends after one pass.
            if (RandomSpawn.inst.Score.Value > 25)
            {
                // Integer Range excludes the top, giving 1–24, and only 1–5 go further: about a 5
                // in 24 chance per pass.
                PwrKullan = UnityEngine.Random.Range(1, 25);
                if (PwrKullan <= 5)
                {

                    // Keeps the point inside the inner 80% of the viewport before converting it to
                    // world space.
                    float x = UnityEngine.Random.Range(0.1f, 0.9f);
                    float y = (UnityEngine.Random.Range(0.1f, 0.9f));
                    Vector3 position = new Vector3(x, y, 0);
                    position = Camera.main.ViewportToWorldPoint(position);

                    Dummy.transform.position = new Vector3(position.x, position.y, 180);
                    float distance = Vector3.Distance(Dummy.transform.position, RandomSpawn.inst.Dot.transform.position);

                    // When the point is too close to Dot, the whole roll restarts, so the retry
                    // can pick no power-up at all.
                    if (distance < 110)
                    {
                        retry = true;
                        continue;
                    }

                    // 1 and 4 give a bomb, 2 gives extra score and 3 gives extra time; 5 matches
                    // no case and places nothing.
                    switch (PwrKullan)
                    {
                        case (1):
                            Bomba_();
                            break;
                        case (2):
                            ExtraScore_();
                            break;
                        case (3):
                            KucukTime_();
                            break;
                        case (4):
                            Bomba_();
                            break;
                    }
                }
            }
        }
    }
    void Bomba_()
    {
        Bomba.transform.position = new Vector3(Dummy.position.x, Dummy.position.y, Dummy.position.z);
    }
    void ExtraScore_()
    {
        // Yields 5–15, which ExtraScore adds to the score when the power-up is tapped.
        ExtraScRand.Value = (UnityEngine.Random.Range(5, 16));
        ExtraScoreText.text = "+" + ExtraScRand.Value;
        ExtraScore.transform.position = new Vector3(Dummy.position.x, Dummy.position.y, Dummy.position.z);
    }
    void KucukTime_()
    {
        KucukRand = (UnityEngine.Random.Range(1, 5));
        KucukTimeText.text = "+" + KucukRand;
        KucukTime.transform.position = new Vector3(Dummy.position.x, Dummy.position.y, Dummy.position.z);
    }

    public void ResetPowerUps()
    {
        Bomba.transform.position = new Vector3(-1276, -134, 180);
        ExtraScore.transform.position = new Vector3(-1421, -134, 180);
        KucukTime.transform.position = new Vector3(-1114, -299, 180);
    }
}
