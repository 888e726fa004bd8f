// Stands in for HOTween's Sequence: tweens inserted at set times, played together once Play is called.
using System;
using System.Collections.Generic;

namespace Holoville.HOTween
{
	public class Sequence : ABSTweenComponent
	{
		readonly List<float> times = new List<float>();
		readonly List<Tweener> items = new List<Tweener>();
		float duration;
		bool playing;

		public float Insert(float time, Tweener tweener)
		{
			HOTween.Remove(tweener);
			times.Add(time);
			items.Add(tweener);
			duration = Math.Max(duration, time + tweener.FullDuration);
			return duration;
		}

		public void Play()
		{
			if (playing)
				return;
			playing = true;
			HOTween.Add(this);
		}

		internal override bool Step(float dt)
		{
			elapsed += dt;
			bool done = true;
			for (int i = 0; i < items.Count; i++)
			{
				if (items[i].finished)
					continue;
				if (elapsed < times[i] || !items[i].GoTo(elapsed - times[i]))
					done = false;
			}
			finished = done;
			return done;
		}

		internal override int Kill(object target)
		{
			int count = 0;
			foreach (Tweener tweener in items)
				count += tweener.Kill(target);
			return count;
		}
	}
}
