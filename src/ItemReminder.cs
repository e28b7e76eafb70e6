using UnityEngine;

/// <summary>
/// Shows the hint on the pause menu's items button when the shop has not been opened for a while.
/// </summary>
public class ItemReminder : MonoBehaviour
{
    // After three games without opening the shop the hint shows.
    private const int gamesUntilReminder = 3;

    /// <summary>
    /// Games started since the shop was last opened; static, so it lasts across scene loads.
    /// </summary>
    private static int gamesWithoutShop;

    void Start()
    {
        gamesWithoutShop++;

        if (gamesWithoutShop >= gamesUntilReminder)
        {
            transform.FindChild("DescriptionHint").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Called when the shop is opened.
    /// </summary>
    public static void ResetItemReminderCounter()
    {
        gamesWithoutShop = 0;
    }
}
