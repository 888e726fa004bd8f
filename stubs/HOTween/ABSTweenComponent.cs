// Stands in for HOTween's ABSTweenComponent: the base of Tweener and Sequence that HOTween advances each frame.
namespace Holoville.HOTween
{
	public abstract class ABSTweenComponent
	{
		internal UpdateType updateType = UpdateType.Update;
		internal float elapsed;
		internal bool finished;

		// Advances by dt seconds; true once it has finished (completed, or dropped).
		internal abstract bool Step(float dt);

		// Stops this component's tweens of the target without completing them; returns how many.
		internal abstract int Kill(object target);
	}
}
