/*
 * Provides a single overlay toggled by the static show and hide calls from anywhere. Awake
 * registers the instance and hides the overlay; before that, both calls do nothing.
 */
using UnityEngine;

public class GUINetPreloader : MonoBehaviour {
	public static GUINetPreloader instance;
	public GameObject icon;
	
	public bool isShown = false;
	
	void Awake()
	{
		instance = this;
		icon = transform.Find("Icon").gameObject;
		NGUITools.SetActive(gameObject, false);
	}
	
	/// <summary>
	/// Passing false shows the overlay without its Icon child.
	/// </summary>
	public static void show(bool iconOn = true)
	{
		if(instance != null)
		{
			instance.isShown = true;
			NGUITools.SetActive(instance.gameObject, true);
			NGUITools.SetActive(instance.icon, iconOn);
		}
	}
	
	public static void hide()
	{
		if(instance != null)
		{
			instance.isShown = false;
			NGUITools.SetActive(instance.gameObject, false);
		}
	}
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}
}
