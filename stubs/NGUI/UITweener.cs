// Stands in for NGUI's UITweener: the base of the Tween* components. While enabled it moves
// its value from "from" to "to" over "duration" seconds (in real time unless ignoreTimeScale is
// off), then switches itself off; Reset goes back to the start, and enabling a finished tween
// plays it again.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Style style = Style.Once;
	public float duration = 1f;
	public bool ignoreTimeScale = true;

	float mTime = 0f;

	// Sets the value for a factor from 0 (from) to 1 (to).
	protected abstract void OnUpdate(float factor);

	public void Reset()
	{
		mTime = 0f;
		OnUpdate(0f);
	}

	protected void OnEnable()
	{
		if (style == Style.Once && mTime >= duration) mTime = 0f;
	}

	protected void Update()
	{
		mTime += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float factor = duration > 0f ? mTime / duration : 1f;
		if (style == Style.Once)
		{
			OnUpdate(Mathf.Clamp01(factor));
			if (factor >= 1f) enabled = false;
		}
		else if (style == Style.Loop)
		{
			OnUpdate(factor - System.MathF.Floor(factor));
		}
		else
		{
			float f = factor - 2f * System.MathF.Floor(factor / 2f);
			OnUpdate(f > 1f ? 2f - f : f);
		}
	}
}
