// Stands in for HOTween's Tweener: tweens public fields or properties of one target by reflection, with its
// ease, loops and OnComplete.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public class Tweener : ABSTweenComponent
	{
		class Member
		{
			public PropertyInfo propertyInfo;
			public FieldInfo fieldInfo;
			public object value, start, end;
			public bool isRelative;

			public Type Type { get { return propertyInfo != null ? propertyInfo.PropertyType : fieldInfo.FieldType; } }
		}

		readonly object target;
		readonly float duration;
		readonly TweenParms parms;
		readonly bool isFrom;
		readonly List<Member> members = new List<Member>();
		bool started;

		internal Tweener(object target, float duration, TweenParms parms, bool isFrom)
		{
			this.target = target;
			this.duration = duration;
			this.parms = parms;
			this.isFrom = isFrom;
			updateType = parms.updateType;
			foreach (TweenParms.PropParms prop in parms.props)
			{
				Member member = new Member { isRelative = prop.isRelative };
				member.propertyInfo = target.GetType().GetProperty(prop.name, BindingFlags.Public | BindingFlags.Instance);
				if (member.propertyInfo == null)
					member.fieldInfo = target.GetType().GetField(prop.name, BindingFlags.Public | BindingFlags.Instance);
				if (member.propertyInfo == null && member.fieldInfo == null)
				{
					Debug.Log("HOTween: " + target.GetType().Name + " has no public field or property " + prop.name);
					continue;
				}
				member.value = prop.endValue is IConvertible && member.Type.IsPrimitive ? Convert.ChangeType(prop.endValue, member.Type) : prop.endValue;
				members.Add(member);
			}
			if (isFrom)
			{
				Startup();
				Apply(0);
			}
		}

		internal float FullDuration { get { return parms.loops < 0 ? float.PositiveInfinity : duration * Math.Max(parms.loops, 1); } }

		internal override bool Step(float dt)
		{
			elapsed += dt;
			return GoTo(elapsed);
		}

		// Sets the members to where the tween is after the given time (loops included); true once it has finished.
		internal bool GoTo(float time)
		{
			if (target is UnityEngine.Object unityTarget && unityTarget == null)
			{
				finished = true;
				return true;
			}
			Startup();
			int loops = Math.Max(parms.loops, 1);
			bool complete = duration <= 0 || (parms.loops >= 0 && time >= duration * loops);
			int loop = complete ? loops - 1 : (int)(time / duration);
			float t = complete ? 1 : (time - loop * duration) / duration;
			if (loop % 2 == 1 && parms.loopType == LoopType.Yoyo)
				Apply(Ease(parms.easeType, 1 - t));
			else if (loop % 2 == 1 && parms.loopType == LoopType.YoyoInverse)
				Apply(1 - Ease(parms.easeType, t));
			else
				Apply(Ease(parms.easeType, t));
			if (complete)
			{
				finished = true;
				if (parms.onComplete != null)
					parms.onComplete();
			}
			return complete;
		}

		internal override int Kill(object target)
		{
			if (finished || this.target != target)
				return 0;
			finished = true;
			return 1;
		}

		// Reads the start values when the tween first runs (a From tween reads them when it is made).
		void Startup()
		{
			if (started)
				return;
			started = true;
			foreach (Member member in members)
			{
				object current = member.propertyInfo != null ? member.propertyInfo.GetValue(target, null) : member.fieldInfo.GetValue(target);
				object given = member.isRelative ? Add(current, member.value) : member.value;
				member.start = isFrom ? given : current;
				member.end = isFrom ? current : given;
			}
		}

		void Apply(float p)
		{
			foreach (Member member in members)
			{
				object value = Lerp(member.start, member.end, p);
				if (member.propertyInfo != null)
					member.propertyInfo.SetValue(target, value, null);
				else
					member.fieldInfo.SetValue(target, value);
			}
		}

		/// <summary>
		/// Only float, int, Vector3, Color and Quaternion values are blended in this stub, and any
		/// other type throws NotSupportedException; HOTween itself also tweens other types, such as
		/// Vector2, Rect and string.
		/// </summary>
		static object Lerp(object a, object b, float p)
		{
			if (a is float)
				return (float)a + ((float)b - (float)a) * p;
			if (a is int)
				return (int)Math.Round((int)a + ((int)b - (int)a) * (double)p);
			if (a is Vector3)
				return (Vector3)a + ((Vector3)b - (Vector3)a) * p;
			if (a is Color)
			{
				Color u = (Color)a, v = (Color)b;
				return new Color(u.r + (v.r - u.r) * p, u.g + (v.g - u.g) * p, u.b + (v.b - u.b) * p, u.a + (v.a - u.a) * p);
			}
			if (a is Quaternion)
			{
				// A normalized lerp along the shorter way, which also follows an ease past its end.
				Quaternion u = (Quaternion)a, v = (Quaternion)b;
				// This stub blends the four quaternion components, so a rotation never turns more
				// than half a circle. HOTween instead tweens a quaternion through its Euler
				// angles.
				float sign = Quaternion.Dot(u, v) < 0 ? -1 : 1;
				float x = u.x + (sign * v.x - u.x) * p, y = u.y + (sign * v.y - u.y) * p;
				float z = u.z + (sign * v.z - u.z) * p, w = u.w + (sign * v.w - u.w) * p;
				float length = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
				return new Quaternion(x / length, y / length, z / length, w / length);
			}
			throw new NotSupportedException("HOTween: cannot tween a " + a.GetType().Name);
		}

		static object Add(object a, object b)
		{
			if (a is float)
				return (float)a + (float)b;
			if (a is int)
				return (int)a + (int)b;
			if (a is Vector3)
				return (Vector3)a + (Vector3)b;
			if (a is Quaternion)
				return Quaternion.Euler(((Quaternion)a).eulerAngles + ((Quaternion)b).eulerAngles);
			throw new NotSupportedException("HOTween: cannot tween a " + a.GetType().Name + " relatively");
		}

		static float Ease(EaseType ease, float t)
		{
			const float back = 1.70158f;
			switch (ease)
			{
			case EaseType.Linear:
				return t;
			case EaseType.EaseInOutQuad:
				return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
			case EaseType.EaseInBack:
				return t * t * ((back + 1) * t - back);
			case EaseType.EaseOutBack:
				t -= 1;
				return t * t * ((back + 1) * t + back) + 1;
			case EaseType.EaseInExpo:
				return t == 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
			case EaseType.EaseOutBounce:
				if (t < 1 / 2.75f)
					return 7.5625f * t * t;
				if (t < 2 / 2.75f)
					return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
				if (t < 2.5f / 2.75f)
					return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
				return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
			default:
				return -t * (t - 2);
			}
		}
	}
}
