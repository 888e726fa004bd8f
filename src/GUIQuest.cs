/*
 * Builds and drives a swipeable list of the player's current quests. initList rebuilds one row for
 * each entry of the player's currentQuest list, showing the quest's next level, requirement and
 * reward from quest data scaled by the player's quest level. startLevelsGQ remembers, for each
 * row, the level shown on the last normal build. A later in-game rebuild uses it to detect a
 * raised quest level and show that row as completed. Dragging moves either the hero screen or the
 * HUD sideways depending on isInGame, and on release the screen either snaps back or is dismissed.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class GUIQuest : MonoBehaviour
{
	public Transform 		missionList;
	public List<JSONObject> dataQuest;

	public bool 			isInGame = false;
	public TweenPosition 	twnPos;
	
	private List<int>		startLevelsGQ;
	private bool			isListInitialized = false;
	
    public List<string>     listData;
    public List<GUIMissionListItem> items;
    
    public float            oriPosX;
    
    void Awake()
    {
		missionList = transform.Find("MissionList").transform;
		// One slot per row, starting at -1. initList indexes it by row position, so it supports at
		// most three current quests.
		startLevelsGQ = new List<int>(){-1, -1, -1};
		twnPos = gameObject.GetComponent<TweenPosition>();
    }
    
    // Use this for initialization
    void Start()
    {
    }
    
    // Update is called once per frame
    void Update()
    {
    }
    
    // init list
    public void initList()
    {
		// Destroy is deferred to the end of the frame, so childCount stays fixed during this loop
		// and every old row is removed.
		for(int i = 0; i < missionList.childCount; i++)
		{
			Destroy(missionList.GetChild(i).gameObject);
		}
		
        items = new List<GUIMissionListItem>();
        
		for (int i=0; i<DataControl.dataPlayer["currentQuest"].list.Count; i++)
		{
            GameObject item = (GameObject) Instantiate(Prefabs.instance.pfGUIMissionListItem);
            GUIMissionListItem guiItem = item.GetComponent<GUIMissionListItem>();
            guiItem.transform.parent = missionList;
            guiItem.transform.localScale = new Vector3(1, 1, 1);
            // Rows stack downward 270 units apart: row 0 is at y 0 and row 1 at -270.
            guiItem.transform.localPosition = new Vector3(0, ((-270) * i), 0);
            
            // The entry is a quest index shared by dataQuest, the quest language data and the
            // player's questLevel and questProg lists.
            int index = (int) DataControl.dataPlayer["currentQuest"][i].n;

            JSONObject dataQ = DataControl.dataQuest[index];
            
            guiItem.title.text = DataControl.dataLanguage["quest"][index]["name"].str.ToUpper();

            // Pads the index to two digits: index 3 gives "m03" and index 12 gives "m12".
            guiItem.icon.spriteName = "m" + (index < 10 ? "0" : string.Empty) + index;
            guiItem.icon.MakePixelPerfect();

            guiItem.icon.transform.localScale *= 1.1f;

            // The completed branch needs a previous build, in-game mode, and a quest level + 1
            // above the value recorded for this row. For example, if 3 was recorded when the level
            // was 2, the level is now 3, and 4 > 3 shows the row as completed.
            if (isListInitialized && isInGame && (int) (DataControl.dataPlayer["questLevel"][index].n + 1) > startLevelsGQ[i])
            {
                // Uses level - 1 so the reward matches the level just finished. With reward 100,
                // rewardMult 0.5 and a new level of 3, ceil(100 + 2*0.5*100) = 200, the same as
                // the open row showed at level 2.
                int rewardQ =   (int) Mathf.Ceil(
                                    dataQ["reward"].n + 
                                    (DataControl.dataPlayer["questLevel"][index].n - 1) * dataQ["rewardMult"].n * dataQ["reward"].n);

                guiItem.level.text = DataControl.dataPlayer["questLevel"][index].n.ToString();

                guiItem.desc.text = "[" + DataControl.strColorGold + "]COMPLETED[-]";
                
                guiItem.reward.text = "Reward [" + DataControl.strColorGold + "]" + rewardQ.ToString() + "[-] gold";
            }
            else
            {
                // Records the level shown now so the next in-game rebuild can tell whether it
                // rose.
                startLevelsGQ[i] = (int) (DataControl.dataPlayer["questLevel"][index].n + 1);

                int rewardQ =   (int) Mathf.Ceil(
                                    dataQ["reward"].n + 
                                    DataControl.dataPlayer["questLevel"][index].n * dataQ["rewardMult"].n * dataQ["reward"].n);
                                    
                // The requirement grows linearly with level. For example, require 10, requireMult
                // 0.5 and level 2 give ceil(10 + 2*0.5*10) = 20.
                int requireQ =	(int) Mathf.Ceil(
									dataQ["require"].n +
									DataControl.dataPlayer["questLevel"][index].n * dataQ["requireMult"].n * dataQ["require"].n);

                guiItem.level.text = (DataControl.dataPlayer["questLevel"][index].n + 1).ToString();

                // The description must contain a "[x]" marker, because the parts before and after
                // it (index 0 and 1) surround the cyan requirement number.
                guiItem.desc.text = "[FFFFFF]" + DataControl.dataLanguage["quest"][index]["desc"].str.Split(new string[]{"[x]"}, System.StringSplitOptions.None)[0] + 
                    "[" + DataControl.strColorCyan + "]" + 
                    requireQ.ToString() + "[-]" + 
                    DataControl.dataLanguage["quest"][index]["desc"].str.Split(new string[]{"[x]"}, System.StringSplitOptions.None)[1] + "[-]" +
                    "\nBest progress [" + DataControl.strColorCyan + "]" + 
                    Utils.toStringF2(DataControl.dataPlayer["questProg"][index].n) + "[-].";
                    
                guiItem.reward.text = "Reward [" + DataControl.strColorGold + "]" + rewardQ.ToString() + "[-] gold";
            }
        }
		
		// Set only after the loop, so the first build always takes the open-quest branch and fills
		// startLevelsGQ.
		isListInitialized = true;
    }
    
    
	
	/// <summary>
	/// A drag is accepted only while the result stays below oriPosX, so the screen can move left of
	/// its rest position but not past it. Killing running tweens lets a drag interrupt a snap-back.
	/// </summary>
	void OnDrag (Vector2 delta) 
	{
		if(!isInGame)
		{
			if(GUIHero.instance.guiCenterX + delta.x < oriPosX) 
			{
				HOTween.Kill(GUIHero.instance);
				GUIHero.instance.guiCenterX += delta.x;
			}
		}
		else if (isInGame)
		{
			if(GUIHUD.instance.guiCenterX + delta.x < oriPosX) 
			{
				HOTween.Kill(GUIHUD.instance);
				GUIHUD.instance.guiCenterX += delta.x;
			}
		}
	}
	
	/// <summary>
	/// On release, a screen dragged more than 200 left of rest is dismissed. Otherwise the hero
	/// screen tweens back over 0.5 seconds, while the HUD jumps back at once.
	/// </summary>
	void OnPress (bool isPressed)
	{
		if(!isPressed) 
		{
			if(!isInGame)
			{
				if(GUIHero.instance.guiCenterX < oriPosX - 200) 
				{
					GUIHero.instance.onClickGoBack(null);
				}
				else HOTween.To(GUIHero.instance, 0.5f, "guiCenterX", oriPosX);
			}
			else if (isInGame)
			{
				if(GUIHUD.instance.guiCenterX < oriPosX - 200) 
				{
					GUIHUD.instance.currentState = 0;
				}
				else GUIHUD.instance.guiCenterX = oriPosX;
			}
		}
	}
}
