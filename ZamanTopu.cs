/*
 * A finger press refills the time bar through RandomSpawn, plays a sound, kills the ExtraZaman
 * tween and moves this object to a fixed point.
 */
using DG.Tweening;
using UnityEngine;

public class ZamanTopu : MonoBehaviour
{
	private void OnFingerDown(FingerDownEvent e)
	{
		ZKazan();
	}

	private void ZKazan()
	{
		RandomSpawn.inst.ExtraZamanKazan();
		AudioManager.inst.ExtraTime();
		if(ExtraZaman.inst.dur != null)
		{
			ExtraZaman.inst.dur.Kill(false);
		}
		transform.DOMove(new Vector3(-1255f, -444f, 0f), 0f, false);
	}
}
