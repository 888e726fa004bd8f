// Stands in for UnityEngine's audio and animation components: AudioClip and AudioSource (there is no
// sound device, so playing is silent), the legacy Animation (no clip data, so no clip plays) and the
// Animator, which keeps the parameters it is given.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float minDistance { get; set; } = 1f;
		public int priority { get; set; } = 128;
		public bool bypassEffects { get; set; }

		public void Play() { }
		public void Stop() { }
	}

	// There is no animation data here, so an Animation knows no clip and plays none, as Unity's
	// does without clips.
	public class Animation : Behaviour
	{
		public bool Play() { return false; }
		public bool Play(string animation) { return false; }
		public bool IsPlaying(string name) { return false; }
	}

	public class Animator : Behaviour
	{
		// Lists, not dictionaries, so that a copy made by Instantiate gets its own.
		List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
		float[] layerWeights = new float[0];

		public float speed { get; set; } = 1f;

		public void SetBool(string name, bool value) { Set(name, value); }
		public void SetFloat(string name, float value) { Set(name, value); }
		public void SetInteger(string name, int value) { Set(name, value); }

		public void SetLayerWeight(int layerIndex, float weight)
		{
			if (layerIndex >= layerWeights.Length) System.Array.Resize(ref layerWeights, layerIndex + 1);
			layerWeights[layerIndex] = weight;
		}

		void Set(string name, object value)
		{
			parameters.RemoveAll(p => p.Key == name);
			parameters.Add(new KeyValuePair<string, object>(name, value));
		}
	}
}
