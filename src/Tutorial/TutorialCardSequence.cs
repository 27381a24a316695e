using System.Collections;
using UnityEngine;

/// <summary>
/// The opening of the first run tutorial: before the run starts the player is greeted and told
/// how to play, one note at a time. A note closes on a tap, or by itself after a while.
/// Then the tutorial manager starts the run.
/// </summary>
public class TutorialCardSequence : MonoBehaviour
{
    public string[] notificationTexts = { "TutorialIngameHello", "TutorialIngameJustTapToJump" };
    public float secondsPerNotification = 4f;

    protected IngameTutorialManager manager;

    public void StartSequence(IngameTutorialManager tutorialManager)
    {
        manager = tutorialManager;
        gameObject.SetActive(true);
        StartCoroutine(ShowNotifications());
    }

    protected IEnumerator ShowNotifications()
    {
        TutorialNotification notification = manager.Notification;

        foreach (string text in notificationTexts)
        {
            bool closed = false;
            notification.Show(text, () => closed = true);

            float shownAt = Time.realtimeSinceStartup;
            while (!closed && (secondsPerNotification <= 0f || Time.realtimeSinceStartup - shownAt < secondsPerNotification))
            {
                yield return null;
            }

            if (!closed)
            {
                notification.Close();
            }
        }

        manager.BeginningSequenceDone();
    }
}
