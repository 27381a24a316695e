/*
 * Mutes or unmutes all audio through the global AudioListener volume and swaps the enabled and
 * disabled visuals to match.
 */
using UnityEngine;

public class ToggleAudioButton : BasicUIButton
{
    public GameObject enabledVisuals;
    public GameObject disabledVisuals;

    private bool audioEnabled = true;

    protected override void Start()
    {
        base.Start();

        // Any nonzero volume counts as enabled; toggling then sets exactly 1 or 0, so a volume of
        // 0.5 becomes 1 after muting and unmuting.
        audioEnabled = (AudioListener.volume == 0.0f) ? false : true;
        enabledVisuals.SetActive(audioEnabled);
        disabledVisuals.SetActive(!audioEnabled);
    }

    public override void ClickButton (bool notifyListeners)
    {
        base.ClickButton (notifyListeners);

        audioEnabled = !audioEnabled;
        AudioListener.volume = audioEnabled ? 1.0f : 0.0f;
        enabledVisuals.SetActive(audioEnabled);
        disabledVisuals.SetActive(!audioEnabled);
    }
}
