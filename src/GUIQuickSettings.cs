/*
 * Toggle buttons for music, sound effects, vibration and, when a ButtonSettingHD child exists, HD
 * graphics. A button's buttonID is its index in buttons, and the same index selects the flag in
 * EventControl and the slot in the player's settings list. Start loads the flags from player data
 * and refreshes the visuals. A click flips one flag, refreshes the visuals and writes that slot
 * back. The HD toggle is refused while the HUD instance exists, which shows a popup instead;
 * otherwise the quality change is applied through a coroutine.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using System.Collections.Generic;

public class GUIQuickSettings : MonoBehaviour
{
	public MG_UIImageButton btnBGM;
	public MG_UIImageButton btnSFX;
	public MG_UIImageButton btnVib;
	public MG_UIImageButton btnHD;
	
	public static GUIQuickSettings instance;
	
	public MG_UIImageButton[] buttons;
	
	void Awake()
	{
		instance = this;
		
		btnBGM = transform.Find("ButtonSettingBGM").GetComponent<MG_UIImageButton>();
		btnSFX = transform.Find("ButtonSettingSFX").GetComponent<MG_UIImageButton>();
		btnVib = transform.Find("ButtonSettingVibration").GetComponent<MG_UIImageButton>();

		// Whether the HD button exists decides if buttons has three or four entries, and that
		// count bounds every loop below.
		if (transform.Find("ButtonSettingHD") != null)
		{
			btnHD = transform.Find("ButtonSettingHD").GetComponent<MG_UIImageButton>();
		}

		if (btnHD != null)
		{
			buttons = new MG_UIImageButton[]{btnBGM, btnSFX, btnVib, btnHD};
		}
		else
		{
			buttons = new MG_UIImageButton[]{btnBGM, btnSFX, btnVib};
		}

		for(int i = 0; i < buttons.Length; i++)
		{
			buttons[i].buttonID = i;
			UIEventListener.Get(buttons[i].gameObject).onClick = onClickButton;
		}
	}
	
	public void onClickButton(GameObject go)
	{
		MG_UIImageButton button = go.GetComponent<MG_UIImageButton>();
		switch(button.buttonID)
		{
		// Music also applies the volume at once: 1 when on, 0 when off.
		case 0: // enable BGM
			EventControl.isBGMon = !EventControl.isBGMon;
			BGMControl.instance.setVolume(EventControl.isBGMon ? 1 : 0);
			break;
		case 1: // enable SFX
			EventControl.isSFXon = !EventControl.isSFXon;
			break;
		case 2: // enable vibration
			EventControl.isVIBon = !EventControl.isVIBon;
			break;
		case 3: // enable HD
			// The presence of a HUD instance decides whether HD can change. When it exists, the
			// return skips the refresh and the save, so the flag stays as it was.
			if (GUIHUD.instance == null)
			{
				EventControl.isHDon = !EventControl.isHDon;
			}
			else
			{
				GUIHUD.instance.hideMenu(false);
				GUIHUD.instance.popUpMessage.Show("CANNOT CHANGE", "Graphic settings cannot be changed in game.", null, "CANCEL");
				// The callback is set after Show, and any answer unpauses the game.
				GUIHUD.instance.popUpMessage.callback = onRestartConfirm;
                return;
			}
			break;
      	}
      	
      	updateButtons();
      	saveSettingData(button.buttonID);
	}
	
	/// <summary>
	/// Case 3 is reached only when the HD button exists, because the loop runs over buttons.Length.
	/// </summary>
	public void updateButtons()
	{
		for(int i = 0; i < buttons.Length; i++)
		{
			switch(i)
			{
			case 0:
				buttons[i].isVisualEnabled = EventControl.isBGMon;
				break;
			case 1:
				buttons[i].isVisualEnabled = EventControl.isSFXon;
				break;
			case 2:
				buttons[i].isVisualEnabled = EventControl.isVIBon;
				break;
			case 3:
				buttons[i].isVisualEnabled = EventControl.isHDon;
				break;
			}
		}
	}
	
	/// <summary>
	/// Reads as many settings slots as there are buttons, so the stored list needs at least that
	/// many entries.
	/// </summary>
	public void fetchSettingData()
	{
		for(int i = 0; i < buttons.Length; i++)
		{
			switch(i)
			{
			case 0:
				EventControl.isBGMon = DataControl.dataPlayer["settings"][i].b;
				break;
			case 1:
				EventControl.isSFXon = DataControl.dataPlayer["settings"][i].b;
				break;
			case 2:
				EventControl.isVIBon = DataControl.dataPlayer["settings"][i].b;
				break;
			case 3:
				EventControl.isHDon = DataControl.dataPlayer["settings"][i].b;
				break;
			}
		}
	}
	
	/// <summary>
	/// An index of -1 writes every slot, and a button index writes only its own slot. Writing slot
	/// 3 without a HUD also starts the quality change.
	/// </summary>
	public static void saveSettingData(int index = -1)
	{
		for(int i = 0; i < instance.buttons.Length; i++)
		{
			switch(i)
			{
            case 0:
				if (index < 0 || index == i)
				{
					DataControl.dataPlayer["settings"].list[i] = new JSONObject(EventControl.isBGMon);
				}
				break;
			case 1:
				if (index < 0 || index == i)
				{
					DataControl.dataPlayer["settings"].list[i] = new JSONObject(EventControl.isSFXon);
				}
				break;
			case 2:
				if (index < 0 || index == i)
				{
					DataControl.dataPlayer["settings"].list[i] = new JSONObject(EventControl.isVIBon);
				}
				break;
			case 3:
				if (index < 0 || index == i)
				{
					DataControl.dataPlayer["settings"].list[i] = new JSONObject(EventControl.isHDon);
					
					if (GUIHUD.instance == null) instance.StartCoroutine(instance.changeHD());
				}
				break;
			}
		}
		                                                                                                   
		// The save is skipped only for an HD write while the HUD exists; in that case changeHD is
		// not started either.
		if (index != 3 || GUIHUD.instance == null) DataControl.savePlayerData(false);
	}
	
	/// <summary>
	/// Shows the preloader and waits 0.05 seconds before switching quality: Fast when HD is on and
	/// Fastest when it is off. It saves only when the HUD exists, because otherwise saveSettingData
	/// has already saved.
	/// </summary>
	public IEnumerator changeHD (bool inGame = false)
	{
		GUINetPreloader.show(false);
		
		yield return new WaitForSeconds(0.05f);
		
		QualitySettings.currentLevel = (EventControl.isHDon ? QualityLevel.Fast : QualityLevel.Fastest);
		
		if (GUIHUD.instance != null)
		{
			DataControl.savePlayerData(false);
		}

		GUINetPreloader.hide();
	}
	
	/// <summary>
	/// The answer is ignored, and any response simply unpauses.
	/// </summary>
	public void onRestartConfirm(bool answer)
	{
		_ROOT.instance.isPaused = false;
	}
	
	void Start()
	{
		// Flags are loaded before the refresh so the visuals match the stored settings.
		fetchSettingData();
		updateButtons();
	}
	
	void Update()
	{

	}
}
