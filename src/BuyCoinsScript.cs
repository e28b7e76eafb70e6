/*
 * Handles the coin shop pop-up. Closing it returns the back-button state machine to Shop, and each
 * buy method hands the Soomla store the item id of one of three SheepBilling coin packs. The list
 * methods show or hide the BuyCoinsEmpty child and play a click or back sound.
 */
using UnityEngine;
using Soomla.Store;
using System;

public class BuyCoinsScript : MonoBehaviour
{
    public void ClosePopUp()
    {
        gameObject.SetActive(false);
        BackButtonStateMachine.currentGameState = BackButtonStateMachine.GameStateInStateMachine.Shop;

        // The sound controller may be missing when the scene is started on its own, so the
        // NullReferenceException is caught and logged and closing still completes.
        try
        {
            SoundEffectsControllerScript.PlaySoundEffect(SoundEffectsControllerScript.SoundEffect.BACK);
        }
        catch (NullReferenceException)
        {
            Debug.Log("No SoundEffectsController found, maybe because you started the GameScene directly (maybe for Debugging)");
        }
    }

    public void Buy100Coins()
    {
        PurchasableVirtualItem pvi = SheepBilling.purchasableVirtualItem_100_COINS;
        // BuyItem takes the item id string rather than the item object.
        StoreInventory.BuyItem(pvi.ItemId);
    }

    public void Buy500Coins()
    {
        PurchasableVirtualItem pvi = SheepBilling.purchasableVirtualItem_500_COINS;
        StoreInventory.BuyItem(pvi.ItemId);
    }

    public void Buy1000Coins()
    {
        PurchasableVirtualItem pvi = SheepBilling.purchasableVirtualItem_1000_COINS;
        StoreInventory.BuyItem(pvi.ItemId);
    }

    public void OpenList()
    {
        transform.FindChild("BuyCoinsEmpty").gameObject.SetActive(true);

        try
        {
            SoundEffectsControllerScript.PlaySoundEffect(SoundEffectsControllerScript.SoundEffect.CLICK);
        }
        catch (NullReferenceException)
        {
            Debug.Log("No SoundEffectsController found, maybe because you started the GameScene directly (maybe for Debugging)");
        }
    }

    public void CloseList()
    {
        transform.FindChild("BuyCoinsEmpty").gameObject.SetActive(false);

        try
        {
            SoundEffectsControllerScript.PlaySoundEffect(SoundEffectsControllerScript.SoundEffect.BACK);
        }
        catch (NullReferenceException)
        {
            Debug.Log("No SoundEffectsController found, maybe because you started the GameScene directly (maybe for Debugging)");
        }
    }
}
