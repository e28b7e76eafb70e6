using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns terrain ahead of the player on a coroutine tick: obstacles by default, a landscape piece
/// every few obstacles, and a river on a fixed cycle with quiet ticks kept around it.
/// </summary>
public class SpawnerController : MonoBehaviour {

	private Vector3 localScaleTmp;
	private int firstLandscapeAndInterval;
	private bool avoidNextObstacle;
	private bool avoidAllBecauseRiver;
	private bool avoidLandscapeBecauseRiver;
	private bool firstRiverSpawned;
	private int objectNameCounter;
	private bool spawnMovingObstacle;
	private bool shepherdSpawnedAlready;
	private GameControllerScript gameControllerSkript;
	public bool avoidDogsByItemSkillBooster;

	private float spawnIntervall = 3.0f;
	private int LandscapeAfterEveryXObstacle = 5;
	private int RiverAfterEveryXElements = 20;
	public GameObject[] landscapes;
	public GameObject[] obstacles;
	public GameObject[] rivers;
	public GameObject fressen; //Gras zum fressen für die Schafe (grünes Dreieck)
	public GameObject dog;
	public GameObject barrel;
	public GameObject shepherd;

	void Start(){
		gameControllerSkript = GameObject.Find ("GameController").GetComponent<GameControllerScript> ();
		Random.seed = System.Environment.TickCount;
		//when should the first landscape interval come
		firstLandscapeAndInterval = Random.Range (0, LandscapeAfterEveryXObstacle - 1);
		StartCoroutine (GenerateRandomTerrain());
	}

	/// <summary>
	/// One element per spawnIntervall seconds; the loop never ends and stops only when this
	/// component is disabled or destroyed.
	/// </summary>
	IEnumerator GenerateRandomTerrain() {
		WaitForSeconds waitForSpawnIntervall = new WaitForSeconds(spawnIntervall);
		int count = 0;
		int countForRiver = 0;
		int nextLandscapeInterval = firstLandscapeAndInterval;
		do {
			//landscape after every 5 obstacles
			countForRiver ++;
			// Positions 15..19 of each 20-tick cycle block landscapes, so no landscape stretches
			// into the river that comes at position 0.
			if (RiverAfterEveryXElements -5 <= (countForRiver % RiverAfterEveryXElements) && (countForRiver % RiverAfterEveryXElements) <= RiverAfterEveryXElements -1) {
				avoidLandscapeBecauseRiver = true;
				avoidAllBecauseRiver = false;
			}
			// Position 19 spawns nothing at all, giving an empty tick right before the river.
			if ((countForRiver % RiverAfterEveryXElements) == RiverAfterEveryXElements - 1) {
				avoidAllBecauseRiver = true;
			} else if (countForRiver % RiverAfterEveryXElements == 0) {
				River ();
			} else if (1 <= (countForRiver % RiverAfterEveryXElements) && (countForRiver % RiverAfterEveryXElements) <= 2) {
				if (firstRiverSpawned) {
					avoidAllBecauseRiver = true;
				}
			} else if ((countForRiver % RiverAfterEveryXElements) == 3) {
				if (firstRiverSpawned) {
					avoidLandscapeBecauseRiver = true;
					avoidAllBecauseRiver = false;
				}
			} else if ((countForRiver % RiverAfterEveryXElements) < RiverAfterEveryXElements - 5) {
				avoidAllBecauseRiver = false;
				avoidLandscapeBecauseRiver = false;
			}

			if (!avoidAllBecauseRiver) {
				// count runs in steps of LandscapeAfterEveryXObstacle + 1 and is reset after each
				// landscape, so nextLandscapeInterval is the number of obstacle ticks before the
				// next landscape.
				if ((count % (LandscapeAfterEveryXObstacle + 1)) == nextLandscapeInterval && !avoidLandscapeBecauseRiver) {
					//landscape
					Landscape ();
					// Exclusive upper bound: with 5 this gives 2..4 obstacles between landscapes.
					nextLandscapeInterval = Random.Range (LandscapeAfterEveryXObstacle - 3, LandscapeAfterEveryXObstacle);
					count = 0;
				} else {
					//obstacle
					Obstacle ();
					// count also goes up when Obstacle() returns early because of
					// avoidNextObstacle, so a skipped slot still counts toward the next landscape.
					count++;
				}
			}

			yield return waitForSpawnIntervall;
		} while (true);
	}
		
