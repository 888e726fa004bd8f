// The FPS counter and the colour cycler, each hosted alone.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test hosts one component alone by name and reads its shown output.
/// </summary>
public class Part1Tests
{
	[Fact]
	public void FpsCounterShowsFramesPerSecondOnKeyZero()
	{
		Play.Begin("FPSCounter");
		Host.Run("wait 1.5");
		Assert.DoesNotContain("FPS:", Host.Show());
		Host.Run("key 0");
		Host.Run("wait 0.5");
		// Half a second after key 0 nothing is shown yet; the counter appears only after the
		// further 0.6 seconds.
		Assert.DoesNotContain("FPS:", Host.Show());
		Host.Run("wait 0.6");
		Assert.Contains("text FPSCounter: FPS:30", Host.Show());

		Time.timeScale = 0;
		Host.Run("wait 0.2");
		// With time stopped the counter reads 0.
		Assert.Contains("text FPSCounter: 0\n", Host.Show());

		Time.timeScale = 1;
		Host.Run("key 0");
		Assert.DoesNotContain("text FPSCounter", Host.Show());
	}

	[Fact]
	public void WackyColorMovesTowardANewOpaqueColourEachDelay()
	{
		Play.Begin("WackyColor");
		Material material = GameObject.Find("WackyColor").renderer.material;
		Color previous = material.color;
		for (int second = 0; second < 3; second++)
		{
			Host.Run("wait 0.5");
			Color halfway = material.color;
			Host.Run("wait 0.5");
			Color now = material.color;
			// Each one-second step is split in half to check that the colour both changes and
			// slows as it nears its target.
			Assert.NotEqual(previous, now);
			// Still heading the same way: the second half moves less than the first.
			Assert.True(Distance(halfway, now) < Distance(previous, halfway));
			Assert.Equal(1f, now.a, 3);
			previous = now;
		}
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// Sums the absolute differences of the three colour channels and ignores alpha, so (1,0,0)
	/// against (0.5,0.5,0) gives 0.5 + 0.5 + 0 = 1.
	/// </summary>
	static float Distance(Color a, Color b)
	{
		return System.Math.Abs(a.r - b.r) + System.Math.Abs(a.g - b.g) + System.Math.Abs(a.b - b.b);
	}
}
