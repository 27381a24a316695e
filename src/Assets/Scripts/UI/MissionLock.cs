using UnityEngine;

/// <summary>
/// Lock on the mission map: the missions from here on open once the player reaches the needed weekly score.
/// </summary>
public class MissionLock : MonoBehaviour
{
    public ScalableText lockIndexText;
    public ScalableText scoreNeededText;
    public ScalableText nextLockIndexText;

    public void Setup(int lockMissionIndex, int nextLockMissionIndex, int unlockScoreNeed)
    {
        lockIndexText.Text = UtilityFunctions.GetLocalizationFunctionForIdentifier("UnlockIndex").Invoke(new object[] { lockMissionIndex + 1 });
        scoreNeededText.Text = UtilityFunctions.GetLocalizedStringForIdentifier("UnlockNeedScorePart1") + unlockScoreNeed.ToString("N0") +
            UtilityFunctions.GetLocalizedStringForIdentifier("UnlockNeedScorePart2");
        nextLockIndexText.Text = (nextLockMissionIndex + 1).ToString();
    }
}
