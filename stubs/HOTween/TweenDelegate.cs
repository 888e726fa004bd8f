// Stands in for HOTween's Holoville.HOTween.Core.TweenDelegate: the parameterless OnComplete callback.
namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}
