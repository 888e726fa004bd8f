using UnityEngine;

public class GUIHeroButtonRotate : MonoBehaviour {	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Dropping a team slot here clears that slot (-1 means empty); anything else dropped is
	/// ignored.
	/// </summary>
	void OnDrop(GameObject go)
	{
		GUIHeroSlotButton script = go.GetComponent<GUIHeroSlotButton>();
		if(script != null)
		{
			GUIHero.instance.teamSlots[script.slotID] = -1;
			// Slots are redrawn before stats are refreshed so both reflect the cleared team.
			GUIHero.instance.displayTeamSlots();
			GUIHero.instance.dragHint.hideHint();
			GUIHero.instance.refreshHeroStats();
		}
	}
}
