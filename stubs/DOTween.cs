// Stand-in for DOTween: scale, move, punch and colour tweens on scaled time, stepped by the engine stand-in each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public class Tween
	{
		internal static readonly List<Tween> All = new List<Tween>();
		internal Component _target;
		internal float _duration, _elapsed;
		internal Action<float> _apply;
		internal Action _onComplete;
		internal bool _paused;

		public Tween OnComplete(Action action)
		{
			_onComplete = action;
			return this;
		}

		internal static void Step(float deltaTime)
		{
			foreach (var tween in All.ToList().Where(t => !t._paused))
			{
				if (!tween._target)
				{
					All.Remove(tween);
					continue;
				}
				tween._elapsed += deltaTime;
				// Progress is linear in elapsed time here, while DOTween eases with OutQuad unless
				// told otherwise.
				tween._apply(Math.Min(1, tween._elapsed / tween._duration));
				if (tween._elapsed >= tween._duration)
				{
					All.Remove(tween);
					tween._onComplete?.Invoke();
				}
			}
		}
	}

	public static class ShortcutExtensions
	{
		private static Tween To(Component target, float duration, Action<float> apply)
		{
			var tween = new Tween { _target = target, _duration = duration, _apply = apply };
			Tween.All.Add(tween);
			return tween;
		}

		public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
		{
			var start = target.localScale;
			return To(target, duration, t => target.localScale = start + (endValue - start) * t);
		}

		public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
		{
			var start = target.position;
			return To(target, duration, t => target.position = start + (endValue - start) * t);
		}

		public static Tween DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato)
		{
			var start = target.localScale;
			return To(target, duration, t => target.localScale = start + punch * (float)(Math.Sin(t * vibrato * Math.PI) * (1 - t)));
		}

		public static Tween DOColor(this Graphic target, Color endValue, float duration)
		{
			var start = target.color;
			return To(target, duration, t => target.color = Color.Lerp(start, endValue, t));
		}

		public static int DOPause(this Component target)
		{
			var tweens = Tween.All.Where(t => ReferenceEquals(t._target, target)).ToList();
			tweens.ForEach(t => t._paused = true);
			return tweens.Count;
		}
	}
}
