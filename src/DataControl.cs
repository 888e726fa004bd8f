using UnityEngine;
using System.IO;

/// <summary>
/// Game data loaded from Resources/Data, and the player's data saved at persistentDataPath/sd.
/// </summary>
public static class DataControl {

	public static JSONObject dataPlayer;
	public static JSONObject dataHeroes;
	public static JSONObject dataEnemies;
	public static JSONObject dataVehicles;
	public static JSONObject dataSpecials;
	public static JSONObject dataMap;
	public static JSONObject dataSkills;
	public static JSONObject dataLeveling;
	public static JSONObject dataShop;
	public static JSONObject dataDrops;
	public static JSONObject dataParticles;
	public static JSONObject dataCombo;
	public static JSONObject dataQuest;
	public static JSONObject dataAchievement;
	public static JSONObject dataSounds;
	public static JSONObject dataLanguage;

	public static float currentTraveledDistance = 0;
	// 0 main, 1 achievements, 2 hero, 3 endgame
	public static int currentScreen = 0;

	public static bool isFacebookConnecting = false;
	public static bool isFacebookLoggedIn = false;
	public static bool isDebug = false;

	public static string appID = "0";
	public static string iabPublicKey = "";

	public static Color colorMember = new Color(0f, 0.84f, 1f);
	public static Color colorLeader = new Color(1f, 0.78f, 0f);
	public static string strColorGold = "FFC800";
	public static string strColorCyan = "00D7FF";

	public static float slowBlinkDur = 1f;
	public static float screenHeight = 960f;

	public static string[] heroIcons = {"Face_ASSAULT", "Face_VANGUARD", "Face_ENGINEER", "Face_MEDIC", "Face_SOLDIER", "Face_SNIPER"};
	public static string[] classIcons = {"Class_ASSAULT", "Class_VANGUARD", "Class_ENGINEER", "Class_MEDIC", "Class_SOLDIER", "Class_SNIPER"};
	public static string[] achievementIcons = {"Achievement_01", "Achievement_02", "Achievement_03", "Achievement_04", "Achievement_05", "Achievement_06", "Achievement_07", "Achievement_08", "Achievement_09"};
	public static string emptyLeaderFace = "Face_EmptyLeader";
	public static string emptyHeroFace = "Face_Empty";

	// Weapon levels 0..maxLevel give special weapon levels 1..specialWeaponMaxLevel.
	public static int specialWeaponMaxLevel = 5;

	static string savePath {
		get { return Application.persistentDataPath + "/sd"; }
	}

	static JSONObject load(string name){
		return new JSONObject((Resources.Load("Data/" + name) as TextAsset).text);
	}

	/// <summary>
	/// Loads every data set (once), and the player from the save when there is one, else from the
	/// default player data. With save set, the player data is written at once (a first run).
	/// </summary>
	public static void fetchAll(bool save = false){
		// The game data never changes while the game runs, so it is read once.
		if(dataHeroes == null){
			dataHeroes = load("heroes");
			dataEnemies = load("enemies");
			dataVehicles = load("vehicles");
			dataSpecials = load("specials");
			dataMap = load("map");
			dataSkills = load("skills");
			dataLeveling = load("leveling");
			dataShop = load("shop");
			dataDrops = load("drops");
			dataParticles = load("particles");
			dataCombo = load("combo");
			dataQuest = load("quest");
			dataAchievement = load("achievement");
			dataSounds = load("sounds");
			dataLanguage = load("lang_" + GUIMain.language);
		}

		if(File.Exists(savePath)){
			loadPlayerDataOffline();
		}else{
			dataPlayer = load("player_default");
		}
		if(save){
			savePlayerData();
		}
	}

	/// <summary>
	/// Reads the save.
	/// </summary>
	public static void loadPlayerDataOffline(){
		dataPlayer = new JSONObject(File.ReadAllText(savePath));
	}

	/// <summary>
	/// Writes the player data as JSON. There is no server, so isOnline changes nothing; every
	/// caller passes false.
	/// </summary>
	public static void savePlayerData(bool isOnline = false){
		File.WriteAllText(savePath, dataPlayer.ToString());
	}

