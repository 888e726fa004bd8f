/*
 * Static helpers for the game's other scripts: walking nested dictionaries by a slash-separated
 * path, rounding floats to text, random strings, NGUI screen sizing and alpha scaling, single-axis
 * transform moves, a HOTween alpha flicker, audio clips loaded from JSON paths, frame-by-frame
 * rotation easing, and particle size and colour changes. The methods keep no state between calls,
 * and the lifecycle methods are empty. loadAudioClips feeds assignSound, which hands the clips
 * back through its out parameter while the caller keeps the returned AudioSource. getJSONColor
 * feeds tintParticleColor.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

using SimpleJSON;

public class Utils : MonoBehaviour
{
	// =================================================
	// LIFECYCLE
	// =================================================

	void Start ()
	{	
	}
	
	void Update ()
	{	
	}

	// =================================================
	// KEY FUNCTIONS
	// =================================================

	public static Dictionary<string, object> getChildDict(Dictionary<string, object> src, string key)
	{
		return src[key] as Dictionary<string, object>;
	}

	/// <summary>
	/// Walks one level per path segment, so "a/b/c" returns src["a"]["b"]["c"]. A missing key
	/// throws KeyNotFoundException. A value that is not a dictionary becomes null through the cast,
	/// and the next step then throws.
	/// </summary>
	public static Dictionary<string, object> getChildDictWPath(Dictionary<string, object> src, string keys)
	{
		string[] listKeys = keys.Split('/');
		Dictionary<string, object> item = getChildDict(src, listKeys[0]);

		if(listKeys.Length > 1)
		{
			for(int i = 1; i < listKeys.Length; i ++)
			{
				item = getChildDict(item, listKeys[i]);
			}
		}
		return item;
	}

	public static void setActive(GameObject go, bool val)
	{
		go.SetActive(val);
	}

	public static string toStringF2(float n)
	{
		// Scales by 100, rounds and scales back, so 3.14159 becomes 314.159, then 314, then
		// "3.14".
		return (Mathf.Round(n * 1e2f) / 1e2f).ToString();
	}

	public static float getLabelWidth(UILabel label)
	{
		// relativeSize is scaled by the label's own local x scale, so the width is in its parent's
		// local units.
		return label.relativeSize.x * label.transform.localScale.x;
	}

	public static string toStringF1(float n)
	{
		return (Mathf.Round(n * 1e1f) / 1e1f).ToString();
	}

	public static string getRandomString(int size, bool toUpper = false, bool useDigit = false)
	{ 
		// Seeded from the clock, so calls made within the same tick produce the same letters.
		System.Random random = new System.Random((int) DateTime.Now.Ticks);
		StringBuilder builder = new StringBuilder();
		char ch;

		for (int i = 0; i < size; i++)
		{
			if (useDigit) {
				// Digit mode draws from Unity's generator with an exclusive upper bound, so it
				// yields '0' to '9'.
				ch = Convert.ToChar (UnityEngine.Random.Range (0, 10).ToString ());
			} else {
				// NextDouble is in [0,1), so the floored value runs from 65 to 90, which is 'A' to
				// 'Z'. For example, 0.5 gives 78, which is 'N'.
				ch = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * random.NextDouble() + 65)));
			}
			builder.Append (ch);
		}

		return toUpper ? builder.ToString ().ToUpper () : builder.ToString ();
	}

	public static Rect getNGUIScreenSize(GameObject target)
	{
		UIRoot root = NGUITools.FindInParents<UIRoot>(target);

		// Converts screen pixels to NGUI virtual units. With activeHeight 640 and a 1280-pixel
		// screen the factor is 0.5, so a 720-pixel width becomes 360.
		float pixelSizeAdjustment = (float)root.activeHeight / Screen.height;

		return new Rect(0, 0, Mathf.Ceil(Screen.width * pixelSizeAdjustment), Mathf.Ceil(Screen.height * pixelSizeAdjustment));
	}

	public static void setPosX(Transform target, float val, bool isLocal = true)
	{
		// Vector3 is a struct, so the position is copied, edited and assigned back; editing
		// target.position.x directly is not allowed.
		Vector3 position;
		if (isLocal) {
			position = target.localPosition;
			position.x = val;
			target.localPosition = position;
		} else {
			position = target.position;
			position.x = val;
			target.position = position;
		}
	}

	public static void setPosY(Transform target, float val, bool isLocal = true)
	{
		Vector3 position;
		if (isLocal) {
			position = target.localPosition;
			position.y = val;
			target.localPosition = position;
		} else {
			position = target.position;
			position.y = val;
			target.position = position;
		}
	}

	public static void setPosZ(Transform target, float val, bool isLocal = true)
	{
		Vector3 position;
		if (isLocal) {
			position = target.localPosition;
			position.z = val;
			target.localPosition = position;
		} else {
			position = target.position;
			position.z = val;
			target.position = position;
		}
	}

	/// <summary>
	/// Zero-duration tweens set alpha at steps of flickerDelay. Odd steps set i/flickerTimes and
	/// even steps set 0, so the defaults give 1/9 at 0.04s, 0 at 0.08s, and so on up to 1 at 0.36s.
	/// An even count ends at alpha 0. The target needs a property named "alpha".
	/// </summary>
	public static void playFlickerAnimation(object target, int flickerTimes = 9, float flickerDelay = 0.04f)
	{
		Sequence s = new Sequence();
		for (int i = 1; i <= flickerTimes; i++) {
			if (i % 2 == 0) {
				s.Insert(i * flickerDelay, HOTween.To(target, 0, "alpha", 0));
			} else {
				s.Insert(i * flickerDelay, HOTween.To(target, 0, "alpha", i * (1f / flickerTimes)));
			}
		}
		s.Play();
	}

	public static AudioClip[] loadAudioClips(JSONObject paths)
	{
		// A string yields one clip, an array yields one clip per entry, and any other JSON type
		// returns null. Entries that Resources.Load cannot find or cast become null slots.
		AudioClip[] clips = null;
		if (paths.type == JSONObject.Type.STRING) {
			clips = new AudioClip[1];
			clips [0] = Resources.Load (paths.str) as AudioClip;
		} else if (paths.type == JSONObject.Type.ARRAY) {
			clips = new AudioClip[paths.list.Count];
			for (int i = 0; i < clips.Length; i++) {
				clips [i] = Resources.Load (paths[i].str) as AudioClip;
			}
		}
		return clips;
	}

	public static void attachAndPlaySound(GameObject target, string path, bool loop = false)
	{
		if (EventControl.isSFXon == false) {
			return;
		}
		// Each call adds a new AudioSource, so repeated calls pile components up on the target.
		AudioSource audio = target.AddComponent<AudioSource>();
		audio.minDistance = 50;
		audio.clip = Resources.Load(path) as AudioClip;
		audio.loop = loop;
		audio.Play();
	}

	public static AudioSource assignSound(GameObject target, out AudioClip[] clips, JSONObject paths)
	{
		AudioSource audio = target.AddComponent<AudioSource>();
		audio.playOnAwake = false;
		audio.minDistance = 50;

		clips = loadAudioClips(paths);

		return audio;
	}

	public static void smoothRotateToPoint(GameObject sourceObject, Vector3 targetPoint, float rotationSpeed = 2, float limitFront = -1)
	{
		// The target is flattened to the source's height, so only the yaw changes.
		Quaternion extractedRotation = Quaternion.LookRotation(new Vector3(targetPoint.x, sourceObject.transform.position.y, targetPoint.z) - sourceObject.transform.position, Vector3.up);
		// With limitFront 60, yaw is held to the front 60 degrees. A raw yaw of 100 is clamped to
		// 30, and 300 is clamped to 330. Both checks read eulerAngles, which run from 0 to 360.
		if (limitFront >= 0) {
			if (extractedRotation.eulerAngles.y <= 180) {
				if (extractedRotation.eulerAngles.y > limitFront / 2) {
					extractedRotation = Quaternion.Euler(extractedRotation.eulerAngles.x, limitFront / 2, extractedRotation.eulerAngles.z);
				}
			} if (extractedRotation.eulerAngles.y > 180) {
				if (extractedRotation.eulerAngles.y < 360 - limitFront / 2) {
					extractedRotation = Quaternion.Euler(extractedRotation.eulerAngles.x, 360 - limitFront / 2, extractedRotation.eulerAngles.z);
				}
			}
		}
		// Each frame closes a fraction deltaTime*speed of the remaining angle, so the rotation
		// eases in rather than snapping.
		sourceObject.transform.rotation = Quaternion.Slerp(sourceObject.transform.rotation, extractedRotation, Time.deltaTime * rotationSpeed);
	}

	public static void smoothRotateToRotation(GameObject sourceObject, Quaternion targetRotation, float rotationSpeed = 2)
	{
		sourceObject.transform.rotation = Quaternion.Slerp(sourceObject.transform.rotation, targetRotation, Time.deltaTime * rotationSpeed);
	}

	public static void multiplyParticleSize(GameObject particleExplosion, float scale)
	{
		if (particleExplosion.particleSystem != null) {
			particleExplosion.particleSystem.startSize *= scale;
			particleExplosion.particleSystem.startSpeed *= scale;
		}
		// Only the object and its direct children are scaled; grandchildren keep their size and
		// speed.
		for (int i = 0; i < particleExplosion.transform.GetChildCount(); i++) {
			GameObject currentChild = particleExplosion.transform.GetChild(i).gameObject;
			if(currentChild.particleSystem != null) {
				currentChild.particleSystem.startSize *= scale;
				currentChild.particleSystem.startSpeed *= scale;
			}
		}
	}

	public static ArrayList jsonNumALtoNormal(JSONObject arrObj)
	{
		ArrayList result = new ArrayList();
		for(int i = 0; i < arrObj.list.Count; i ++) {
			// Each element is read as a number through n, so the list holds numbers whatever the
			// JSON held.
			result.Add(arrObj[i].n);
		}
		return result;
	}

	public static JSONNode readJSONfile(string url)
	{	
		// The path is relative to Application.dataPath.
		StreamReader sr = new StreamReader(Application.dataPath + "/" + url);
		string saveFile;
		saveFile = sr.ReadToEnd();
		sr.Close();

		return JSON.Parse (saveFile);
	}

	public static void setNGUIalphaMult(GameObject target, float aMult)
	{
		// GetComponentsInChildren includes the target itself. Alpha is multiplied, so two calls
		// with 0.5 leave 0.25.
		UISprite[] spriteChildren = target.GetComponentsInChildren<UISprite> ();
		for (int i = 0; i < spriteChildren.Length; i ++) {
			spriteChildren [i].alpha *= aMult;
		}
		UILabel[] labelChildren = target.GetComponentsInChildren<UILabel> ();
		for (int i = 0; i < labelChildren.Length; i ++) {
			labelChildren [i].alpha *= aMult;
		}
	}

	public static void setMatAlpha(Material mat, float a)
	{
		Color tmp = mat.color;
		tmp.a = a;
		mat.color = tmp;
	}

	public static void tintParticleColor(GameObject target, JSONObject jsonObj)
	{
		if (target.particleSystem != null) {
			// Keeps each system's current alpha and replaces only red, green and blue.
			target.particleSystem.startColor = getJSONColor(jsonObj, target.particleSystem.startColor.a);
		}
		for (int i = 0; i < target.transform.GetChildCount(); i ++) {
			if(target.transform.GetChild(i).particleSystem != null) {
				target.transform.GetChild(i).particleSystem.startColor = getJSONColor(jsonObj, target.transform.GetChild(i).particleSystem.startColor.a);
			}
		}
	}

	public static Color getJSONColor(JSONObject jsonObj, float alpha)
	{
		// Expects 0–255 components at indices 0 to 2, so [255,128,0] becomes (1, 0.502, 0).
		return new Color(jsonObj[0].n / 255f, jsonObj[1].n / 255f, jsonObj[2].n / 255f, alpha);
	}
}
