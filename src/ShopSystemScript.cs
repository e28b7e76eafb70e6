/*
 * Holds the shop's item table, with each row's name in column 0 and its price in column 1 as a
 * string, plus the preview and purchase of one item. MarkItem replaces the single child of
 * itemContainer with the chosen prefab, positions it, sets its boosts on ItemBoostsController when
 * one exists, and records the name and price. BuyItem then charges that price once if the marked
 * item differs from the one already chosen for this run, saves the player prefs and updates the
 * coin text. ShopSystemAnimations calls BuyItem when the shop closes and uses its result to decide
 * whether to close.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopSystemScript : MonoBehaviour
{
	//items names with prices
	public string[,] itemNames = {
		{ "No Item", 				"0"}, 
		{ "Mafia Hat", 				"50"},
		{ "Hair Ribbon", 			"100"}, 
		{ "Glasses", 				"200"}, 
		{ "Baseball Cap", 			"300"},
		{ "Afro", 					"400"},
		{ "Hair Ribbon With Dotted Pattern", "500"},
		{ "Baseball Cap Red", 		"700"}, 
		{ "Pipe", 					"1000"}, 
	};

	//which item is chosen at the moment
	public string currentlyChosenItemForThisRun = string.Empty;
	/// <summary>
	/// The marked item is always child 0 of this container, and MarkItem removes only that one
	/// child before adding the next.
	/// </summary>
	public Transform itemContainer;
	private ItemBoostsController itemBoostsController;
	/// <summary>
	/// Price of the item last marked, which BuyItem charges.
	/// </summary>
	private int price;
	private int indexInItemArray;
	private AudioSource cashRegisterSound;

	public string tmpItemString;

	private UnityEngine.UI.Text yourCoinsText;

	static Dictionary<string, int> bk = new Dictionary<string, int>();

	void Start ()
	{
		try {
			// In a scene without a GameController, Find returns null and the GetComponent call
			// throws, so the field stays null and the boost calls below are skipped.
			itemBoostsController = GameObject.Find ("GameController").GetComponent<ItemBoostsController> ();
		} catch (System.NullReferenceException) {
			Debug.Log ("You are in the Tutorial and there are no Items");
		}
		yourCoinsText = transform.FindChild ("CoinDisplay").FindChild ("CoinText").gameObject.GetComponent<UnityEngine.UI.Text> ();
		yourCoinsText.text = "Your Coins: " + CoinSystem.coins;
		cashRegisterSound = gameObject.GetComponent<AudioSource> ();
	}
	
	public void MarkItem (string itemType)
	{
		// Destroy if there is an item (if there is none the value of GameObject item will be null)
		price = 0;
	
		GameObject item = null;
	
		// GetChild(0) throws a UnityException on an empty container, which leaves item null.
		try {
			item = itemContainer.GetChild (0).gameObject;
		} catch (UnityException) {
			//There are no children yet in the itemContainer
		}
	
		if (item != null) {
			// DestroyImmediate removes the child at once, so the new prefab becomes child 0 in
			// this same call; Destroy would defer removal and GetChild(0) would still return the
			// old item.
			DestroyImmediate (itemContainer.GetChild (0).gameObject);
		}
	
		// An unknown name returns −1, so the next line throws IndexOutOfRangeException after the
		// old item has already been destroyed.
		indexInItemArray = GetIndexInItemArray (itemType);
		// For example, "Glasses" is row 3, so its price is 200.
		price = int.Parse (itemNames [indexInItemArray, 1]);
		tmpItemString = itemType;
		//choose new item
		switch (itemType) {
		// SetItemBoost is used first in each case, and AddItemBoost adds a second boost; for
		// example, Baseball Cap ends with JumpPower 10 plus SlowDown −0.01.
		case "No Item":
			itemBoostsController?.SetItemBoost (ItemBoostsController.ItemBoostType.None, 0.0f);
			break;
	
		case "Mafia Hat":
			//instantiate
			GameObject tmpMafiaHat = Instantiate (Resources.Load ("Items/MafiaHat")) as GameObject;
			tmpMafiaHat.transform.SetParent (itemContainer);
			itemContainer.GetChild (0).localPosition = new Vector3 (0.0f, 0.0f, 0f);
			itemBoostsController?.SetItemBoost (ItemBoostsController.ItemBoostType.JumpPower, 10.0f);
			break;
	
		case "Hair Ribbon":
			GameObject tmpHairRibbon = Instantiate (Resources.Load ("Items/HairRibbon")) as GameObject;
			tmpHairRibbon.transform.SetParent (itemContainer);
			//item container -0.2 0.5 0 -> 0.25 -0.22
			itemContainer.GetChild (0).localPosition = new Vector3 (0.25f, -0.22f, 0f);
			itemBoostsController?.SetItemBoost (ItemBoostsController.ItemBoostType.SlowDown, -0.01f);
			break;
	
		case "Hair Ribbon With Dotted Pattern":
			GameObject tmpRibbon = Instantiate (Resources.Load ("Items/HairRibbonWithDottedPattern")) as GameObject;
			tmpRibbon.transform.SetParent (itemContainer);
			//item container -0.2 0.5 0 -> 0.25 -0.22
			itemContainer.GetChild (0).localPosition = new Vector3 (0.25f, -0.22f, 0f);
			itemBoostsController?.SetItemBoost (ItemBoostsController.ItemBoostType.SlowDown, 0.02f);
			break;
	
		case "Glasses":
			GameObject tmpGlasses = Instantiate (Resources.Load ("Items/Glasses")) as GameObject;
			tmpGlasses.transform.SetParent (itemContainer);
			//item container 0.2 1.1 0 -> 0.9 -0.76
			itemContainer.GetChild (0).localPosition = new Vector3 (0.9f, -0.76f, 0f);
			itemBoostsController?.SetItemBoost (ItemBoostsController.ItemBoostType.EatBonus, 20.0f);
			break;
	
		case "Baseball Cap":
			GameObject tmpBaseballCap = Instantiate (Resources.Load ("Items/BaseballCap")) as GameObject;
			tmpBaseballCap.transform.SetParent (itemContainer);
			//item container 0 0 0 -> 1.62 -0.46 -0.28
			itemContainer.GetChild (0).localPosition = new Vector3 (1.62f, -0.46f, -0.28f);
			// Both caps use the same prefab and differ only in the texture assigned to its
			// material here and in the red cap case.
			tmpBaseballCap.GetComponent<Renderer> ().material.mainTexture = Resources.Load ("Items/BaseballCap-TextureSheep") as Texture;
			itemBoostsController?.SetItemBoost (ItemBoostsController.ItemBoostType.JumpPower, 10.0f);
			itemBoostsController?.AddItemBoost (ItemBoostsController.ItemBoostType.SlowDown, -0.01f);
			break;
	
		case "Afro":
			GameObject tmpAfro = Instantiate (Resources.Load ("Items/Afro")) as GameObject;
			tmpAfro.transform.SetParent (itemContainer);
			//item container 0 0 0 -> -0.35 -2.28 -0.06
			itemContainer.GetChild (0).localPosition = new Vector3 (-0.35f, -2.28f, -0.06f);
			itemBoostsController?.SetItemBoost (ItemBoostsController.ItemBoostType.NoDogs, 1.0f);
			break;
	
		case "Baseball Cap Red":
			GameObject tmpBaseballCapRed = Instantiate (Resources.Load ("Items/BaseballCap")) as GameObject;
			tmpBaseballCapRed.transform.SetParent (itemContainer);
			//item container 0 0 0 -> 1.62 -0.46 -0.28
			itemContainer.GetChild (0).localPosition = new Vector3 (1.62f, -0.46f, -0.28f);
			tmpBaseballCapRed.GetComponent<Renderer> ().material.mainTexture = Resources.Load ("Items/BaseballCap-TextureSOLVATRO-Solutions") as Texture;
			itemBoostsController?.SetItemBoost (ItemBoostsController.ItemBoostType.JumpPower, 20.0f);
			itemBoostsController?.AddItemBoost (ItemBoostsController.ItemBoostType.EatBonus, 20.0f);
			break;
	
		case "Pipe":
			GameObject tmpPipe = Instantiate (Resources.Load ("Items/Pipe")) as GameObject;
			tmpPipe.transform.SetParent (itemContainer);
			//item container 0.4 0.9 0 -> 1.8 -2.6 -0.7
			itemContainer.GetChild (0).localPosition = new Vector3 (1.8f, -2.6f, -0.7f);
			itemBoostsController?.SetItemBoost (ItemBoostsController.ItemBoostType.LevelComplete, 1.0f);
			break;
		}
	
		// ApplyItemBoost is called for every item; without a controller the NullReferenceException
		// is caught and only logged.
		try {
			itemBoostsController.ApplyItemBoost ();
		} catch (System.NullReferenceException) {
			Debug.Log ("You have to SET the first ItemBoost before you can ADD a second");
		}
	}
	
	/// <summary>
	/// Searches the rows in order and returns the first exact, case-sensitive name match, or −1 if
	/// there is none.
	/// </summary>
	public int GetIndexInItemArray (string name)
	{
		for (int i = 0; i < itemNames.GetLength (0); i++) {
			if (name.Equals (itemNames [i, 0])) {
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Returns true when the marked item is already the one chosen for this run (nothing is
	/// charged) or when the purchase succeeds; it returns false only when the coins are short. For
	/// example, with 150 coins, Glasses at 200 fail and the coins stay at 150, while with 250 coins
	/// the purchase leaves 50.
	/// </summary>
	public bool BuyItem ()
	{
		int tmpCoins = CoinSystem.coins;
		bool itemBought = false;
	
		// Equals returns false for a null argument, so a null tmpItemString counts as a new item.
		if (!currentlyChosenItemForThisRun.Equals (tmpItemString)) {
			if (tmpCoins >= price) {
				itemBought = true;
				//handles the start of the tutorial where the tmpItemString is still null
				if (tmpItemString == null) {
					MarkItem (itemNames [0, 0]);
				}
				if (!tmpItemString.Equals ("No Item")) {
					cashRegisterSound.Play ();
				}
				CoinSystem.coins -= price;
				// Saves right after the deduction so the new coin count is stored.
				PlayerPrefsController.StoreAllPlayerPrefs ();
				currentlyChosenItemForThisRun = tmpItemString;
			}
		} else {
			itemBought = true;
		}
		// Refreshes the display whether or not anything was bought.
		yourCoinsText.text = "Your Coins: " + CoinSystem.coins;
		return itemBought;
	}
	
	public enum Items
	{
		Hat,
		HairRibbon
	}
}