	/// <summary>
	/// A hero's stats at its saved levels (or at the levels given, -1 meaning saved): each weapon
	/// level multiplies damage by damageIncr and rate of fire by rofIncr, each armor level
	/// multiplies health by healthIncr. Team auras are not applied here. The last parameter has no
	/// effect; every caller passes false.
	/// </summary>
	public static DataBaseUnit calcHeroData(int heroID, int weaponLevel = -1, int armorLevel = -1, int specialWeaponLevel = -1, bool isPreview = false){
		JSONObject hero = dataHeroes[heroID];
		JSONObject saved = dataPlayer["heroes"][heroID];
		JSONObject leveling = dataLeveling["levelMod"][heroID];
		DataBaseUnit dbu = new DataBaseUnit();

		dbu.weaponLevel = weaponLevel >= 0 ? weaponLevel : (int)saved["weapon"].n;
		dbu.armorLevel = armorLevel >= 0 ? armorLevel : (int)saved["armor"].n;
		dbu.maxWeaponArmorLevel = (int)leveling["maxLevel"].n;
		// For example maxLevel 20 and specialWeaponMaxLevel 5: weapon levels 0-4 give 1, 5-9 give 2,
		// and 20 gives 5.
		dbu.specialWeaponLevel = specialWeaponLevel >= 0 ? specialWeaponLevel : 1 + dbu.weaponLevel / (dbu.maxWeaponArmorLevel / (specialWeaponMaxLevel - 1));

		dbu.health = hero["health"].n * Mathf.Pow(leveling["healthIncr"].n, dbu.armorLevel);
		dbu.damage = hero["damage"].n * Mathf.Pow(leveling["damageIncr"].n, dbu.weaponLevel);
		dbu.rof = hero["attackSpeed"].n * Mathf.Pow(leveling["rofIncr"].n, dbu.weaponLevel);
		dbu.bulletSpeed = hero["bulletSpeed"].n;

		dbu.skillLevels = new int[saved["skills"].list.Count];
		for(int i = 0; i < dbu.skillLevels.Length; i++){
			dbu.skillLevels[i] = (int)saved["skills"][i].n;
		}
		return dbu;
	}

	/// <summary>
	/// The upMod of a hero's skill at its saved level, or -1 while the skill is at level 0.
	/// </summary>
	public static float getSkillUpMod(int heroID, int skillIndex){
		int level = (int)dataPlayer["heroes"][heroID]["skills"][skillIndex].n;
		if(level <= 0) return -1;
		return dataSkills[heroID][skillIndex]["upMod"][level - 1].n;
	}

	/// <summary>
	/// The number of combo levels whose kills threshold the count has reached, at least 1.
	/// </summary>
	public static int getComboLevel(int comboCount){
		int level = 1;
		while(level < dataCombo.list.Count && dataCombo[level]["kills"].n <= comboCount){
			level++;
		}
		return level;
	}

	/// <summary>
	/// The gold multiplier of a combo level; the HUD also uses it as the index of the next level.
	/// </summary>
	public static int getComboRate(int comboLevel){
		return (int)dataCombo[comboLevel - 1]["rate"].n;
	}

	/// <summary>
	/// Adds one of the shop item to the inventory; a hero pack unlocks its heroes and a gold pack
	/// adds its gold.
	/// </summary>
	public static void addShopItem(int shopIndex){
		JSONObject item = dataShop[shopIndex];
		dataPlayer["inventory"].list[shopIndex] = new JSONObject(dataPlayer["inventory"][shopIndex].n + 1);
		if(item["unlockHeroes"] != null){
			foreach(JSONObject heroID in item["unlockHeroes"].list){
				dataPlayer["heroes"][(int)heroID.n].SetField("unlocked", new JSONObject(true));
			}
		}
		if(item["gold"] != null){
			addGold(item["gold"].n, false);
		}
	}

	public static void addGold(float amount, bool save){
		dataPlayer.SetField("gold", new JSONObject(dataPlayer["gold"].n + amount));
		if(save){
			savePlayerData();
		}
	}
}
