using UnityEngine;

/// <summary>
/// A pick-up left by a dead enemy (the pfDropRef prefab). It moves with the ground until the
/// squad's loot zone marks it as being looted, then applies its drop to the squad, counts it for
/// the drop quests and goes. A drop left behind goes too.
/// </summary>
public class DropControl : MonoBehaviour {

	/// <summary>
	/// Vehicle and rhino drops still waiting; BaseUnit drops no other while one waits.
	/// </summary>
	public static int vehicleDropCount;

	public bool isBeingLooted;

	private string _dropType;
	public string dropType{
		get{ return _dropType; }
		set{
			_dropType = value;
			if (isVehicleDrop) vehicleDropCount++;
		}
	}

	bool isVehicleDrop{
		get{ return _dropType=="DROP_VEHICLE" || _dropType=="DROP_RHINO"; }
	}

	void Update () {
		if (_ROOT.instance.isPaused) return;

		transform.position += GroundSlide.instance.velocity;

		// While a magnet lasts every drop is pulled in, except during a camera zoom, as in
		// LootControl.
		if (PlayerGroupControl.instance.itemMagnetDur > 0 && CameraControl.instance.zoomTarget == null)
			isBeingLooted = true;

		if (isBeingLooted){
			loot();
			remove();
		}else if (transform.position.z < _ROOT.originZ){
			remove();
		}
	}

	/// <summary>
	/// The values come from dataDrops[dropType]: [0] the heal percent, the bomb damage (0 kills) or
	/// the duration; [1] the rapid-fire multiplier.
	/// </summary>
	void loot(){
		PlayerGroupControl pgc = PlayerGroupControl.instance;
		JSONObject values = DataControl.dataDrops[dropType];

		switch (dropType){
			case "DROP_SHEAL":
			case "DROP_LHEAL":
				// The medkit skill raises every heal.
				pgc.addHealthPercent(values[0].n * pgc.medkitHealMult);
				break;
			case "DROP_VEHICLE":
				pgc.spawnVehicle();
				break;
			case "DROP_RHINO":
				pgc.spawnRhino();
				break;
			case "DROP_BOMB":
				pgc.skc.skillBombAll(values[0].n);
				break;
			case "DROP_MAGNET":
				pgc.itemMagnetDur = values[0].n;
				break;
			case "DROP_RAPID":
				pgc.itemROFdur = values[0].n;
				pgc.itemROFmult = values[1].n;
				break;
			case "DROP_REVIVE":
				foreach (PlayerControl pc in pgc.chars)
					if (pc != null) pc.revive();
				break;
		}

		// The drop quests count each kind by its place in dataDrops.
		int i = DataControl.dataDrops.keys.IndexOf(dropType);
		if (QuestControl.instance.isValidToCheck(41 + i))
			QuestControl.instance.inRoundDropsPickedUp[i]++;
		if (QuestControl.instance.isValidToCheck(49 + i))
			DataControl.dataPlayer["dropsPickedUp"].list[i] = new JSONObject(DataControl.dataPlayer["dropsPickedUp"][i].n + 1);
	}

	void remove(){
		if (isVehicleDrop) vehicleDropCount--;
		Destroy(gameObject);
	}
}
