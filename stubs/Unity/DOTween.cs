// Stand-in for the DOTween library (DG.Tweening): tweens that interpolate on the engine's
// simulated frames and call OnComplete at their end.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
	public class Tween
	{
		internal float duration, elapsed;
		internal Action start;
		internal Action<float> apply;
		internal Action onComplete;
		internal bool started, killed;

		public Tween OnComplete(Action action)
		{
			onComplete = action;
			return this;
		}

		internal void Complete()
		{
			if (!started)
				start();
			apply(1f);
			killed = true;
			if (onComplete != null)
				onComplete();
		}
	}

	public class Tweener : Tween { }

	public static class DOTween
	{
		internal static readonly List<Tween> tweens = new List<Tween>();

		public static Tweener To(Func<Vector2> getter, Action<Vector2> setter, Vector2 endValue, float duration)
		{
			// Values move linearly here, while DOTween eases by default (OutQuad), so midway
			// values differ; start and end values match.
			return Add(getter, setter, endValue, duration, (a, b, k) => new Vector2(a.x + (b.x - a.x) * k, a.y + (b.y - a.y) * k));
		}

		public static Tweener To(Func<Color> getter, Action<Color> setter, Color endValue, float duration)
		{
			return Add(getter, setter, endValue, duration, (a, b, k) => new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k));
		}

		/// <summary>The start value is read at the tween's first frame.</summary>
		internal static Tweener Add<T>(Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
		{
			T from = default(T);
			var t = new Tweener { duration = duration };
			t.start = () => { t.started = true; from = getter(); };
			t.apply = k => setter(k >= 1f ? endValue : lerp(from, endValue, k));
			tweens.Add(t);
			return t;
		}

		internal static void Update(float deltaTime)
		{
			foreach (var t in tweens.ToList())
			{
				if (t.killed)
					continue;
				if (!t.started)
					t.start();
				t.elapsed += deltaTime;
				if (t.elapsed >= t.duration)
					t.Complete();
				else
					t.apply(t.elapsed / t.duration);
			}
			tweens.RemoveAll(t => t.killed);
		}
	}

	public static class TweenExtensions
	{
		/// <summary>Safe on null; with complete, the tween jumps to its end and calls OnComplete.</summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t == null || t.killed)
				return;
			if (complete)
				t.Complete();
			t.killed = true;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			// snapping is ignored in this stub; in DOTween true rounds the tweened values to whole
			// numbers.
			return DOTween.Add(() => target.position, v => target.position = v, endValue, duration, (a, b, k) => a + (b - a) * k);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return DOTween.Add(() => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration, (a, b, k) => a + (b - a) * k);
		}
	}
}
