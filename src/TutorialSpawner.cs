using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Holds the parts in order. Spawned parts are parented here so their scripts can reach the spawner
/// two or three levels up.
/// </summary>
public class TutorialSpawner : MonoBehaviour {
	public GameObject[] missionPartPrefabs;
	public int currentIndex;
	private GameObject currentTutorialPart;
	private bool firstPrefabInstantiated;
	// Use this for initialization
	void Awake () 
	{
		//disable hunger UI
		GameObject.Find("HungerLevelContainer").GetComponent<Image>().enabled = false;
		GameObject.Find("HungerLevelImage").GetComponent<Image>().enabled = false;
		GameControllerScript gameController = GameObject.Find("GameController").GetComponent<GameControllerScript>();
		gameController.isTutorial = true;
		gameController.isTutorialForHunger = true;

		SheepControl player = GameObject.FindGameObjectWithTag ("Player").GetComponent<SheepControl> ();
		player.isTutorial = true;
		// The counters are static, so they must be reset here for the first spawn of a new run to
		// show the normal text.
		SetHealthForObstacleTutorial.instantionCounter = 0;
		SetHealthForEatTutorial.instantionCounter = 0;
	}

	void Start()
	{
		InstantiateWithIndex(0);
	}

	//spawns next prefab from "missionPartPrefabs" Array, logs if there is no more
	public void InstantiateNext()
	{
		try{
			// currentIndex is incremented before the array read. After the last part it keeps
			// growing by one per call, and nothing is spawned; only the log runs.
			currentTutorialPart = (GameObject) Instantiate (missionPartPrefabs [currentIndex+=1]);
			currentTutorialPart.transform.SetParent(gameObject.transform);
		}catch(System.IndexOutOfRangeException)
		{
			Debug.Log ("Last Tutorial Part Done");
		}

	}

	//spawns prefab with given index from "missionPartPrefabs" Array (for trying again)
	public void InstantiateWithIndex(int i)
	{
		// Retry path. Resetting currentIndex makes a later InstantiateNext continue from this
		// part.
		currentIndex = i;
		currentTutorialPart = (GameObject) Instantiate (missionPartPrefabs [i]);
		currentTutorialPart.transform.SetParent(gameObject.transform);

	}
}
