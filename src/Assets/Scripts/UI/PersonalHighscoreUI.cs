/*
 * Displays a new personal best score with an optional sound, then hides itself and calls the
 * optional completion callback when the continue button is clicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PersonalHighscoreUI : BasicInputReceiver
{
    public BasicUIButton continueButton;
    public AudioClip highScoreAchievedAudio;
    public ScalableText highScore;

    protected int highscore;

    public Action OnCompleteListener { get; set; }

    protected override void Start()
    {
        base.Start();

        // Removing before adding leaves Continue subscribed only once even if Start runs again, so
        // one click never fires the callback twice.
        continueButton.InputReceiverClickedListeners -= Continue;
        continueButton.InputReceiverClickedListeners += Continue;
    }

    public void Show(int score)
    {
        highscore = score;
        highScore.Text = score.ToString("N0");
        gameObject.SetActive(true);

        UtilityFunctions.OptionalPlayAudio(highScoreAchievedAudio);
    }

    protected void Continue(BasicInputReceiver ir)
    {
        gameObject.SetActive(false);
        if (OnCompleteListener != null)
        {
            OnCompleteListener();
        }
    }
}
