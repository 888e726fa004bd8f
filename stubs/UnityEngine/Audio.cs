// Stands in for UnityEngine's audio and animation components: AudioClip and AudioSource (there is no
// sound device, so playing is silent) and the legacy Animation, which times its clips so that
// IsPlaying answers as in Unity, and the Animator, which keeps the parameters it is given.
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

	public enum WrapMode
	{
		Once = 1,
		Loop = 2
	}

	public class AnimationClip : Object
	{
		// Seconds; the host sets it, as there is no animation data to measure.
		public float length { get; set; }
		public WrapMode wrapMode { get; set; } = WrapMode.Once;
	}

	public class Animation : Behaviour
	{
		List<string> names = new List<string>();
		List<AnimationClip> clips = new List<AnimationClip>();
		string playing;
		float startTime;

		// The default clip, played by Play().
		public AnimationClip clip { get; set; }

		public void AddClip(AnimationClip clip, string newName)
		{
			names.Add(newName);
			clips.Add(clip);
		}

		public bool Play() { return clip != null && Play(clip.name); }

		// Stops the clip that was playing and starts this one; a clip already playing goes on
		// without rewinding.
		public bool Play(string animation)
		{
			if (!names.Contains(animation)) return false;
			if (!IsPlaying(animation))
			{
				playing = animation;
				startTime = Time.time;
			}
			return true;
		}

		// True until a clip that plays once has run its length, and for good for a looping one.
		public bool IsPlaying(string name)
		{
			if (name != playing || !names.Contains(name)) return false;
			AnimationClip c = clips[names.IndexOf(name)];
			return c.wrapMode == WrapMode.Loop || Time.time - startTime < c.length;
		}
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
