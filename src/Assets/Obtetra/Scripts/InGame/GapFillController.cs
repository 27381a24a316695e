/*
 * Tracks registered gap fills and a nesting counter of activation requests. The first
 * ActivateFillGaps shows every registered fill. Fills added while the counter is positive are
 * shown when they arrive.
 */
using UnityEngine;
using System.Collections.Generic;

public class GapFillController : MonoBehaviour {

    private int fillGapsCounter;
    /// <summary>
    /// A set, so adding the same fill twice keeps one entry.
    /// </summary>
    private readonly HashSet<GapFill> gapFills = new HashSet<GapFill>();

    public void AddGapFill(GapFill fill)
    {
        gapFills.Add(fill);

        if(fillGapsCounter > 0)
        {
            fill.Show();
        }
    }

    public void RemoveGapFill(GapFill fill)
    {
        gapFills.Remove(fill);
    }

    public void ActivateFillGaps()
    {
        if (fillGapsCounter == 0)
        {
            ActivateFills();
        }

        ++fillGapsCounter;
    }

    public void DeactivateFillGaps()
    {
        --fillGapsCounter;
    }

    protected void ActivateFills()
    {
        foreach (var gapFill in gapFills)
        {
            gapFill.Show();
        }
    }

}
