// Stands in for UnityEngine.WWW: there is no network, so a request is done at once with an error
// and a blank texture.
namespace UnityEngine
{
	public class WWW
	{
		public WWW(string url) { }

		public bool isDone { get { return true; } }
		public string error { get { return "no network"; } }
		public Texture2D texture { get { return new Texture2D(2, 2); } }
	}
}
