using UnityEngine;
using System;
using Soomla;
using UnityEngine.UI;

/// <summary>
/// Writes the local store price of one coin pack into the "Price" child; itemName set in the
/// Inspector picks the pack.
/// </summary>
public class ShowLocalizedPrice : MonoBehaviour {

	public string itemName;

	// Use this for initialization
	void Start () {
		//App product name
		string tmpItemName = string.Empty;
		switch (itemName) {
		case "100 coins":
			tmpItemName = "managed_coins_100"; //d.h. MarketPrice is price for itemname...
			break;
		case "500 coins":
			tmpItemName = "managed_coins_500"; //d.h. MarketPrice is price for itemname...
			break;
		case "1000 coins":
			tmpItemName = "managed_coins_1000"; //d.h. MarketPrice is price for itemname...
			break;
		}

		if (!tmpItemName.Equals(string.Empty))
		{
			// Runs once in Start; if the store is not ready yet the price text stays empty.
			ItemData itemData = SheepAssets.GetItem(tmpItemName);
			//Store product id and tmpItemName are same here
			Debug.Log ("MarketPrice von " + itemData.Title + ": " + itemData.MarketPriceAndCurrency);
			this.gameObject.transform.FindChild ("Price").gameObject.GetComponent<Text> ().text = itemData.MarketPriceAndCurrency;
		} else {
			Debug.Log ("Set Name for Item-Price in Inspector!");
		} 

	}

	// Update is called once per frame
	void Update () {

	}
}
