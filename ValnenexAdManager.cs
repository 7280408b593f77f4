/*
 * Shows or hides the assigned ad object by setting its active state.
 */
using UnityEngine;

public class ValnenexAdManager : MonoBehaviour
{
    public GameObject GOValnenexAd;
    public void ValnenexAdOn()
    {
        GOValnenexAd.SetActive(true);
    }
    public void ValnenexAdOff()
    {
        GOValnenexAd.SetActive(false);
    }
}
