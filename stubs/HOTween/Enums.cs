// Stands in for HOTween's enums EaseType, LoopType and UpdateType (the values the project names, plus the defaults).
namespace Holoville.HOTween
{
	public enum EaseType { Linear, EaseOutQuad, EaseInOutQuad, EaseInBack, EaseOutBack, EaseInExpo, EaseOutBounce }

	public enum LoopType { Restart, Yoyo, YoyoInverse }

	public enum UpdateType { Update, TimeScaleIndependentUpdate }
}
