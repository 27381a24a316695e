/*
 * A dialog whose enable and start steps only run BasicDialog's behaviour, since Setup is empty.
 */
using UnityEngine;

public class ActivityCenterDialog : BasicDialog
{
    protected override void OnEnable()
    {
        base.OnEnable();
        Setup();
    }

    protected override void Start()
    {
        base.Start();
    }

    void Setup()
    {
    }
}
