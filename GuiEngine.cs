/*
 * Restores the saved invert and sound settings at startup and recolors the camera background,
 * sprites, texts and progress bars for a light or dark look. It also shows or hides the menu
 * buttons as one group and opens store pages after the menu sound. The invert flag is saved under
 * "isInvert", and the sound flag under "Sound", a key shared with AudioManager.
 */
using UnityEngine;
public class GuiEngine : MonoBehaviour
{
    public tk2dSprite SoundOn;
    public tk2dSprite SoundOff;
    public tk2dUIToggleButton SoundToogle;

    public TMPro.TextMeshPro L1;
    public TMPro.TextMeshPro L2;
    public TMPro.TextMeshPro L3;
    public TMPro.TextMeshPro L4;
    public TMPro.TextMeshPro L5;
    public TMPro.TextMeshPro L6;
    public TMPro.TextMeshPro L7;
    public TMPro.TextMeshPro L8;
    public TMPro.TextMeshPro L9;
    public TMPro.TextMeshPro L10;

    public Material MainTop;
    public GameObject GOSound;
    public GameObject GOInvert;
    public bool isInvert = false;
    public int Inverted;
    public tk2dUIToggleButton Aktif;

    public GameObject GOOtherApps;
    public GameObject Rate;
    public GameObject GOValnenexApps;
    public GameObject GOGameCent;
    public GameObject GOShare;
    public GameObject GOAchiv;

    public Camera Kamera;


    public tk2dBaseSprite Progress_Kirmizi;
    public tk2dBaseSprite Progress_Mavi;

    public Color preSet_Beyaz_Kirmizi;
    public Color preSet_Beyaz_Mavi;
    public Color preSet_Siyah_Kirmizi;
    public Color preSet_Siyah_Mavi;

    public Color preSet_Play_Siyah;
    public Color preSet_Play_Beyaz;

    public TMPro.TextMeshPro Play1;
    public TMPro.TextMeshPro Play2;

    public static GuiEngine inst = null;

    void Awake()
    {
        inst = this;

        // Asks the engine to render at 60 frames per second for the whole app.
        Application.targetFrameRate = 60;

        // A missing key defaults to 1, so a first launch uses the light palette.
        isInvert = PlayerPrefs.GetInt("isInvert", 1) == 1 ? true : false;
        Aktif.IsOn = isInvert;

        // Applies the colors now, so they match the restored flag before the first frame.
        Invert();

        // Relies on AudioManager's Awake having already set inst; sound also defaults to on when
        // the key is missing.
        AudioManager.inst.SoundOnOff = (PlayerPrefs.GetInt("Sound", 1)) == 1;
        SoundToogle.IsOn = AudioManager.inst.SoundOnOff;

        // Once the Kere count is above zero, the sound and invert buttons are shown from the
        // start.
        if (PlayerPrefs.GetInt("Kere", 0) > 0)
        {
            GOSound.SetActive(true);
            GOInvert.SetActive(true);
        }
    }


    public void WritePreference()
    {
        AudioManager.inst.MenuSes();
        // Flips the flag, saves it and reapplies the palette in that order, so the stored value
        // matches what is on screen.
        isInvert = !isInvert;

        PlayerPrefs.SetInt("isInvert", isInvert ? 1 : 0);

        Invert();
    }

    /// <summary>
    /// Both branches set the same targets, so a new themed element must be added to each. L3 is set
    /// by neither, and in each palette L9 takes the opposite shade to the other texts.
    /// </summary>
    public void Invert()
    {
        if (isInvert)
        {
            Kamera.backgroundColor = (new Color(.94f, .94f, .94f));
            //Top
            SoundOn.color = (new Color(0, 0f, 0));
            SoundOff.color = (new Color(0, 0f, 0));
            // MainTop is a Material, so this recolors every renderer that shares it.
            MainTop.color = (new Color(0f, 0f, 0));
            //Skor
            Color32 BLK = new Color32(0, 0, 0, 255);
            L1.color = BLK;
            L2.color = BLK;
            //Level
            L4.color = BLK;
            //Bomba
            L5.color = BLK;
            //Yeni Toplar
            L6.color = BLK;

            L7.color = BLK;
            //Slow Motion
            L8.color = BLK;
            //high Score
            L9.color = (new Color32(255, 255, 255, 255));
            //Level Message
            L10.color = BLK;

            // Progress bar colors come from inspector presets, one pair per palette.
            Progress_Kirmizi.color = preSet_Beyaz_Kirmizi;
            Progress_Mavi.color = preSet_Beyaz_Mavi;


            Play1.color = preSet_Play_Beyaz;
            Play2.color = preSet_Play_Beyaz;
        }
        else
        {
            Kamera.backgroundColor = (new Color(0f, 0f, 0f));
            //Top
            SoundOn.color = (new Color(.7f, .7f, .7f));
            SoundOff.color = (new Color(.7f, .7f, .7f));
            MainTop.color = (new Color(0.7f, 0.7f, .7f));
            //Skor
            Color32 WHT = new Color32(200, 200, 200, 255);
            L1.color = WHT;
            L2.color = WHT;
            //Level
            L4.color = WHT;
            //Bomba
            L5.color = WHT;
            //Yeni Toplar
            L6.color = WHT;
            L7.color = WHT;
            //Slow Motion
            L8.color = WHT;
            //high Score
            L9.color = new Color32(0, 0, 0, 255);
            //Level Message
            L10.color = WHT;

            Progress_Kirmizi.color = preSet_Siyah_Kirmizi;
            Progress_Mavi.color = preSet_Siyah_Mavi;


            Play1.color = preSet_Play_Siyah;
            Play2.color = preSet_Play_Siyah;
        }
    }

    /// <summary>
    /// EnableGui and DisableGui toggle the same eight objects; keep both lists in step when adding
    /// a button.
    /// </summary>
    public void EnableGui()
    {
        GOSound.SetActive(true);
        GOOtherApps.SetActive(true);
        GOValnenexApps.SetActive(true);
        GOGameCent.SetActive(true);
        GOShare.SetActive(true);
        GOAchiv.SetActive(true);
        GOInvert.SetActive(true);
        Rate.SetActive(true);
    }
    public void DisableGui()
    {
        GOSound.SetActive(false);
        GOOtherApps.SetActive(false);
        GOValnenexApps.SetActive(false);
        GOGameCent.SetActive(false);
        GOShare.SetActive(false);
        GOAchiv.SetActive(false);
        GOInvert.SetActive(false);
        Rate.SetActive(false);
    }

    /// <summary>
    /// Each store button plays the menu sound first and then hands the link to the operating
    /// system.
    /// </summary>
    public void FinalGuit()
    {
        AudioManager.inst.MenuSes();
        Application.OpenURL("https://itunes.apple.com/app/final-guitar/idYOUR_APP_ID");
    }

    public void OtherApp()
    {
        AudioManager.inst.MenuSes();
        Application.OpenURL("https://itunes.apple.com/artist/belnotor/idYOUR_ARTIST_ID");
    }
    public void RateUs()
    {
        AudioManager.inst.MenuSes();
        Application.OpenURL("https://itunes.apple.com/app/idYOUR_APP_ID");
    }
}
