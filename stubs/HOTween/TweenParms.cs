// Stands in for HOTween's TweenParms: the fluent settings of one tween (properties, ease, loops, update type, OnComplete).
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class TweenParms
	{
		internal class PropParms
		{
			public string name;
			public object endValue;
			public bool isRelative;
		}

		internal readonly List<PropParms> props = new List<PropParms>();
		internal EaseType easeType = EaseType.EaseOutQuad;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Holoville.HOTween.UpdateType updateType = Holoville.HOTween.UpdateType.Update;
		internal TweenDelegate.TweenCallback onComplete;

		public TweenParms Prop(string propName, object endValue)
		{
			return Prop(propName, endValue, false);
		}

		public TweenParms Prop(string propName, object endValue, bool isRelative)
		{
			props.Add(new PropParms { name = propName, endValue = endValue, isRelative = isRelative });
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			this.easeType = easeType;
			return this;
		}

		public TweenParms Loops(int loops, LoopType loopType)
		{
			this.loops = loops;
			this.loopType = loopType;
			return this;
		}

		public TweenParms UpdateType(UpdateType updateType)
		{
			this.updateType = updateType;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback function)
		{
			onComplete = function;
			return this;
		}
	}
}
