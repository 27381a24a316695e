/*
 * On end of click, returns to the running scene through the main menu controller, with the same
 * call in every game mode.
 */
using System.Collections.Generic;
using Boomlagoon.Monsu.Analytics;
using UnityEngine;
using SocialResultDialog = SocialDialogShower.DialogInformation.InformationType;

public class RestartButton : GrayOnDisableButton
{
    protected IEnumerable<CardDefinition> cards;

    public void Setup(IEnumerable<CardDefinition> c)
    {
        cards = c;
    }

    public override void OnEndClick(bool hit, Vector2 position, Ray ray)
    {
        // The base button handling runs before the scene change.
        base.OnEndClick(hit, position, ray);

        if (GameController.CurrentGameMode == GameController.GameMode.Exercise)
        {
            SceneSingletonRequireExisting<MainMenuController>.Instance.GoToRunningScene();
        }
        else if (GameController.CurrentGameMode == GameController.GameMode.Normal)
        {
            SceneSingletonRequireExisting<MainMenuController>.Instance.GoToRunningScene();
        }
        else
        {
            SceneSingletonRequireExisting<MainMenuController>.Instance.GoToRunningScene();
        }
    }
}
