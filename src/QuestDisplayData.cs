/*
 * Carries one notice from completeQuest to showQuestComplete: the quest ID, the cleared level, the
 * name and the description.
 */
using UnityEngine;

public class QuestDisplayData {
	public int questID;
	public int questLevel;
	public string name;
	public string desc;

	public QuestDisplayData () {}
	public QuestDisplayData (int _questID, int _questLevel, string _name, string _desc) {
		questID = _questID;
		questLevel = _questLevel;
		name = _name;
		desc = _desc;
	}
}
