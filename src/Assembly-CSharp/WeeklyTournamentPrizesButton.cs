/*
 * Pushes the prize dialog onto the view controller before running the base click handling.
 */
using UnityEngine;

public class WeeklyTournamentPrizesButton : BasicUIButton
{
    public ViewController controller;
    public WeeklyTournamentPrizeDialog dialog;

    public override void ClickButton (bool notifyListeners)
    {
        controller.PushDialog(dialog);
        base.ClickButton (notifyListeners);
    }
}
