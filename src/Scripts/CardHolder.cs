/*
 * Holds a two-sided card under this transform and animates a switch between its sides. Setup
 * destroys any previous sides, puts the new ones at the holder's origin and starts with the back
 * showing. FlipCardSequence runs as a coroutine: it squashes the visible side's x scale to zero,
 * swaps which side is active, and then grows the other side back to its stored scale.
 */
using UnityEngine;
using System.Collections;

public class CardHolder : MonoBehaviour
{
    /// <summary>
    /// Chooses which side FlipCardSequence hides. Setup resets it to false, meaning the back is
    /// showing.
    /// </summary>
    protected bool frontVisible;
    /// <summary>
    /// Fraction of each half-flip advanced per second. At 6, step reaches 1 after about 1/6 second,
    /// so a whole flip takes roughly a third of a second.
    /// </summary>
    protected float flipSpeed = 6.0f;

    public GameObject Front { get; private set; }
    public GameObject Back { get; private set; }

    /// <summary>
    /// Old sides are destroyed before the new ones are stored, so calling Setup again leaves only
    /// the new pair under the holder.
    /// </summary>
    public void Setup(GameObject f, GameObject b)
    {
        if (Front != null)
            Destroy(Front);

        if (Back != null)
            Destroy(Back);

        Front = f;
        Back = b;
        Front.transform.parent = transform;
        Back.transform.parent = transform;
        Front.transform.localPosition = Vector3.zero;
        Back.transform.localPosition = Vector3.zero;
        Front.SetActive(false);
        Back.SetActive(true);
        frontVisible = false;
    }

    public IEnumerator FlipCardSequence()
    {
        GameObject toHide = (frontVisible) ? Front : Back;
        GameObject toShow = (frontVisible) ? Back : Front;

        // Both original scales are captured so each side can go back to its full size after being
        // collapsed to zero width.
        Vector3 toShowOriginalScale = toShow.transform.localScale;
        Vector3 toHideOriginalScale = toHide.transform.localScale;
        Vector3 scaleHide = new Vector3(0.0f, toHideOriginalScale.y, toHideOriginalScale.z);
        toShow.transform.localScale = new Vector3(0.0f, toShowOriginalScale.y, toShowOriginalScale.z);

        float direction = flipSpeed;
        float step = 0.0f;
        bool flipping = true;
        while (flipping)
        {
            // step is clamped to 1 and one last frame runs before the loop exits, so the side ends
            // at exactly zero width instead of overshooting.
            if (step >= 1f)
            {
                step = 1.0f;
                flipping = false;
            }
            // Linear blend from the original scale at step 0 to zero x scale at step 1. At step
            // 0.5 the x scale is half the original.
            toHide.transform.localScale = scaleHide * step + toHideOriginalScale * (1.0f - step);
            step += direction * Time.deltaTime;
            yield return null;
        }

        toHide.SetActive(false);
        // The hidden side's scale is restored after it is deactivated, so it reappears at full
        // size on the next flip.
        toHide.transform.localScale = toHideOriginalScale;
        // scaleHide is reused here as the collapsed form of the side being shown, which that side
        // grows out of.
        scaleHide = new Vector3(0.0f, toShowOriginalScale.y, toShowOriginalScale.z);
        toShow.SetActive(true);
        step = 0.0f;
        flipping = true;
        while (flipping)
        {
            if (step >= 1f)
            {
                step = 1.0f;
                flipping = false;
            }
            toShow.transform.localScale = scaleHide * (1.0f - step) + toShowOriginalScale * step;
            step += direction * Time.deltaTime;
            yield return null;
        }
    }
}
