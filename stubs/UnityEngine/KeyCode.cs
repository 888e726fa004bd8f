// Stands in for UnityEngine.KeyCode: the keys the code asks Input about, with Unity's values.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}
}