	//LANDSCAPE
	//set x position from spawner game object for all landscapes
	private Vector3 setSpawnPositionXLandscape(int index){
		Vector3 tmp = landscapes [index].transform.position;
		tmp.x = this.gameObject.transform.position.x;
		return tmp;
	}
	//OBSTACLE
	//set x position from spawner game object for all obstacles
	private Vector3 setSpawnPositionXObstacle(int index){
		Vector3 tmp = obstacles [index].transform.position;
		tmp.x = this.gameObject.transform.position.x;
		return tmp;
	}
	//RIVER
	//set x position from spawner game object for all rivers
	private Vector3 setSpawnPositionXRiver(int index){
		Vector3 tmp = rivers [index].transform.position;
		// Rivers are shifted by half their world width, so the left edge, not the centre, sits at
		// the spawner.
		tmp.x = this.gameObject.transform.position.x + rivers[index].transform.lossyScale.x / 2.0f;
		return tmp;
	}

	private void Landscape(){
		//create random object, although the difficulty increases
		float x = 0.0f;
		float y = 0.0f;
		float z = 0.0f;
		Vector3 spawnPosition = new Vector3 ();
		bool skipSpawn = false;
		bool movedShepherd = false;
		// Index is (0..100) % length, so low indices come up a little more often; the case numbers
		// below rely on the order of the landscapes array.
		int index = Mathf.RoundToInt (Random.value * 100) % landscapes.Length;
		if (Mathf.RoundToInt (Random.value * 100) <= 80) {
			spawnMovingObstacle = true;
		}

		//beware of too many boosts or speedRails coming after another --> only possibiltyForBoost!
		if (index == 4 || index == 6) {
			if (gameControllerSkript.hasBoost) {
				//@index == 5 --> Boost for second time
				index = 5;
			}
		}
		//if size too small,no spawn and sizeScript self destruct of boost --> @index == 5
		if (index == 5 && !gameControllerSkript.hasBoost) {
			index = 4;
		}

		switch (index) {
		case 0: //X-column
		case 1: //Hand
		case 2: //Winkel
			spawnPosition = setSpawnPositionXLandscape(index);
			spawnPosition.y = 7.018289f;
			if (index == 2) {
				avoidNextObstacle = true;
			}
			break;
		case 3: //carrot needs to be scaled smaller
			x = UnityEngine.Random.Range (8.0f, 40.0f);
			spawnPosition = setSpawnPositionXLandscape(index);
			// Puts the carrot's BottomPosition child at y = 8 whatever its pivot: with the prefab
			// at y 10 and its bottom at 7, the offset is 3 and the carrot spawns at 11.
			float pivotOffset = spawnPosition.y - landscapes[index].transform.FindChild("BottomPosition").transform.position.y;
			spawnPosition.y = 8.0f + pivotOffset;
			z = 5.0f;
			spawnMovingObstacle = false; //keine Hindernisse auf der Karotte...
			break;
		case 4: //boost
			if (gameControllerSkript.hasBoost) {
				// Nothing is spawned on this tick; the tick still counts as the landscape slot.
				skipSpawn = true; //dont spawn another boost!!!! One still flying around in the area
			} else if (gameControllerSkript.possibiltyForBoost) {
				skipSpawn = true; 
			} else {
				spawnPosition = setSpawnPositionXLandscape (index);
			}
			break;
		case 5: //speed
			SheepControl sheepTmp = GameObject.FindGameObjectWithTag ("Player").GetComponent<SheepControl> ();
			// The speed piece is skipped once the sheep is 2 units or more ahead of its origin.
			if (sheepTmp.transform.position.x >= (sheepTmp.originPosX + 2.0f)) {
				skipSpawn = true;
			} else {
				spawnPosition = setSpawnPositionXLandscape (index);
				avoidNextObstacle = true; //no need for other landscape or obstacle to slow down...
				spawnMovingObstacle = false; //no dogs, barrels or shepherd on this landscape
			}
			break;
		case 6: //shield
			if (gameControllerSkript.hasBoost) {
				skipSpawn = true; //dont spawn another boost!!!! One still flying around in the area
			} else if (gameControllerSkript.possibiltyForBoost) {
				skipSpawn = true; 
			}else {
				spawnPosition = setSpawnPositionXLandscape (index);
				avoidNextObstacle = true;
			}
			break;
		case 7: //jump above
		case 8: //jump under
			spawnPosition = setSpawnPositionXLandscape(index);
			avoidNextObstacle = true;
			break;
		}

		if (!skipSpawn) {
			// A y of 0 means no case set a height, so the prefab's own height is used; a piece
			// meant to sit at exactly 0 would get the prefab height too.
			if (spawnPosition.y == 0f) {
				spawnPosition.y = landscapes[index].transform.position.y;
			}
			GameObject newTerrain = (GameObject)Instantiate (landscapes [index], spawnPosition, Quaternion.identity);
			newTerrain.name += objectNameCounter++;
			// The Rigidbody2D position is set as well, so physics starts at the spawn point and
			// not at the prefab position.
			newTerrain.GetComponent<Rigidbody2D> ().position = spawnPosition;

			//take landscape scale unless a width was set
			if (x == 0.0f)
				x = newTerrain.transform.lossyScale.x;
			
			y = newTerrain.transform.lossyScale.y;

			//take landscape scale.z unless a depth was set
			if (z == 0.0f)
				z = newTerrain.transform.lossyScale.z;
			
			if (newTerrain != null) {
				localScaleTmp = new Vector3 (x, y, z);
				newTerrain.transform.localScale = localScaleTmp;

				//Add grass to the carrot landscape
				if(index == 3){
					GameObject grass = (GameObject)Instantiate(fressen);
					Vector3 posTmp = grass.transform.position;
					posTmp.x = this.gameObject.transform.position.x; //default this after SpawnerController position
					// Random.Range with ints: the grass goes 10..22 units above its prefab height.
					posTmp.y = posTmp.y + Random.Range (10, 23);
					grass.transform.position = posTmp;

					grass.transform.SetParent(newTerrain.transform);
				}

				//add random moving objects 
				if (spawnMovingObstacle) {
					try {
						GameObject obstacle = null;
						int randomPercent = Mathf.RoundToInt (Random.value * 100);
						// Beyond 100 metres there is one shepherd per run (80%), barrels at 10%,
						// and otherwise a dog; after that the odds are 50/50 dog or barrel.
						if (GameObject.FindGameObjectWithTag ("Player").GetComponent<SheepControl> ().meterCounter > 100) { //100
							if (!shepherdSpawnedAlready) {
								if (randomPercent <= 80) {
									obstacle = (GameObject)Instantiate (shepherd);
									//FIND CHILD!!!!!!
									obstacle.transform.FindChild ("Character_2_geometry1").GetComponent<AudioSource> ().PlayDelayed (1.5f * (1.0f / Time.timeScale));
									shepherdSpawnedAlready = true;
									movedShepherd = true;
								} else if (80 < randomPercent && randomPercent <= 90) {
									obstacle = (GameObject)Instantiate (barrel);
									//FIND CHILD!!!!!!
									obstacle.transform.FindChild ("Mesh").GetComponent<AudioSource> ().PlayDelayed (2.5f * (1.0f / Time.timeScale));
								} else if (!avoidDogsByItemSkillBooster) {
									obstacle = (GameObject)Instantiate (dog);
									//FIND CHILD!!!!!!
									obstacle.transform.FindChild ("Dog").GetComponent<AudioSource> ().PlayDelayed (2.5f * (1.0f / Time.timeScale));
								}
							} else {
								if (randomPercent <= 50) {
									if (!avoidDogsByItemSkillBooster) {
										obstacle = (GameObject)Instantiate (dog);
										//FIND CHILD!!!!!!
										obstacle.transform.FindChild ("Dog").GetComponent<AudioSource> ().PlayDelayed (2.5f * (1.0f / Time.timeScale));
									}
								} else {
									obstacle = (GameObject)Instantiate (barrel);
									//FIND CHILD!!!!!!
									obstacle.transform.FindChild ("Mesh").GetComponent<AudioSource> ().PlayDelayed (2.5f * (1.0f / Time.timeScale));
								}
							}
						} else {
							if (randomPercent <= 50) {
								if (!avoidDogsByItemSkillBooster) {
									obstacle = (GameObject)Instantiate (dog);
									//FIND CHILD!!!!!!
									obstacle.transform.FindChild ("Dog").GetComponent<AudioSource> ().PlayDelayed (2.5f * (1.0f / Time.timeScale));
								}
							} else {
								// objectNameCounter counts every spawned element, rivers and
								// terrains included, so this only blocks a barrel on the very
								// first landscape.
								if (objectNameCounter > 1) { //na eins gespawned... (ACHTUNG RIVER + TERRAINS!!!! die zählen alle)
									obstacle = (GameObject)Instantiate (barrel);
									//FIND CHILD!!!!!!
									obstacle.transform.FindChild ("Mesh").GetComponent<AudioSource> ().PlayDelayed (2.5f * (1.0f / Time.timeScale));
								} else {
									Debug.Log ("avoid barrel on first landscape....because strange sound");
									obstacle = null;
								}
							}
						}

						//set move-in height
						if (obstacle != null) {
							Vector3 obSpawnPos = obstacle.transform.position;
							// The shepherd spawns 10..44 units ahead and lower than dogs and barrels
							// (35..79 ahead).
							if (movedShepherd) {
								obSpawnPos.x = this.gameObject.transform.position.x + Random.Range (10, 45);
								obSpawnPos.y = obSpawnPos.y + 5.0f;
								movedShepherd = false;
							} else {
								obSpawnPos.x = this.gameObject.transform.position.x + Random.Range (35, 80);
								obSpawnPos.y = obSpawnPos.y + 15.0f;
							}
							obstacle.transform.position = obSpawnPos;
						}

						spawnMovingObstacle = false;
					}  catch (System.NullReferenceException) {
						Debug.Log ("Sheep not found in scene");
					}
				}
			}
		}
	}

