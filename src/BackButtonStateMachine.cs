using UnityEngine;

/// <summary>
/// Handles the back button (Escape) according to the menu currently shown; the menus set the state.
/// </summary>
public class BackButtonStateMachine : MonoBehaviour
{
    // The game starts in the main menu.
    public static GameStateInStateMachine currentGameState = GameStateInStateMachine.MainMenu;

    /// <summary>
    /// Undefined means the back button does nothing, e.g. while a menu is animating.
    /// </summary>
    public enum GameStateInStateMachine
    {
        Undefined,
        MainMenu,
        OptionsMenu,
        MainMenuPopUp,
        PauseMenu,
        Shop,
        NotEnoughCoinsPopUp,
        GameOver
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (currentGameState)
            {
                case GameStateInStateMachine.MainMenu:
                    FindObjectOfType<MainMenuScript>().OpenPopUpMenu("quit");
                    break;
                case GameStateInStateMachine.OptionsMenu:
                    FindObjectOfType<MainMenuScript>().CloseOptionsMenu();
                    break;
                case GameStateInStateMachine.MainMenuPopUp:
                    FindObjectOfType<MainMenuScript>().PopUpMenuCancel();
                    break;
                case GameStateInStateMachine.PauseMenu:
                    FindObjectOfType<GameControllerScript>().PauseToggle(false);
                    break;
                case GameStateInStateMachine.Shop:
                    FindObjectOfType<ShopSystemAnimations>().EndShopSystem();
                    break;
                case GameStateInStateMachine.NotEnoughCoinsPopUp:
                    FindObjectOfType<BuyCoinsScript>().ClosePopUp();
                    break;
                case GameStateInStateMachine.GameOver:
                    // The tutorial scene has its own game over menu.
                    GameOverMenu gameOverMenu = FindObjectOfType<GameOverMenu>();
                    if (gameOverMenu != null)
                    {
                        gameOverMenu.GoToMainMenu();
                    }
                    else
                    {
                        FindObjectOfType<GameOverMenuForTutorial>().GoToMainMenu();
                    }
                    break;
            }
        }
    }
}
