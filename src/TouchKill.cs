/*
 * Declares a MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;
using Holoville.HOTween;

public class TouchKill : MonoBehaviour
{
	public TouchKill() 
	{
	}
	

	private void Start()
	{
	}
	
	private void Update()
	{
	}
}
