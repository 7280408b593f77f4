/*
 * Controls a button (_sprite) and a numeric badge announcing new apps. PolyApps calls Check after
 * parsing and after icon downloads; Check shows the badge with the number of icons queued this
 * run, or, when none, with the count stored from an earlier run unless the apps have been viewed
 * since. AppsViewed, called when the app window opens, stops the animation, stores the viewed flag
 * and hides the badge. Disabling the button lowers its alpha to 0.5 and turns off its collider so
 * taps are not received.
 */
using UnityEngine;


public class PolyAppsNewsController : MonoBehaviour
{
    public static PolyAppsNewsController inst = null;
    public GameObject bdg;
    public TMPro.TextMeshPro tmBdg;
    public TMPro.TextMeshPro _sprite;
    GameObject _g;

    void Awake()
    {
        inst = this;
        _g = gameObject;
    }
    void OnDestroy()
    {
        inst = null;
        _g = null;
    }

    public void DisableSprite()
    {
        _sprite.color = _sprite.color.PGColorNewAlpha(0.5f);
        _sprite.collider.enabled = false;
    }
    public void EnableSprite()
    {
        _sprite.color = _sprite.color.PGColorNewAlpha(1f);
        _sprite.collider.enabled = true;
    }
    public void FixRot()
    {
        _sprite.transform.localEulerAngles = Vector3.zero;
    }

    public void Check()
    {
        // This early hide is not final: with an empty list, bdcount 0, AppsViewed 0 and AppsprvCnt
        // 3, the next branch shows the badge with "3".
        if (PolyApps.inst.PolyAppList.Count == 0)
        {
            bdg.SetActive(false);
            DisableSprite();
        }

        int appCount = PolyApps.inst.bdcount;
        if (appCount == 0)
        {
            int greenBeeViewed = PlayerPrefs.GetInt("AppsViewed", 0);
            // The default is 0 here, since this branch runs only when appCount is 0.
            int prvCount = PlayerPrefs.GetInt("AppsprvCnt", appCount);
            if ((greenBeeViewed == 0) && (prvCount > 0))
            {
                bdg.SetActive(true);
                EnableSprite();
                tmBdg.text = prvCount.ToString();
                StartAnimate();
            }
            else if (PolyApps.inst.PolyAppList.Count > 0)
            {
                bdg.SetActive(false);
                EnableSprite();
            }
            else
            {
                bdg.SetActive(false);
                DisableSprite();
            }
        }
        else
        {
            EnableSprite();
            bdg.SetActive(true);
            tmBdg.text = appCount.ToString();
            StartAnimate();
            // Storing the count and clearing the viewed flag keeps the badge showing on later
            // launches until AppsViewed sets the flag.
            PlayerPrefs.SetInt("AppsprvCnt", appCount);
            PlayerPrefs.SetInt("AppsViewed", 0);
        }
    }

    public void DisableMessage()
    {
        bdg.SetActive(false);
        DisableSprite();
    }

    void StartAnimate()
    {
        // Plays the legacy Animation component on the button; AppsViewed stops it and resets the
        // rotation.
        _sprite.animation.Play();
    }

    public void AppsViewed()
    {
        _sprite.transform.localEulerAngles = Vector3.zero;
        _sprite.animation.Stop();
        PlayerPrefs.SetInt("AppsViewed", 1);
        bdg.SetActive(false);
    }
}
