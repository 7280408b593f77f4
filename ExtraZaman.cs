/*
 * Launches ExtraTop from one of eight anchor transforms toward a different anchor chosen at
 * random. ExtraGonder rolls the start, snaps ExtraTop there with z set to 0, and calls the
 * matching per-anchor method. That method rolls a destination from its own fixed list and starts a
 * DOTween move lasting hiz seconds. The tween is kept in dur, and the last rolls stay in Extra and
 * Hedef.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class ExtraZaman : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake for access from other scripts; if several wake, the last one wins.
    /// </summary>
    public static ExtraZaman inst = null;

    public Transform SolUst;
    public Transform OrtaUst;
    public Transform SagUst;
    public Transform SagOrta;
    public Transform SolOrta;
    public Transform SagAlt;
    public Transform OrtaAlt;
    public Transform SolAlt;
    public GameObject ExtraTop;
    /// <summary>
    /// Duration in seconds passed to every DOMove, so each path takes the same time and longer
    /// paths are covered faster.
    /// </summary>
    public float hiz;
    public int Extra;
    public int Hedef;

    /// <summary>
    /// Holds the tween from the most recent launch only.
    /// </summary>
    public Tweener dur;
    
    void Awake()
    {
        inst = this;
    }

    public void ExtraGonder()
    {
        // Integer Range excludes its upper bound, giving 1–8, one per case below, so every roll
        // places the object.
        Extra = (UnityEngine.Random.Range(1, 9));

        switch (Extra)
        {
            case (1):
                // Only x and y come from the anchor and z is forced to 0, while the DOMove targets
                // below use each anchor's full position, including its z.
                ExtraTop.transform.position = new Vector3(SolUst.transform.position.x, SolUst.transform.position.y, 0);
                SolUst_();
                break;
            case (2):
                ExtraTop.transform.position = new Vector3(OrtaUst.transform.position.x, OrtaUst.transform.position.y, 0);
                OrtaUst_();
                break;
            case (3):
                ExtraTop.transform.position = new Vector3(SagUst.transform.position.x, SagUst.transform.position.y, 0);
                SagUst_();
                break;
            case (4):
                ExtraTop.transform.position = new Vector3(SagOrta.transform.position.x, SagOrta.transform.position.y, 0);
                SagOrta_();
                break;
            case (5):
                ExtraTop.transform.position = new Vector3(SolOrta.transform.position.x, SolOrta.transform.position.y, 0);
                SolOrta_();
                break;
            case (6):
                ExtraTop.transform.position = new Vector3(SagAlt.transform.position.x, SagAlt.transform.position.y, 0);
                SagAlt_();
                break;
            case (7):
                ExtraTop.transform.position = new Vector3(OrtaAlt.transform.position.x, OrtaAlt.transform.position.y, 0);
                OrtaAlt_();
                break;
            case (8):
                ExtraTop.transform.position = new Vector3(SolAlt.transform.position.x, SolAlt.transform.position.y, 0);
                SolAlt_();
                break;
        }        
    }

    /// <summary>
    /// Each Range upper bound here and below is one past the last case, so every roll matches a
    /// case and a tween always starts.
    /// </summary>
    void SolUst_()
    {
        // SolUst_, SagUst_, SagAlt_ and SolAlt_ roll 1–3 and pick among three targets; the other
        // four roll 1–5 over five. No list contains its own start anchor, so the object always
        // travels.
        Hedef = (UnityEngine.Random.Range(1, 4));
        switch (Hedef)
        {
            case (1):
                // The move starts from ExtraTop's current position, which is the anchor
                // ExtraGonder has just set.
                dur = ExtraTop.transform.DOMove(SagAlt.position, hiz);
                break;
            case (2):
                dur = ExtraTop.transform.DOMove(SagOrta.position, hiz);
                break;
            case (3):
                dur = ExtraTop.transform.DOMove(OrtaAlt.position, hiz);
                break;
        }
    }
    void OrtaUst_()
    {
        // Five targets, each with a one-in-five chance.
        Hedef = (UnityEngine.Random.Range(1, 6));
        switch (Hedef)
        {
            case (1):
                dur = ExtraTop.transform.DOMove(SagAlt.position, hiz);
                break;
            case (2):
                dur = ExtraTop.transform.DOMove(SagOrta.position, hiz);
                break;
            case (3):
                dur = ExtraTop.transform.DOMove(OrtaAlt.position, hiz);
                break;
            case (4):
                dur = ExtraTop.transform.DOMove(SolAlt.position, hiz);
                break;
            case (5):
                dur = ExtraTop.transform.DOMove(SolOrta.position, hiz);
                break;
        }
    }
    /// <summary>
    /// Mirror of SolUst_: the same three-way roll with the Sol and Sag targets swapped.
    /// </summary>
    void SagUst_()
    {
        Hedef = (UnityEngine.Random.Range(1, 4));
        switch (Hedef)
        {
            case (1):
                dur = ExtraTop.transform.DOMove(SolAlt.position, hiz);
                break;
            case (2):
                dur = ExtraTop.transform.DOMove(SolOrta.position, hiz);
                break;
            case (3):
                dur = ExtraTop.transform.DOMove(OrtaAlt.position, hiz);
                break;
        }
    }
    /// <summary>
    /// Mirror of SolOrta_ with the Sol and Sag targets swapped.
    /// </summary>
    void SagOrta_()
    {
        Hedef = (UnityEngine.Random.Range(1, 6));
        switch (Hedef)
        {
            case (1):
                dur = ExtraTop.transform.DOMove(SolAlt.position, hiz);
                break;
            case (2):
                dur = ExtraTop.transform.DOMove(SolOrta.position, hiz);
                break;
            case (3):
                dur = ExtraTop.transform.DOMove(OrtaAlt.position, hiz);
                break;
            case (4):
                dur = ExtraTop.transform.DOMove(SolUst.position, hiz);
                break;
            case (5):
                dur = ExtraTop.transform.DOMove(OrtaUst.position, hiz);
                break;
        }
    }
    void SolOrta_()
    {
        Hedef = (UnityEngine.Random.Range(1, 6));
        switch (Hedef)
        {
            case (1):
                dur = ExtraTop.transform.DOMove(SagAlt.position, hiz);
                break;
            case (2):
                dur = ExtraTop.transform.DOMove(SagOrta.position, hiz);
                break;
            case (3):
                dur = ExtraTop.transform.DOMove(OrtaAlt.position, hiz);
                break;
            case (4):
                dur = ExtraTop.transform.DOMove(SagUst.position, hiz);
                break;
            case (5):
                dur = ExtraTop.transform.DOMove(OrtaUst.position, hiz);
                break;
        }
    }
    /// <summary>
    /// Mirror of SolAlt_ with the Sol and Sag targets swapped.
    /// </summary>
    void SagAlt_()
    {
        Hedef = (UnityEngine.Random.Range(1, 4));
        switch (Hedef)
        {

            case (1):
                dur = ExtraTop.transform.DOMove(SolUst.position, hiz);
                break;
            case (2):
                dur = ExtraTop.transform.DOMove(SolOrta.position, hiz);
                break;
            case (3):
                dur = ExtraTop.transform.DOMove(OrtaUst.position, hiz);
                break;
        }
    }
    /// <summary>
    /// Unlike the paired methods, this list draws targets from both the Sol and Sag sides.
    /// </summary>
    void OrtaAlt_()
    {
        Hedef = (UnityEngine.Random.Range(1, 6));
        switch (Hedef)
        {
            case (1):
                dur = ExtraTop.transform.DOMove(SolUst.position, hiz);
                break;
            case (2):
                dur = ExtraTop.transform.DOMove(SagOrta.position, hiz);
                break;
            case (3):
                dur = ExtraTop.transform.DOMove(SolOrta.position, hiz);
                break;
            case (4):
                dur = ExtraTop.transform.DOMove(SagUst.position, hiz);
                break;
            case (5):
                dur = ExtraTop.transform.DOMove(OrtaUst.position, hiz);
                break;
        }
    }
    void SolAlt_()
    {
        Hedef = (UnityEngine.Random.Range(1, 4));
        switch (Hedef)
        {
            case (1):
                dur = ExtraTop.transform.DOMove(SagUst.position, hiz);
                break;
            case (2):
                dur = ExtraTop.transform.DOMove(SagOrta.position, hiz);
                break;
            case (3):
                dur = ExtraTop.transform.DOMove(OrtaUst.position, hiz);
                break;
        }
    }
}
