/*
 * Draws a label showing PolyPlatform.inst.isConnectedToGameServices; needs an awake PolyPlatform
 * instance.
 */
using UnityEngine;

public class PolyPlatformExample : MonoBehaviour
{
    void OnGUI()
    { 
        GUI.Label(new Rect(10, 10, 100, 50), PolyPlatform.inst.isConnectedToGameServices.ToString());
        if (GUI.Button(new Rect(10, 70, 100, 100), "show"))
        {
        }
    }
}
