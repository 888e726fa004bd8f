// Stands in for HOTween's static class HOTween: To, From and Kill, and the update that advances every running
// tween or sequence on each engine frame.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
	public static class HOTween
	{
		static readonly List<ABSTweenComponent> running = new List<ABSTweenComponent>();
		// Like HOTween's own object, it survives scene loads; Engine.Reset destroys it, and that drops every tween.
		static GameObject holder;

		public static Tweener To(object target, float duration, string propName, object endValue)
		{
			return To(target, duration, new TweenParms().Prop(propName, endValue));
		}

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			Tweener tweener = new Tweener(target, duration, parms, false);
			Add(tweener);
			return tweener;
		}

		// Sets the given values now and tweens back to the current ones.
		public static Tweener From(object target, float duration, TweenParms parms)
		{
			Tweener tweener = new Tweener(target, duration, parms, true);
			Add(tweener);
			return tweener;
		}

		// Stops every tween of the target, also inside sequences, without completing it.
		public static int Kill(object target)
		{
			int count = 0;
			foreach (ABSTweenComponent tween in running.ToArray())
				count += tween.Kill(target);
			return count;
		}

		internal static void Add(ABSTweenComponent tween)
		{
			if (holder == null)
			{
				running.Clear();
				holder = new GameObject();
				holder.name = "HOTween";
				Object.DontDestroyOnLoad(holder);
				Engine.Frame -= Update;
				Engine.Frame += Update;
			}
			running.Add(tween);
		}

		internal static void Remove(ABSTweenComponent tween)
		{
			running.Remove(tween);
		}

		static void Update()
		{
			if (holder == null)
			{
				running.Clear();
				return;
			}
			foreach (ABSTweenComponent tween in running.ToArray())
			{
				if (!tween.finished && !tween.Step(tween.updateType == UpdateType.TimeScaleIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime))
					continue;
				running.Remove(tween);
			}
		}
	}
}
