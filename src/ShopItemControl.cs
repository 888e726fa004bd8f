/*
 * Applies the shop items the player picked before a run. Start passes each of GUIHero's selected
 * item IDs to useItem. useItem counts the use for quests, triggers the item's effect and takes one
 * of that item from the inventory. Effects either start a skip vehicle on PlayerGroupControl or
 * set the gold and combo-time multipliers, which other code reads through the static instance that
 * Awake assigns.
 */
using UnityEngine;

public class ShopItemControl : MonoBehaviour {

	public const string ITEM_HELI = "HELI";
	public const string ITEM_JET = "JET";
	public const string ITEM_REVIVE = "REVIVE";
	public const string ITEM_FINALRUN = "FINALRUN";
	public const string ITEM_COMBO = "COMBO";
	public const string ITEM_DOUBLEGOLD = "DOUBLEGOLD";
	public const string ITEM_HEROPACK1 = "HEROPACK1";
	public const string ITEM_HEROPACK2 = "HEROPACK2";
	public const string ITEM_HEROPACK3 = "HEROPACK3";
	public const string ITEM_HEROPACK4 = "HEROPACK4";
	public const string ITEM_GOLDPACK1 = "GOLDPACK1";
	public const string ITEM_GOLDPACK2 = "GOLDPACK2";
	public const string ITEM_GOLDPACK3 = "GOLDPACK3";
	public const string ITEM_GOLDPACK4 = "GOLDPACK4";

	public static ShopItemControl instance;

	void Awake () {
		instance = this;
	}

	// Use this for initialization
	void Start () {
		if (GUIHero.selectedStartGameItems != null && GUIHero.selectedStartGameItems.Count > 0){
			for (int i=0; i<GUIHero.selectedStartGameItems.Count; i++){
				useItem(GUIHero.selectedStartGameItems[i]);
			}
		}

		// Heroes are shown here only when neither item 0 nor item 1 (the two skip-vehicle cases in
		// useItem) was picked; a null list counts as nothing picked.
		if (GUIHero.selectedStartGameItems == null || (!GUIHero.selectedStartGameItems.Contains(0) && !GUIHero.selectedStartGameItems.Contains(1))){
			PlayerGroupControl.instance.showHeroes();
		}
	}

	/// <summary>
	/// Both multipliers stay 1 unless item 5 or item 4 overwrites them with the shop's value for
	/// that item.
	/// </summary>
	public float itemGoldMult = 1;//item, gold pick up multiplier
	public float itemComboTimeMult = 1;

	public void useItem(int itemID){
		// The quest ID checked is ITEM_COBMOTIME_USED offset by itemID, so item 3 checks the ID
		// three past it; the stored count is replaced with a new JSONObject holding the old number
		// plus one.
		if (QuestControl.instance.isValidToCheck((int)QuestControl.QUEST_ID.ITEM_COBMOTIME_USED + itemID)){
			DataControl.dataPlayer["shopItemsUsed"].list[itemID] = new JSONObject(DataControl.dataPlayer["shopItemsUsed"][itemID].n + 1);
		}
		switch(itemID){
			case 0://heli
				PlayerGroupControl.instance.useSkipVehicle(DataControl.dataShop[itemID]["distance"].n, Prefabs.instance.pfShopHeli, 15);
				Utils.attachAndPlaySound(PlayerGroupControl.instance.goSkipVehicle, DataControl.dataSounds["shop"][ITEM_HELI]["ready"].str, false);
				Utils.attachAndPlaySound(PlayerGroupControl.instance.goSkipVehicle, DataControl.dataSounds["shop"][ITEM_HELI]["move"].str, true);
				break;
			case 1://air
				PlayerGroupControl.instance.useSkipVehicle(DataControl.dataShop[itemID]["distance"].n, Prefabs.instance.pfShopJet, 30);
				Utils.attachAndPlaySound(PlayerGroupControl.instance.goSkipVehicle, DataControl.dataSounds["shop"][ITEM_JET]["ready"].str, false);
				Utils.attachAndPlaySound(PlayerGroupControl.instance.goSkipVehicle, DataControl.dataSounds["shop"][ITEM_JET]["move"].str, true);
				break;
			case 4://combotimer
				itemComboTimeMult = DataControl.dataShop[itemID]["durationMult"].n;
				GUIBuffs.instance.addBuff("combotimer", -1);
				break;
			case 5://doublegold
				itemGoldMult = DataControl.dataShop[itemID]["goldDropMult"].n;
				GUIBuffs.instance.addBuff("db_gold", -1);
				break;
		}
		// Every itemID, including ones with no case above such as 2 or 3, has its inventory count
		// lowered by one.
		DataControl.dataPlayer["inventory"].list[itemID] = new JSONObject(DataControl.dataPlayer["inventory"][itemID].n - 1);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
