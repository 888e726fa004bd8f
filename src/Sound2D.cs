/*
 * Plays 2D sounds from a persistent object that is created from the Sound2D resource on first use.
 * sounds keeps one AudioSource per resource path, so each clip is loaded only once.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sound2D : MonoBehaviour {

	public Dictionary<string, AudioSource> sounds;

	static Sound2D _instance;
	public static Sound2D instance{
		get{
			init ();
			return _instance;
		}
		set {
			_instance = value;
		}
	}

	public static void init(){
		if (_instance == null){
			GameObject g = (GameObject) Instantiate(Resources.Load("Sound2D"));
			_instance = g.GetComponent<Sound2D>();
		}
	}

	void Awake () {
		_instance = this;
		DontDestroyOnLoad(gameObject);
		sounds = new Dictionary<string, AudioSource>();
	}

	public void addSound(string path, bool loop = false){
		if (sounds.ContainsKey(path)){
			return;
		}
		AudioSource m_2DAudio = gameObject.AddComponent<AudioSource>();
		m_2DAudio.playOnAwake = false;
		m_2DAudio.minDistance = 100;
		m_2DAudio.loop = loop;
		m_2DAudio.clip = Resources.Load(path) as AudioClip;
		sounds.Add(path, m_2DAudio);
	}

	public void play(string path, bool loop = false, bool isBGM = false){
		// Effects are skipped while EventControl.isSFXon is off, but BGM plays regardless. Because
		// addSound returns early for known paths, loop is reapplied and volume reset to 1 on every
		// play.
		if (!isBGM && !EventControl.isSFXon) return;
		addSound(path, loop);
		sounds[path].loop = loop;
		sounds[path].volume = 1f;
		sounds[path].Play();

	}
	public void stop(string path){
		if (sounds.ContainsKey(path)){
			sounds[path].Stop();
		}
	}

	public void setVolume(string path, float volume){
		if (sounds.ContainsKey(path)){
			sounds[path].volume = volume;
		}
	}

	public float getVolume(string path){
		if (sounds.ContainsKey(path)){
			return sounds[path].volume;
		}
		// Unknown paths read as volume 0, and stop and setVolume ignore them.
		return 0;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