	private void Obstacle(){
		
		// Set by some landscapes so that the next obstacle tick stays empty after them.
		if (avoidNextObstacle) {
			avoidNextObstacle = false;
			return;
		}
		
		//create random obstacle object, although the difficulty increases
		Vector3 spawnPosition = new Vector3 ();
		int index = Mathf.RoundToInt (Random.value * 100) % obstacles.Length;

		switch (index) {
		case 0: //Strom
		case 1: //Zaun
		case 2: //Box
		case 3: //Stein
		case 4: //Stecken
			spawnPosition = setSpawnPositionXObstacle (index);
			spawnPosition.y = 8.05f;
			break;
		}

		GameObject newObstacle = (GameObject)Instantiate (obstacles[index], spawnPosition, Quaternion.identity);
		newObstacle.name += objectNameCounter++;
		//fressen
		if (gameControllerSkript.health <= (gameControllerSkript.maxHealth / 5 * 2) && (Mathf.RoundToInt (Random.value * 100) % 2 == 0)) {
			GameObject grass = (GameObject)Instantiate (fressen);
			Vector3 tmpPos = grass.transform.position;
			tmpPos.x = this.gameObject.transform.position.x; //default this after SpawnerController position
			tmpPos.y = tmpPos.y + Random.Range (8, 12);
			grass.transform.position = tmpPos;

			grass.transform.SetParent (newObstacle.transform);
		}
	}

	private void River(){
		firstRiverSpawned = true;
		//create random river object, spawn the shield-jump river only during boost time
		//create random object, although the difficulty increases
		Vector3 spawnPosition = new Vector3 ();
		int index = Mathf.RoundToInt (Random.value * 100) % rivers.Length;
		// The last river is the shield jump, so while no boost is active the index is rolled again
		// over the other rivers only.
		if (index == (rivers.Length-1) && !gameControllerSkript.hasBoost) {
			index = Mathf.RoundToInt (Random.value * 100) % (rivers.Length -1);
		}

		switch (index) {
		case 0: //standard
		case 1: //tor
			spawnPosition = setSpawnPositionXRiver (index);
			spawnPosition.y = 0f;
			break;
		case 2: //shield jump
			spawnPosition = setSpawnPositionXRiver (index);
			spawnPosition.y = 0f;
			break;
		}
		GameObject newRiver = (GameObject)Instantiate (rivers [index], spawnPosition, Quaternion.identity);
		newRiver.name += objectNameCounter++;
	}
}
