// Stands in for UnityEngine's device services: Screen (a fixed landscape phone screen),
// QualitySettings (a kept value) and Handheld (vibration, which does nothing headless).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public enum QualityLevel
	{
		Fastest,
		Fast,
		Simple,
		Good,
		Beautiful,
		Fantastic
	}

	public static class QualitySettings
	{
		public static QualityLevel currentLevel { get; set; } = QualityLevel.Fastest;
	}

	public static class Handheld
	{
		public static void Vibrate() { }
	}
}
