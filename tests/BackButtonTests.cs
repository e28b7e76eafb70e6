/*
 * Drives one session through the back-button state machine and checks
 * BackButtonStateMachine.currentGameState and the visible panels after each step. Back presses
 * Escape, runs the host briefly and returns the state, so each assertion sees the effect of one
 * key press. The steps share one scene history and must stay in this order: main menu, quit
 * pop-up, options, game scene, shop, coins pop-up, pause menu, game over.
 */
using UnityEngine;
using Xunit;
using static Scenes;
using State = BackButtonStateMachine.GameStateInStateMachine;

public class BackButtonTests
{
    static State Back(float seconds = 0.02f)
    {
        Host.PressKey(KeyCode.Escape);
        Host.Run(seconds);
        return BackButtonStateMachine.currentGameState;
    }

    [Fact]
    public void K1_EscapeActsByTheCurrentState()
    {
        StartGame();
        GameObject popUp = N("Canvas/PopUp");
        Assert.Equal(State.MainMenuPopUp, Back());
        Assert.True(popUp.activeSelf);
        Assert.Equal("Do you really want to quit?", Text("Canvas/PopUp/DescriptionText"));
        Assert.Equal(State.MainMenu, Back());
        Assert.False(popUp.activeSelf);
        C<MainMenuScript>("MainMenu").OpenOptionsMenu();
        // While the options menu fades in, and again 0.6 s later, Escape is expected to report
        // Undefined and run the fade-in backwards (speed -1). The main menu state returns only
        // after a further 0.6 s.
        Assert.Equal(State.Undefined, Back());
        Assert.False(popUp.activeSelf);
        Host.Run(0.6f);
        Assert.Equal(State.Undefined, Back());
        Assert.Equal(-1, C<Animation>("Canvas")["OptionsMenuFadeIn"].speed);
        Host.Run(0.6f);
        Assert.Equal(State.MainMenu, BackButtonStateMachine.currentGameState);

        Application.LoadLevel("GameScene");
        Host.Run(0.04f);
        Assert.Equal(State.Undefined, Back());
        Assert.Equal(1, Time.timeScale);
        C<GameControllerScript>("GameController").PauseToggle(false);
        ShopSystemAnimations shop = C<ShopSystemAnimations>("ShopSystemCanvas");
        shop.StartShopSystem();
        Host.Run(2.2f);
        Assert.Equal(State.Shop, BackButtonStateMachine.currentGameState);
        C<ShopSystemScript>("ShopSystemCanvas").MarkItem("Mafia Hat");
        Assert.Equal(State.NotEnoughCoinsPopUp, Back());
        Assert.True(N("ShopSystemCanvas/NotEnoughCoinsPopUp").activeSelf);
        Assert.Equal(State.Shop, Back());
        Assert.False(N("ShopSystemCanvas/NotEnoughCoinsPopUp").activeSelf);
        CoinSystem.coins = 50;
        Assert.Equal(State.PauseMenu, Back(2.2f));
        Assert.False(N("ShopSystemCanvas").activeSelf);

        N("GameOverMenu").SetActive(true);
        Assert.Equal(State.GameOver, BackButtonStateMachine.currentGameState);
        Assert.Equal(State.MainMenu, Back(0.04f));
        Assert.Equal("MainMenu", Application.loadedLevelName);
        NoErrors();
    }
}
