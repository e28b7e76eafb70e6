/*
 * Keeps a list of item boosts as type/value pairs and applies them to the player's jump power, the
 * game controller's speed step and grass energy, the dog spawner and level completion, then writes
 * their labels into the shop canvas text. SetItemBoost must come first to create the list,
 * AddItemBoost appends further boosts, and ApplyItemBoost applies the entries in list order. A
 * LevelComplete boost starts a two-second coroutine that sets levelCompletedByItemBoost on the
 * CurrentLevel component.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ItemBoostsController : MonoBehaviour {
	
	

	private List<KeyValuePair<ItemBoostType, float>> currentItemBoosts;

	private float jumpPowerDefault = 60;
	
	private float timeIncreaseStepDefault = 0.02f;
	
	private float grassFressenPowerValueDefault = 5;


	private bool avoidDogsByItemSkillBoosterDefault;


	private bool completeLevelItemCurrentlyChosen;

	private Coroutine levelCompleteCoroutine;

	public enum ItemBoostType
	{
		None,
		JumpPower,
		SlowDown,
		EatBonus,
		NoDogs,
		LevelComplete
	}

	public void SetItemBoost(ItemBoostType itemBoostType, float value)
	{
		// When a list already exists, or None is chosen, every type is first applied with value 0.
		// This restores the defaults, turns dog avoidance off and cancels a chosen level
		// completion, and then the list is replaced by the single new boost.
		if (currentItemBoosts != null || itemBoostType == ItemBoostType.None)
		{
		   currentItemBoosts = new List<KeyValuePair<ItemBoostType, float>>();
		   currentItemBoosts.Add(new KeyValuePair<ItemBoostType, float>(ItemBoostType.JumpPower, 0));
		   currentItemBoosts.Add(new KeyValuePair<ItemBoostType, float>(ItemBoostType.SlowDown, 0));
		   currentItemBoosts.Add(new KeyValuePair<ItemBoostType, float>(ItemBoostType.EatBonus, 0));
		   currentItemBoosts.Add(new KeyValuePair<ItemBoostType, float>(ItemBoostType.NoDogs, 0));
		   currentItemBoosts.Add(new KeyValuePair<ItemBoostType, float>(ItemBoostType.LevelComplete, 0));
		   ApplyItemBoost();
		}
		
		currentItemBoosts = new List<KeyValuePair<ItemBoostType, float>>();
		currentItemBoosts.Add(new KeyValuePair<ItemBoostType, float>(itemBoostType, value));
	}

	public void AddItemBoost(ItemBoostType itemBoostType, float value)
	{
		try
		{
			// Duplicates are kept; when two entries share a type, the later one is applied last
			// and its value wins.
			currentItemBoosts.Add(new KeyValuePair<ItemBoostType, float>(itemBoostType, value));
		}
		catch (System.NullReferenceException)
		{
			Debug.Log("You have to SET the first ItemBoost before you can ADD a second");
		}
	}

	public void ApplyItemBoost()
	{
		List<string> tempStrings = new List<string>();
		
	    foreach (var itemBoost in currentItemBoosts)
	    {
	        switch (itemBoost.Key)
	        {
					case ItemBoostType.JumpPower:
						SheepControl sheep = GameObject.FindGameObjectWithTag("Player").GetComponent<SheepControl>();

						// Value is a percent of the default: 20 gives 60 + 0.6 * 20 = 72.
						sheep.jumpPower = jumpPowerDefault + ((jumpPowerDefault/100) * itemBoost.Value);		
						tempStrings.Add("+" + itemBoost.Value + "% Jump Power");
						break;
					

					case ItemBoostType.SlowDown:
						GameControllerScript gameController = GameObject.Find("GameController").GetComponent<GameControllerScript>();
						
						// Value is added as an absolute step, not a percent: -0.01 gives 0.01 and
						// the label "Slow Down Speed".
						gameController.timeIncreaseStep = timeIncreaseStepDefault + itemBoost.Value;
						if (itemBoost.Value < 0)
						{
							tempStrings.Add("Slow Down Speed");
						}
						else
						{
							tempStrings.Add("Sheep Runs Faster");
						}
						break;
					

					case ItemBoostType.EatBonus:
						GameControllerScript gameController2 = GameObject.Find("GameController").GetComponent<GameControllerScript>();
						
						// Percent of the default, truncated to int: 50 gives 5 + 0.05 * 50 = 7.5,
						// stored as 7.
						gameController2.powerValueForGrassFressen = (int)(grassFressenPowerValueDefault + ((grassFressenPowerValueDefault/100) * itemBoost.Value));
						tempStrings.Add("+" + itemBoost.Value + "% Energy by Grass");
						break;
					

					case ItemBoostType.NoDogs:
						SpawnerController spawnerController = GameObject.Find("Spawner").GetComponent<SpawnerController>();
						// Only 1 and 0 have an effect; 1 also removes one dog clone already in the
						// scene.
						if (itemBoost.Value == 1)
						{
						   spawnerController.avoidDogsByItemSkillBooster = true;
						
						   GameObject dogPrefab = GameObject.Find("Dog_Prefab(Clone)");
						   if (dogPrefab != null)
						   {
							  Destroy(dogPrefab);
						   }
						   tempStrings.Add("Avoid Dogs");

						}
						else if (itemBoost.Value == 0)
						{
						   spawnerController.avoidDogsByItemSkillBooster = false;
						}
						break;
					
						
					case ItemBoostType.LevelComplete:
						if (itemBoost.Value == 1)
						{
							completeLevelItemCurrentlyChosen = true;
							// Starts no second coroutine while one waits; the field is reset to
							// null once that one has waited.
							if(levelCompleteCoroutine == null)
							{
								levelCompleteCoroutine = StartCoroutine(ApplyLevelComplete());
							}

							tempStrings.Add("Complete the Level");
						}
						else if (itemBoost.Value == 0)
						{
							// Clearing the flag cancels a pending completion, since
							// ApplyLevelComplete checks it after its wait.
							completeLevelItemCurrentlyChosen = false;
						}
						break;
					}
		}

		string textToShowInInGame = "Item-Boost: \n";
		
		foreach (var tempString in tempStrings)
		{
			textToShowInInGame = textToShowInInGame + tempString + "\n";
		}
		
		GameObject.Find("ShopSystemCanvas").transform.FindChild("ItemBoostDescription").gameObject.GetComponent<Text>().text = textToShowInInGame;
	}
	


	private IEnumerator ApplyLevelComplete()
	{
		yield return new WaitForSeconds(2);
		// Cleared before the flag check so a later apply can start a fresh coroutine even when
		// this one exits early; the wait above is in scaled time.
		levelCompleteCoroutine = null;
		if (!completeLevelItemCurrentlyChosen)
		{
			yield break;
		}

		CurrentLevel currentLevel = GameObject.Find("Canvas").transform.FindChild("CompletedMessages").GetComponent<CurrentLevel>();
		currentLevel.levelCompletedByItemBoost = true;
	}
}
