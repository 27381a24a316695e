using UnityEngine;

/// <summary>
/// Shown during a run when the mission gets completed: the run pauses, and continuing ends it to collect the reward.
/// </summary>
public class MissionCompletedMenu : MonoBehaviour
{
    public BasicUIButton continueButton;

    private void OnEnable()
    {
        Time.timeScale = 0f;

        continueButton.InputReceiverClickedListeners -= ContinueClicked;
        continueButton.InputReceiverClickedListeners += ContinueClicked;
    }

    private void OnDisable()
    {
        continueButton.InputReceiverClickedListeners -= ContinueClicked;
    }

    private void ContinueClicked(BasicInputReceiver ir)
    {
        gameObject.SetActive(false);
        SceneSingletonRequireExisting<IngameController>.Instance.MissionCompletedEnd();
    }
}
