/*
 * On start, passes primaryAttribute to the fever controller as its fever modifier.
 */
using UnityEngine;

public class QuickerFeverBee : FlyingCompanion
{
    public override void StartRunning()
    {
        base.StartRunning();

        SceneSingleton<FeverController>.Instance.ChangeFeverModifier(primaryAttribute);
    }
}
