using UnityEngine;

/// <summary>
/// Play button of the main menu. Its listeners set the game mode; then the consumables of the mode are offered
/// before the run, except in exercise mode, which starts the run at once.
/// </summary>
public class MenuPlayButton : MenuButtonWithVisibilityAnimations
{
    public override void ClickButton(bool notifyListeners)
    {
        base.ClickButton(notifyListeners);

        MainMenuController menu = SceneSingletonRequireExisting<MainMenuController>.Instance;
        switch (GameController.CurrentGameMode)
        {
            case GameController.GameMode.Exercise:
                menu.GoToRunningScene();
                break;
            case GameController.GameMode.Classic:
                menu.ShowClassicConsumables();
                break;
            default:
                menu.ShowConsumables();
                break;
        }
    }
}
