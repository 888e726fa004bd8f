/*
 * Runs the player's quests. It picks up to three active quests from the quest table and measures
 * their progress each frame against requirements that scale with level. On completion it pays
 * gold, raises the quest level and queues a notice. Stored counters and levels live in
 * DataControl.dataPlayer, while per-round counters are fields here that other code increments. In
 * a round, Update runs the distance, kill, drop and other checks; outside a round only the shop
 * checks run, and the gold-collected check runs in both. activeQuests and startLevelsQC are built
 * from currentQuest in the same order, since they share slot positions.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestControl : MonoBehaviour {
	public static QuestControl instance;

	// Quest ids by name; the shop-item quests start at 34, one per shop item.
	public enum QUEST_ID { ITEM_COBMOTIME_USED = 34 }

	public TooltipControl tooltip;

	/// <summary>
	/// Notices in order of completion; entries stay after display, and currentDisplayIndex marks
	/// the last one shown, with -1 meaning none yet.
	/// </summary>
	List<QuestDisplayData> displayingQueue;

	int currentDisplayIndex = -1;

	float displayDuration = 2f;

	public bool isInGame = true;

	/// <summary>
	/// Quest IDs in currentQuest order, so an index here is also a slot index into currentQuest,
	/// startLevelsQC and questResult.
	/// </summary>
	public static List<int> activeQuests;
	/// <summary>
	/// Each slot's quest level when levels were last assigned; a quest counts as completed once its
	/// live level exceeds this.
	/// </summary>
	public List<int> startLevelsQC;

	void Awake () {
		instance = this;

		// A round is detected by the presence of the HUD; this flag selects which checks Update
		// runs and how completeQuest treats the slot.
		isInGame = GUIHUD.instance != null;

		if (GameObject.Find("QuestNotification") != null){
			tooltip = GameObject.Find("QuestNotification").GetComponent<TooltipControl>();
		}

		displayingQueue = new List<QuestDisplayData>();
			
		// Six enemy-type counters and eight drop-type counters; the drop quests index the second
		// list up to the drop table's length, so that table must not exceed eight entries.
		inRoundEnemiesDestroyed = new List<int>{0, 0, 0, 0, 0, 0};
		inRoundDropsPickedUp = new List<int>{0, 0, 0, 0, 0, 0, 0, 0};
	}

	public List<int> currentChars;
	public List<int> inRoundEnemiesDestroyed;
	public int inRoundTurretsDestroyed;
	public int inRoundRocksDestroyed;
	public List<int> inRoundDropsPickedUp;
	public float aliveTime;
	public int inRoundDieTimes;
	public int skillActivationTimes;
	/// <summary>
	/// A value of -1 means not started; Update sets the invincible and no-skill start distances to
	/// the current distance whenever they are negative.
	/// </summary>
	public float invincibleStartDistance = -1f;
	public float soloStartDistance = -1f;
	public float noskillStartDistance = -1f;

	void Start () {
		assignStartLevels();

		if (isInGame){
			if (GUIEndGame.gameResult != null) {
				if (GUIEndGame.gameResult.questResult == null){
					// One entry per quest slot, with -1 meaning no reward earned this round;
					// completeQuest writes the reward into the matching slot.
					GUIEndGame.gameResult.questResult = new List<float>();

					for (int i = 0; i < DataControl.dataPlayer["currentQuest"].list.Count; i++){
						GUIEndGame.gameResult.questResult.Add(-1f);
					}
				}
			}
		}
	}

	void Update () {
		if (isInGame){
			// Three slots: -1 for an empty slot, -2 for a dead hero, otherwise the hero's ID, so
			// hero quests only advance for living heroes.
			currentChars = new List<int>{-1, -1, -1};

			for (int i = 0; i < PlayerGroupControl.instance.chars.Count; i++) {
				if (PlayerGroupControl.instance.chars[i] == null){
					currentChars[i] = -1;
				} else if (PlayerGroupControl.instance.chars[i].isDead){
					currentChars[i] = -2;
				} else {
					currentChars[i] = PlayerGroupControl.instance.chars[i].heroID;
				}
			}
			
			if (noskillStartDistance < 0){
				noskillStartDistance = DataControl.currentTraveledDistance;
			}

			if (invincibleStartDistance < 0){
				invincibleStartDistance = DataControl.currentTraveledDistance;
			}

			checkDistanceBasedQuests();

			checkKillBasedQuests();

			checkDropBasedQuests();

			checkOtherQuests();
			
		} else {
			checkShopBasedQuests();
		}

		checkHybridInOutGameQuests();

		// Notices are shown one at a time: the next queued entry appears only after the tooltip's
		// hide timer has run out, so two completions in one frame show one after the other.
		if (tooltip != null){
			if (tooltip.hideTimer <= 0 && displayingQueue.Count > 0){
				if (currentDisplayIndex < displayingQueue.Count - 1){
					currentDisplayIndex ++;
					
					showQuestComplete(displayingQueue[currentDisplayIndex]);
				}
			}
		}
	}

	public static void getNextQuests () {
		int freeSlots = 3;
		
		// A negative first entry marks the list as unset, so it is emptied and all three slots are
		// filled; otherwise quests past their max level are dropped and only the freed slots are
		// filled.
		if (DataControl.dataPlayer["currentQuest"].list.Count > 0 && DataControl.dataPlayer["currentQuest"][0].n < 0){
			DataControl.dataPlayer["currentQuest"].list = new System.Collections.ArrayList();
		} else {
			//Clear previous completed quests first
			for (int i = DataControl.dataPlayer["currentQuest"].list.Count - 1; i >= 0; i--){
				if (isQuestMaxLevel((int)DataControl.dataPlayer["currentQuest"][i].n)){
					DataControl.dataPlayer["currentQuest"].list.RemoveAt(i);
				}
			}
			
			freeSlots -= DataControl.dataPlayer["currentQuest"].list.Count;
		}
		
		for (int i = 0; i < freeSlots; i++){
			// Each call sees the quest added in the previous pass, so no quest is picked twice; -1
			// means nothing is left to offer.
			int nextQuestToAdd = getNextQuest();
			
			if (nextQuestToAdd >= 0) {
				DataControl.dataPlayer["currentQuest"].list.Add(new JSONObject((float)nextQuestToAdd));
			} else {
				break;
			}
		}
		
		if (freeSlots > 0) {
			DataControl.savePlayerData(false);
		}

		updateActiveQuests();

		// Requires instance to exist, since start levels are kept on the component.
		instance.assignStartLevels();
	}

	public static void updateActiveQuests () {
		activeQuests = new List<int>();

		for (int i = 0; i < DataControl.dataPlayer["currentQuest"].list.Count; i ++) {
			activeQuests.Add((int)DataControl.dataPlayer["currentQuest"][i].n);
		}
	}

	public void assignStartLevels () {
		startLevelsQC = new List<int>();
		
		for (int i = 0; i < DataControl.dataPlayer["currentQuest"].list.Count; i ++) {
			startLevelsQC.Add((int)DataControl.dataPlayer["questLevel"][(int)DataControl.dataPlayer["currentQuest"][i].n].n);
		}
	}

	public static int getNextQuest () {
		List<JSONObject> quests = DataControl.dataQuest.list.ToList<JSONObject>();
		List<JSONObject> pickableQuests = new List<JSONObject>();

		if (DataControl.dataPlayer["currentQuest"].list.Count > 0){
			for (int i = quests.Count - 1; i >= 0; i--){
				foreach (JSONObject currentQuestID in DataControl.dataPlayer["currentQuest"].list){
					if (currentQuestID.n == quests[i]["questID"].n){
						quests.RemoveAt(i);
						break;
					}
				}
			}
		}

		// Sorted by current reward, lowest first, so the loop below meets the cheapest quests
		// first.
		quests.Sort(delegate(JSONObject x, JSONObject y) { return calcReward((int)x["questID"].n).CompareTo(calcReward((int)y["questID"].n)); });
		
		float lowestCompositeReward = -1;
		foreach (JSONObject quest in quests) {
			if (quest["maxLevel"].n >= DataControl.dataPlayer["questLevel"][(int)quest["questID"].n].n) {
				float compositeReward = quest["reward"].n + DataControl.dataPlayer["questLevel"][(int)quest["questID"].n].n * quest["rewardMult"].n * quest["reward"].n;
				
				if (lowestCompositeReward == -1) {
					lowestCompositeReward = compositeReward;
				}

				// The first eligible quest sets the lowest reward, and the loop stops at the first
				// higher one, so only quests tied at that reward are pickable. Example: eligible
				// rewards 100, 100, 150 leave the first two, and one of them is drawn at random.
				if (compositeReward > lowestCompositeReward){
					break;
				} else {
					pickableQuests.Add(quest);
				}
			}
		}
		
		if (pickableQuests.Count > 0) {
			return (int)pickableQuests[Random.Range(0, pickableQuests.Count)]["questID"].n;
		} else {
			return -1;
		}
	}

	/// <summary>
	/// The quest's row is read by position, so questID is expected to match its index in the table.
	/// The reward grows linearly with level: reward 100 and rewardMult 0.5 at level 2 give 100 + 2
	/// × 0.5 × 100 = 200.
	/// </summary>
	public static float calcReward (int questID) {
		JSONObject dataQuestTarget = DataControl.dataQuest[questID];
		
		return dataQuestTarget["reward"].n + DataControl.dataPlayer["questLevel"][(int)dataQuestTarget["questID"].n].n * dataQuestTarget["rewardMult"].n * dataQuestTarget["reward"].n;
	}

	/// <summary>
	/// Uses the same scaling on require: require 500 and requireMult 1 at level 3 give 500 + 3 × 1
	/// × 500 = 2000.
	/// </summary>
	public static float calcRequire (int questID) {
		JSONObject dataQuestTarget = DataControl.dataQuest[questID];
		
		return dataQuestTarget["require"].n + DataControl.dataPlayer["questLevel"][(int)dataQuestTarget["questID"].n].n * dataQuestTarget["requireMult"].n * dataQuestTarget["require"].n;
	}

	/// <summary>
	/// The test is strictly greater, so maxLevel itself is still playable: with maxLevel 4, levels
	/// 0 to 4 are open and the quest is finished at 5.
	/// </summary>
	public static bool isQuestMaxLevel (int questID) {
		return (DataControl.dataPlayer["questLevel"][questID].n > DataControl.dataQuest[questID]["maxLevel"].n);
	}

	/// <summary>
	/// Awards the current-level reward before the level is raised, so the payout and the notice
	/// match the level just cleared. Progress is reset to 0 for the next level.
	/// </summary>
	public static void completeQuest (int questID) {
		if (instance != null) {
			instance.displayingQueue.Add(new QuestDisplayData(questID, (int)DataControl.dataPlayer["questLevel"][questID].n, DataControl.dataLanguage["quest"][questID]["name"].str, getDesc(questID)));
		}

		DataControl.dataPlayer.SetField("gold", new JSONObject(DataControl.dataPlayer["gold"].n + calcReward(questID)));

		if (instance.isInGame && GUIEndGame.gameResult != null){
			for (int i = 0; i < DataControl.dataPlayer["currentQuest"].list.Count; i++){
				if ((int)DataControl.dataPlayer["currentQuest"][i].n == questID) {
					// questResult shares slot order with currentQuest, so the reward lands in the
					// entry Start created for this slot.
					GUIEndGame.gameResult.questResult[i] = calcReward(questID);
					break;
				}
			}
		}
		
		// Progress is reset because setQuestProg only raises values; without the reset, the new
		// level could not count up from zero.
		DataControl.dataPlayer["questProg"].list[questID] = new JSONObject(0f);
		
		DataControl.dataPlayer["questLevel"].list[questID] = new JSONObject(DataControl.dataPlayer["questLevel"][questID].n + 1f);
		
		if (!instance.isInGame) {
			// Outside a round, the quest leaves its slot at once and getNextQuests refills the
			// slots and saves. In a round, it keeps its slot and isQuestCompleted blocks further
			// checks until OnDisable removes it.
			for (int j = 0; j < DataControl.dataPlayer["currentQuest"].list.Count; j ++){
				if ((int)DataControl.dataPlayer["currentQuest"][j].n == questID) {
					DataControl.dataPlayer["currentQuest"].list.RemoveAt(j);
					break;
				}
			}
			
			getNextQuests();
		} else {
			DataControl.savePlayerData(false);
		}
	}

	public void showQuestComplete (QuestDisplayData qData) {
		if (tooltip != null){
			Sound2D.instance.play(DataControl.dataSounds["gui"]["missionComplete"].str);
			
			tooltip.showTooltip(qData.name, string.Empty, displayDuration);

			tooltip.transform.Find("Level").GetComponent<UILabel>().text = (qData.questLevel + 1).ToString();

			Holoville.HOTween.Sequence seq = new Holoville.HOTween.Sequence();
			// Both tweens play from the given value back to the current one: the panel from five
			// times its width over 0.2 seconds, then the level badge from double size, starting at
			// 0.2 seconds.
			seq.Insert(0, Holoville.HOTween.HOTween.From(tooltip.gameObject.transform, 0.2f, new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(5f, 1f, 1f)).Ease(Holoville.HOTween.EaseType.EaseOutBack)));
			seq.Insert(0.2f, Holoville.HOTween.HOTween.From(tooltip.transform.Find("LevelBG"), 0.2f, new Holoville.HOTween.TweenParms().Prop("localScale", tooltip.transform.Find("LevelBG").localScale * 2f).Ease(Holoville.HOTween.EaseType.EaseOutBack)));
			seq.Play();
		}
	}

	public static string getDesc (int questID) {
		// The localized text must contain an [x] marker. The text before it, the requirement in
		// white color tags and the text after it are joined, followed by the reward in the gold
		// color. Example: "Travel [x] m" at require 500 becomes "Travel [FFFFFF]500[-] m" plus the
		// reward line.
		return DataControl.dataLanguage["quest"][questID]["desc"].str.Split(new string[] {"[x]"}, System.StringSplitOptions.None)[0] + "[FFFFFF]" + calcRequire(questID) + "[-]" + DataControl.dataLanguage["quest"][questID]["desc"].str.Split(new string[] {"[x]"}, System.StringSplitOptions.None)[1] + "\nReward: [" + DataControl.strColorGold + "]" + calcReward(questID) + "[-] Gold";
	}

	public bool isQuestCompleted (int questID) {
		// Requires questID to be active, because its position in activeQuests picks the matching
		// slot in startLevelsQC. The result is true once the live level has passed that start
		// level, for example start 2 and live 3.
		return (startLevelsQC[activeQuests.IndexOf(questID)] < (int)DataControl.dataPlayer["questLevel"][questID].n);
	}

	public static void setQuestProg (int questID, float prog, bool save = false) {
		// Progress only ever rises; lower values are ignored.
		if (prog > DataControl.dataPlayer["questProg"][questID].n){
			DataControl.dataPlayer["questProg"].list[questID] = new JSONObject(prog);

			if (save){
				DataControl.savePlayerData(false);
			}
		}
	}

	public void checkDistanceBasedQuests () {
		
		if (activeQuests.Contains(0) && !isQuestMaxLevel(0) && !isQuestCompleted(0) && !PlayerGroupControl.instance.isDead) {
			float _distance = calcRequire(0);

			// Progress is currentTraveledDistance itself with no start offset, unlike quests 11,
			// 58 and 60.
			setQuestProg(0, DataControl.currentTraveledDistance, false);

			if (DataControl.currentTraveledDistance >= _distance) {
				completeQuest(0);
			}
		}
		
		// Hero quests start at ID 3, one per hero; hero i only advances while currentChars holds
		// i.
		for (int i = 0; i < DataControl.dataHeroes.list.Count; i ++){
			if (activeQuests.Contains(i + 3) && !isQuestMaxLevel(i + 3) && !isQuestCompleted(i + 3) && currentChars.Contains(i)) {
				float _distance = calcRequire(i + 3);

				setQuestProg(i + 3, DataControl.currentTraveledDistance, false);

				if (DataControl.currentTraveledDistance >= _distance) {
					completeQuest(i + 3);
				}
			}
		}
		
		if (activeQuests.Contains(11) && !isQuestMaxLevel(11) && !isQuestCompleted(11) && invincibleStartDistance > -1) {
			// Completion is measured from the recorded start, while progress stores the total
			// distance: start 300 with requirement 200 completes at 500.
			float _distance = invincibleStartDistance + calcRequire(11);

			setQuestProg(11, DataControl.currentTraveledDistance, false);

			if (DataControl.currentTraveledDistance >= _distance) {
				completeQuest(11);
			}
		}
		
		// Vehicle quests start at ID 12 and cover every vehicle in the table except the last. They
		// read the stored vehicleDistance, which is zeroed on completion so the next level counts
		// from zero.
		for (int i = 0; i < DataControl.dataVehicles.list.Count - 1; i ++){
			if (activeQuests.Contains(i + 12) && !isQuestMaxLevel(i + 12) && !isQuestCompleted(i + 12)) {
				float _distance = calcRequire(i + 12);

				setQuestProg(i + 12, DataControl.dataPlayer["vehicleDistance"][i].n, false);

				if (DataControl.dataPlayer["vehicleDistance"][i].n >= _distance) {
					DataControl.dataPlayer["vehicleDistance"].list[i] = new JSONObject(0f);
					completeQuest(i + 12);
				}
			}
		}

		if (activeQuests.Contains(58) && !isQuestMaxLevel(58) && !isQuestCompleted(58) && soloStartDistance > -1) {
			float _distance = soloStartDistance + calcRequire(58);

			setQuestProg(58, DataControl.currentTraveledDistance, false);

			if (DataControl.currentTraveledDistance >= _distance) {
				completeQuest(58);
			}
		}

		if (activeQuests.Contains(60) && !isQuestMaxLevel(60) && !isQuestCompleted(60) && noskillStartDistance > -1 && !PlayerGroupControl.instance.isDead) {
			float _distance = noskillStartDistance + calcRequire(60);

			setQuestProg(60, DataControl.currentTraveledDistance, false);

			if (DataControl.currentTraveledDistance >= _distance) {
				completeQuest(60);
			}
		}
	}

	public void checkKillBasedQuests () {
		if (isValidToCheck(65) && GUIEndGame.gameResult != null){
			setQuestProg(65, GUIEndGame.gameResult.enemiesDefeated, false);

			if ((int)GUIEndGame.gameResult.enemiesDefeated >= (int)calcRequire(65)) {
				completeQuest(65);
			}
		}

		if (isValidToCheck(66)){
			setQuestProg(66, DataControl.dataPlayer["enemyKills"].n, false);
			
			if ((int)DataControl.dataPlayer["enemyKills"].n >= (int)calcRequire(66)) {
				// Stored counters are zeroed before completing so the next level starts from zero.
				// Round counters are left alone, since the quest stays blocked for the rest of the
				// round.
				DataControl.dataPlayer.SetField("enemyKills", new JSONObject(0f));
				completeQuest(66);
			}
		}

		// Quests 15 to 20 read the six in-round enemy counters, 21 to 26 below read the stored
		// ones, and 27 to 29 read kills by each of three vehicles.
		for (int i = 0; i < 6; i ++){
			if (isValidToCheck(15 + i)){

				setQuestProg(15 + i, inRoundEnemiesDestroyed[i], false);

				if (inRoundEnemiesDestroyed[i] >= (int)calcRequire(15 + i)){
					completeQuest(15 + i);
				}
			}
		}

		for (int i = 0; i < 6; i ++){
			if (isValidToCheck(21 + i)){

				setQuestProg(21 + i, DataControl.dataPlayer["enemiesDestroyed"][i].n, false);

				if ((int)DataControl.dataPlayer["enemiesDestroyed"][i].n >= (int)calcRequire(21 + i)){
					DataControl.dataPlayer["enemiesDestroyed"].list[i] = new JSONObject(0f);
					completeQuest(21 + i);
				}
			}
		}

		for (int i = 0; i < 3; i ++){
			if (isValidToCheck(27 + i)){

				setQuestProg(27 + i, DataControl.dataPlayer["killsByVehicle"][i].n, false);

				if ((int)DataControl.dataPlayer["killsByVehicle"][i].n >= (int)calcRequire(27 + i)){
					DataControl.dataPlayer["killsByVehicle"].list[i] = new JSONObject(0f);
					completeQuest(27 + i);
				}
			}
		}

		if (isValidToCheck(57)){
			setQuestProg(57, inRoundTurretsDestroyed, false);
			
			if (inRoundTurretsDestroyed >= (int)calcRequire(57)){
				completeQuest(57);
			}
		}
		
		if (isValidToCheck(67)){
			setQuestProg(67, DataControl.dataPlayer["turretsDestroyed"].n, false);
			
			if ((int)DataControl.dataPlayer["turretsDestroyed"].n >= (int)calcRequire(67)){
				DataControl.dataPlayer.SetField("turretsDestroyed", new JSONObject(0f));
				completeQuest(67);
			}
		}

		if (isValidToCheck(61)){
			setQuestProg(61, inRoundRocksDestroyed, false);
			
			if (inRoundRocksDestroyed >= (int)calcRequire(61)){
				completeQuest(61);
			}
		}
		
		if (isValidToCheck(62)){
			setQuestProg(62, DataControl.dataPlayer["rocksDestroyed"].n, false);
			
			if ((int)DataControl.dataPlayer["rocksDestroyed"].n >= (int)calcRequire(62)){
				DataControl.dataPlayer.SetField("rocksDestroyed", new JSONObject(0f));
				completeQuest(62);
			}
		}
	}

	public void checkDropBasedQuests () {
		if (isValidToCheck(9) && GUIEndGame.gameResult != null){
			setQuestProg(9, GUIEndGame.gameResult.goldCollected, false);
			
			if ((int)GUIEndGame.gameResult.goldCollected >= (int)calcRequire(9)) {
				completeQuest(9);
			}
		}

		// Drop quests take one ID per drop type: 41 onward for this round and 49 onward for the
		// stored totals.
		for (int i = 0; i < DataControl.dataDrops.list.Count; i ++){
			if (isValidToCheck(41 + i)){

				setQuestProg(41 + i, inRoundDropsPickedUp[i], false);

				if (inRoundDropsPickedUp[i] >= (int)calcRequire(41 + i)){
					completeQuest(41 + i);
				}
			}
		}

		for (int i = 0; i < DataControl.dataDrops.list.Count; i ++){
			if (isValidToCheck(49 + i)){

				setQuestProg(49 + i, DataControl.dataPlayer["dropsPickedUp"][i].n, false);

				if ((int)DataControl.dataPlayer["dropsPickedUp"][i].n >= (int)calcRequire(49 + i)){
					DataControl.dataPlayer["dropsPickedUp"].list[i] = new JSONObject(0f);
					completeQuest(49 + i);
				}
			}
		}
	}

	/// <summary>
	/// Called from Update both in and out of a round; it reads the stored goldCollected total and
	/// zeroes it on completion.
	/// </summary>
	public void checkHybridInOutGameQuests () {
		//desc: Hybrid In/Out-Game quests (Gold Collected)
		
		if (isValidToCheck(10)){

			setQuestProg(10, DataControl.dataPlayer["goldCollected"].n, false);

			if ((int)DataControl.dataPlayer["goldCollected"].n >= (int)calcRequire(10)){
				DataControl.dataPlayer.SetField("goldCollected", new JSONObject(0f));
				completeQuest(10);
			}
		}
	}

	/// <summary>
	/// A hero is fully upgraded when weapon and armor reach the hero's maxLevel in the leveling
	/// table and every skill is at 5 or more. A hero with no skills is judged on weapon and armor
	/// alone.
	/// </summary>
	public static bool isHeroFullyUpgraded (int heroID) {
		if (DataControl.dataPlayer["heroes"][heroID]["weapon"].n < DataControl.dataLeveling["levelMod"][heroID]["maxLevel"].n) {
			return false;
		}
		if (DataControl.dataPlayer["heroes"][heroID]["armor"].n < DataControl.dataLeveling["levelMod"][heroID]["maxLevel"].n) {
			return false;
		}
		for (int i = 0; i < DataControl.dataPlayer["heroes"][heroID]["skills"].list.Count; i ++) {
			if (DataControl.dataPlayer["heroes"][heroID]["skills"][i].n < 5) {
				return false;
			}
		}
		
		return true;
	}

	public static int calcFullyUpgradedHeroes () {
		int number = 0;
		
		for (int i = 0; i < DataControl.dataPlayer["heroes"].list.Count; i ++) {
			// Counts the stored isFullyUpgraded flags instead of calling isHeroFullyUpgraded, so
			// the result depends on those flags.
			if (DataControl.dataPlayer["heroes"][i]["isFullyUpgraded"].b){
				number ++;
			}
		}
		
		return number;
	}

	public void checkShopBasedQuests () {
		if (isValidToCheck(63)){

			setQuestProg(63, DataControl.dataPlayer["goldSpent"].n, false);

			if (DataControl.dataPlayer["goldSpent"].n >= calcRequire(63)){
				DataControl.dataPlayer.SetField("goldSpent", new JSONObject(0f));
				completeQuest(63);
			}
		}

		if (isValidToCheck(33)){
			int fullyUpgradedHeroes = calcFullyUpgradedHeroes();

			setQuestProg(33, fullyUpgradedHeroes, false);

			if (fullyUpgradedHeroes >= (int)calcRequire(33)){
				completeQuest(33);
			}
		}
	}

	public void checkOtherQuests () {
		//desc: Other quests (Combo, Play Time, Die Notification)

		if (isValidToCheck(1)  && GUIEndGame.gameResult != null){
			setQuestProg(1, GUIEndGame.gameResult.highestCombo, false);
			
			if (GUIEndGame.gameResult.highestCombo >= (int)calcRequire(1)) {
				completeQuest(1);
			}
		}

		if (isValidToCheck(2)){
			setQuestProg(2, DataControl.dataPlayer["roundsPlayed"].n, false);
			
			if ((int)DataControl.dataPlayer["roundsPlayed"].n >= (int)calcRequire(2)) {
				DataControl.dataPlayer.SetField("roundsPlayed", new JSONObject(0f));
				completeQuest(2);
			}
		}

		if (isValidToCheck(30)){

			setQuestProg(30, inRoundDieTimes, false);

			if (inRoundDieTimes >= (int)calcRequire(30)) {
				completeQuest(30);
			}
		}

		if (isValidToCheck(31)){

			setQuestProg(31, DataControl.dataPlayer["dieTimes"].n, false);

			if ((int)DataControl.dataPlayer["dieTimes"].n >= (int)calcRequire(31)) {
				DataControl.dataPlayer.SetField("dieTimes", new JSONObject(0f));
				completeQuest(31);
			}
		}
		

		if (isValidToCheck(32)){

			// With aliveTime divided by 60, a requirement of 2 is met once aliveTime reaches 120;
			// a value of 150 gives progress 2.5.
			setQuestProg(32, aliveTime / 60f, false);

			if (aliveTime / 60f >= calcRequire(32)) {
				completeQuest(32);
			}
		}

		if (isValidToCheck(59)){

			setQuestProg(59, skillActivationTimes, false);

			if (skillActivationTimes >= (int)calcRequire(59)) {
				completeQuest(59);
			}
		}

		// Shop-item quests cover every shop entry except the last; usage counts are stored and
		// zeroed on completion.
		for (int i = 0; i < DataControl.dataShop.list.Count - 1; i ++){
			if (isValidToCheck(34 + i)){

				setQuestProg(34 + i, DataControl.dataPlayer["shopItemsUsed"][i].n, false);

				if ((int)DataControl.dataPlayer["shopItemsUsed"][i].n >= (int)calcRequire(34 + i)){
					DataControl.dataPlayer["shopItemsUsed"].list[i] = new JSONObject(0f);
					completeQuest(34 + i);
				}
			}
		}
	}

	public bool isValidToCheck (int questID) {
		// The order of the checks matters: isQuestCompleted looks up the quest's slot, so it must
		// run only after Contains has confirmed the quest is active.
		return activeQuests.Contains(questID) && !isQuestMaxLevel(questID) && !isQuestCompleted(questID);
	}

	/// <summary>
	/// Ends the round by removing every completed quest, scanning from the last slot so a removal
	/// does not shift the indices still to be scanned.
	/// </summary>
	void OnDisable () {
		if (!isInGame){
			return;
		}

		// i indexes activeQuests but removes from currentQuest; both share one order, so the same
		// slot is removed.
		for (int i = activeQuests.Count - 1; i >= 0; i--){
			if (isQuestCompleted(activeQuests[i])){
				DataControl.dataPlayer["currentQuest"].list.RemoveAt(i);
			}
		}

		updateActiveQuests();
		
		DataControl.savePlayerData(false);
	}
}
