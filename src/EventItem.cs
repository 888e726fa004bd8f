/*
 * Runs one map event: it spawns enemies or special hazards once the distance the player has
 * traveled reaches a threshold, then moves that threshold forward by a random repeat delay.
 * Assigning eventData copies the known keys into fields and rolls the first startDistance between
 * startDistanceMin and startDistanceMax. Each Update compares DataControl.currentTraveledDistance
 * with startDistance. It holds the event back while a boss or an active Rhino item blocks it, and
 * removes the item once endDistance is passed. Enemies come from EventControl's pools, while
 * specials are instantiated fresh under GroundSlide's enemy container.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventItem : MonoBehaviour {

	public int quantityMin = 1;
	public int quantityMax = 1;
	/// <summary>
	/// A value of 100 or more means "not given": the spawn methods replace it with a random X.
	/// </summary>
	public float positionX = 100.0f;		// position x to instantiate, random if this value is not specified within data
	public float positionZ = 100.0f;		// position z to instantiate, random if this value is not specified within data
	
	/// <summary>
	/// For enemy formations these gaps are multiplied by the enemy's unitScale; meteor lines use
	/// them as they are.
	/// </summary>
	private float formHspace = 1.0f;		// horizontal formation gap
	private float formVspace = 2.0f;		// vertical formation gap
	
	private JSONObject _eventData;
	
	public int eventID;
	public int eventType;
	public float startDistanceMin;
	public float startDistanceMax;
	
	public int unitType;
	public float repeatDelayMin;
	public float repeatDelayMax;
	
	public float endDistance;
	
	public int formation;
	public int formWidth;
	public float varZ;
	
	public float startDistance;
	
	public bool isDelaying = false;
	
	public JSONObject eventData {
		get { return _eventData; }
		set {
			_eventData = value;
			
			processEvent();
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	
	public void processEvent() {
		// Assigning null leaves the previous field values untouched.
		if (_eventData == null) return;
		
		// Keys absent from the data keep their current values, and key order does not matter;
		// eventID is not read here.
		for (int i=0; i<_eventData.keys.Count; i++) {
			switch (_eventData.keys[i].ToString()) {
				case "eventType" : this.eventType = (int) _eventData[_eventData.keys[i].ToString()].n; break;
				case "startDistanceMin" : this.startDistanceMin = _eventData[_eventData.keys[i].ToString()].n; break;
				case "startDistanceMax" : this.startDistanceMax = _eventData[_eventData.keys[i].ToString()].n; break;
				case "unitType" : this.unitType = (int) _eventData[_eventData.keys[i].ToString()].n; break;
				case "positionX" : this.positionX = _eventData[_eventData.keys[i].ToString()].n; break;
				case "positionZ" : this.positionZ = _eventData[_eventData.keys[i].ToString()].n; break;
				case "quantityMin" : this.quantityMin = (int) _eventData[_eventData.keys[i].ToString()].n; break;
				case "quantityMax" : this.quantityMax = (int) _eventData[_eventData.keys[i].ToString()].n; break;
				case "formation" : this.formation = (int) _eventData[_eventData.keys[i].ToString()].n; break;
				case "varZ" : this.varZ = _eventData[_eventData.keys[i].ToString()].n; break;
				case "repeatDelayMin" : this.repeatDelayMin = _eventData[_eventData.keys[i].ToString()].n; break;
				case "repeatDelayMax" : this.repeatDelayMax = _eventData[_eventData.keys[i].ToString()].n; break;
				case "endDistance" : this.endDistance = _eventData[_eventData.keys[i].ToString()].n; break;
				case "formWidth" : this.formWidth = (int) _eventData[_eventData.keys[i].ToString()].n; break;
			}
		}
		// Random.Range on floats can return either bound, so startDistance lies within
		// [startDistanceMin, startDistanceMax].
		this.startDistance = Random.Range(this.startDistanceMin, this.startDistanceMax);
	}
	
	
	// Update is called once per frame
	void Update () {
		if (_ROOT.instance.isPaused) return;
		
		if (PlayerGroupControl.instance && PlayerGroupControl.instance.isDead) return;
		
		// If boss event, suspend events until boss is dead
		if (eventType == 0 && ((EventControl.isBossAlive && unitType != 0 && unitType != 1 && unitType != 2) || 
			((unitType == 15 || unitType == 16 || unitType == 17) && PlayerGroupControl.instance.itemRhinoDur > 0))
			) {
			// Enemy events are held while a boss lives unless their unit type is 0, 1 or 2, and
			// unit types 15 to 17 are held while itemRhinoDur is positive.
			this.isDelaying = true;
		} else {
			this.isDelaying = false;
		}
		
		if (this.isDelaying) {
			// Pushing startDistance forward by this frame's travel keeps the remaining gap
			// constant, so the event resumes the same distance away once it is released.
			this.startDistance += PlayerGroupControl.instance.frameTravelDistance;
			return;		// Don't do anything if delaying
		}
		
		// An endDistance of 0 or less means the event never expires.
		if (endDistance > 0 && DataControl.currentTraveledDistance >= endDistance) {
			Destroy(this.gameObject);
			// Removing the item from EventControl.eventItems keeps that list in step with the
			// living items.
			EventControl.instance.eventItems.Remove(this);
			return;
		}
		
		if (DataControl.currentTraveledDistance >= this.startDistance) {
			// While skipping, spawns are suppressed but startDistance still advances, so the
			// schedule keeps moving. Only types 0 and 2 have a spawn branch.
			if (!EventControl.isSkipping) {
				switch (this.eventType) {
					case 0 : 
						this.spawnEnemy(this.quantityMin, this.quantityMax, this.positionX); 
						break;
					case 2 : 
						this.spawnSpecial(this.quantityMin, this.quantityMax, this.positionX, this.positionZ); 
						break;
				}
			}
			// Example: a repeat delay of 6 to 10 with respawnRate 2 adds 3 to 5, while unit types
			// 15 to 17 ignore respawnRate. A zero delay fires again on the next frame.
			this.startDistance += Random.Range(
				this.repeatDelayMin, 
				this.repeatDelayMax
			) / (this.unitType == 15 || this.unitType == 16 || this.unitType == 17 ? 1 : EventControl.instance.respawnRate);
		}
		
	}


	
	
	// Temp Spawner
	public void spawnEnemy(int quantityMin = 1, int quantityMax = 1, float positionX = 100, float offsetZ = 0) {
		// Integer Random.Range excludes the upper bound, hence the +1: a range of 2 to 4 gives 2,
		// 3 or 4.
		int quantity = (quantityMin != quantityMax ? Random.Range(quantityMin, quantityMax + 1) : quantityMax);
		// The random X is picked once here and shared by every row spawned through the recursion
		// below.
		if (positionX >= 100) {
			positionX = Random.Range(-4.0f, 4.0f);
		}
        
        // A single row is placed directly when there is no width limit or the group fits in one
        // row.
        if (formWidth <= 0 || quantity <= this.formWidth) {
			// Takes exactly quantity enemies, growing the pool if needed.
			List<EnemyControl> whatEnemyArr = EventControl.instance.getAvailableEnemies(unitType, quantity);
	        for (int i=0; i<quantity; i++) {
				EnemyControl thisEnemy = whatEnemyArr[i];
				NGUITools.SetActive(thisEnemy.gameObject, true);
				thisEnemy.activate();
				
				// Marks the boss as alive, so Update holds back most other enemy events.
				if (thisEnemy.isBoss) {
					EventControl.isBossAlive = true;
					print ("BOSS SPAWN");
				}
				
				// positions the enemies in formation
				// Z Position
				float posZ = EventControl.spawnDistance + offsetZ + this.varZ * Random.value * DataControl.dataEnemies[unitType]["unitScale"].n * 2;
				
				// X Position
				float posX = positionX;
				// Formation 0 centres the row on positionX: with 5 enemies, hspace 1 and unitScale
				// 1, the offsets are -2, -1, 0, 1, 2. Other formation values keep every enemy at
				// positionX.
				switch (this.formation) {
					case 0 : posX += i * this.formHspace * thisEnemy.unitScale - Mathf.Floor(quantity/2f) * this.formHspace * thisEnemy.unitScale; break;
					// The V keeps the row's X layout and pulls the middle back in Z: with 5
					// enemies, vspace 2 and unitScale 1, the Z offsets are 0, -2, -4, -2, 0.
					case 1 :
						if (i > Mathf.Floor(quantity/2f)) {
							posZ -= ((quantity-i) - 1) * this.formVspace * thisEnemy.unitScale;
						} else {
							posZ -= i * this.formVspace * thisEnemy.unitScale;
						}
						posX = positionX + (i * this.formHspace*thisEnemy.unitScale - Mathf.Floor(quantity/2f) * this.formHspace * thisEnemy.unitScale);
						break;
				}
				// Y is fixed at 0. posZ already includes spawnDistance, offsetZ and the random
				// varZ term, which is scaled by twice the unit's data unitScale.
				thisEnemy.transform.position = new Vector3(posX, 0, posZ);
	        }
		} else {
			switch (this.formation) {
				case 0 :
				case 1 :
					// Splits the group into rows of formWidth plus a remainder: 7 enemies with
					// formWidth 3 give rows of 3, 3 and 1. Each row is passed its row index as
					// offsetZ, so the rows sit 1 unit apart in Z. Each recursive call asks for no
					// more than formWidth enemies, so it takes the single-row branch.
					int maxFormationRow = Mathf.CeilToInt((float) quantity / (float) this.formWidth);
					for (int formationCounter=0; formationCounter<maxFormationRow; formationCounter++) {
						if (formationCounter < maxFormationRow - 1) {
							this.spawnEnemy(this.formWidth, this.formWidth, positionX, formationCounter);
						} else {
							int formationRowRemaining = quantity - (this.formWidth * (maxFormationRow - 1));
							this.spawnEnemy(formationRowRemaining, formationRowRemaining, positionX, formationCounter);
						}
					}
					break;
			}
		}
	}
	
	
	/// <summary>
	/// gap becomes delayStart, which staggers the meteors in a line.
	/// </summary>
	public void spawnSpecialMeteor(float posX, float posZ, int unitType, float gap = 0) {
        GameObject meteorObj = (GameObject) Object.Instantiate(Prefabs.instance.pfSpecialMeteor, new Vector3(posX, 0, posZ), transform.rotation);
		meteorObj.transform.parent = GroundSlide.instance.enemyContainer.transform;
		SpecialMeteor smc = meteorObj.GetComponent<SpecialMeteor>();
		// Uses the prefab's child named BurnFire as the model.
		smc.goModel = smc.transform.Find("BurnFire").gameObject;
		smc.unitProps = DataControl.dataSpecials[unitType];
		smc.delayStart = gap;
	}
	
	public void spawnSpecialRock(float posX, float posZ, int unitType) {
		GameObject rockObj = (GameObject) Object.Instantiate(Prefabs.instance.pfSpecialRock);
		SpecialRock rock = rockObj.GetComponent<SpecialRock>();
		rock.activate();
		rock.unitProps = DataControl.dataSpecials[unitType];
		rock.transform.parent = GroundSlide.instance.enemyContainer.transform;
		// Rocks sit at a height of 2 and are turned a half-turn around Y.
		rock.transform.position = new Vector3(posX, 2, posZ);
		rock.transform.rotation = Quaternion.Euler(0, -180, 0);
	}
	
	public void spawnSpecial(int quantityMin = 1, int quantityMax = 1, float positionX = 100, float positionZ = 0) {
	    // Here unitType indexes DataControl.dataSpecials, not dataEnemies.
	    int quantity = (quantityMin != quantityMax ? Random.Range(quantityMin, quantityMax + 1) : quantityMax);
		BaseUnit baseScript;
        GameObject newEnemy;
        switch (unitType) {
            case 0 :			// Meteor
				if (positionX >= 100) {
	                positionX = Random.Range(-3.5f, 3.5f);
				}
				// Update passes positionZ, which defaults to 100, so meteors get a random Z from
				// 10 to 50 unless the data sets it.
				if (positionZ >= 100) {
	                positionZ = Random.Range(10f, 50f);
				}
				
                if (quantity <= 1) {
					spawnSpecialMeteor(positionX, positionZ, unitType);
	            } else {
	                for (int i=0; i<quantity; i++) {
						// Lines step toward the centre: starting at X -2, three meteors land at
						// -2, -1 and 0, with Z rising by 2 each and delays of 0, gap and 2 × gap.
						if (positionX < 0) {
							spawnSpecialMeteor(positionX + i * formHspace, positionZ + i * formVspace, unitType, DataControl.dataSpecials[unitType]["gap"].n * i);
						} else {
							spawnSpecialMeteor(positionX - i * formHspace, positionZ + i * formVspace, unitType, DataControl.dataSpecials[unitType]["gap"].n * i);
						}
	                }
	            }
                break;
            
            case 1 :			// Rock
				if (positionX >= 100) {
	                positionX = Random.Range(-3.0f, 3.0f);
				}
				// Rocks always appear 10 units nearer than spawnDistance, at Z 70 with the
				// default.
				spawnSpecialRock(positionX, EventControl.spawnDistance - 10, unitType);
                break;
            
            case 2 :			// Laser Turret
				if (positionX >= 100) {
	                // Turrets sit at one edge, X 4 or -4, with equal odds.
	                positionX = (Random.value > 0.5f ? 4 : -4);
				}
                newEnemy = (GameObject) Object.Instantiate(Prefabs.instance.pfSpecialLaserTurret, new Vector3(positionX, 0, EventControl.spawnDistance), transform.rotation);
				newEnemy.transform.parent = GroundSlide.instance.enemyContainer.transform;
				baseScript = newEnemy.GetComponent<BaseUnit>();
				baseScript.activate();
				baseScript.unitProps = DataControl.dataSpecials[unitType];
                // The turret on the left edge turns +90 degrees and the one on the right turns
                // -90.
                if (positionX < 0) {
                    newEnemy.transform.localRotation = Quaternion.Euler(0.0f, 90.0f, 0.0f);
                } else {
                    newEnemy.transform.localRotation = Quaternion.Euler(0.0f, -90.0f, 0.0f);
                }

                break;
			case 3 :			// MissileControl
			
				// No missile is fired while the Rhino item is active; the return ends
				// spawnSpecial.
				if (PlayerGroupControl.instance.itemRhinoDur > 0) return;
				
				newEnemy = (GameObject) Object.Instantiate(Prefabs.instance.pfSpecialMissile);
				newEnemy.transform.position = new Vector3(0, 0.8f, 80.0f);
				newEnemy.transform.rotation = Quaternion.Euler(0, 180, 0);
				SpecialMissile spm = newEnemy.GetComponent<SpecialMissile>();
				spm.moveSpeed = DataControl.dataSpecials[unitType]["moveSpeed"].n;
				spm.trackSpeed = DataControl.dataSpecials[unitType]["trackSpeed"].n;
				// The data's countdown value becomes the missile's prewarm duration, and its
				// position and rotation are fixed whatever positionX and positionZ are.
				spm.prewarmDur = DataControl.dataSpecials[unitType]["countdown"].n;
				
				break;
        }
	}
}
