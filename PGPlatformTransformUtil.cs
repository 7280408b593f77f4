/*
 * Offsets a target transform by a configured vector when the component is enabled, but only on the
 * chosen platform, setting, adding or subtracting it in local or world space.
 */
using UnityEngine;
using DG.Tweening;
public class PGPlatformTransformUtil : MonoBehaviour {
	public RuntimePlatform Platform;
    public Transform TR;
    public ePlatformTransformActions action;
    public Vector3 Vector;
    public bool isLocal = true;
    /// <summary>
    /// Runs on every enable, so Add and Sub stack: enabling twice with Vector (0,1,0) raises TR by
    /// 2.
    /// </summary>
    void OnEnable()
    {
        if (Application.platform == Platform && TR != null)
            UpdateTR();
    }
    void UpdateTR()
    {
        switch (action)
        {
            case ePlatformTransformActions.Set:
                if (isLocal)
                    TR.localPosition = Vector;
                else
                    TR.position = Vector;
                break;
            case ePlatformTransformActions.Add:
                if (isLocal)
                    TR.localPosition += Vector;
                else
                    TR.position += Vector;
                break;
            case ePlatformTransformActions.Sub:
                if (isLocal)
                    TR.localPosition -= Vector;
                else
                    TR.position -= Vector;
                break;
            // Other action values leave TR unchanged.
            default:
                break;
        }
    }
}
