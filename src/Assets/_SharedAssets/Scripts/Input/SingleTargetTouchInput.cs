using UnityEngine;

/// <summary>
/// Adds a single target touch input handler
/// </summary>
public class SingleTargetTouchInput : GeneralInput {

    protected override void InitializeInputHandlers() {
        AddInputHandlerForFingerID(0, GetDefaultInputHandler());
    }
}
