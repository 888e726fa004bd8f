// Stands in for UnityEngine.Time: frame time scaled by timeScale (0 pauses), the fixed step that
// trigger callbacks see as deltaTime, and the scaled clock.
namespace UnityEngine
{
	public static class Time
	{
		static float frameDelta;
		internal static bool inFixedStep;

		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get; private set; }

		internal static void BeginFrame(float dt)
		{
			unscaledDeltaTime = dt;
			frameDelta = dt * timeScale;
			time += frameDelta;
		}

		internal static void Reset()
		{
			frameDelta = unscaledDeltaTime = time = 0f;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			inFixedStep = false;
		}
	}
}
