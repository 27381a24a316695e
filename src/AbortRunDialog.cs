using UnityEngine;

public class AbortRunDialog : BasicPausedDialog
{
	public BasicUIButton abortButton;

	//Ugly fix for the fact that if you are in mission select, and skipping through custom sequences, you will be able to press esc on a dialog hovering
	//above the custom sequences, but close the one below (mission select). Only reason that sequence things aren't dialogs.
	public override bool AllowParentSwitch()
	{
		return false;
	}

	protected override void Start()
	{
		base.Start();

		abortButton.InputReceiverClickedListeners -= AbortClicked;
		abortButton.InputReceiverClickedListeners += AbortClicked;
	}

	protected void AbortClicked(BasicInputReceiver ir)
	{
		SceneSingletonRequireExisting<IngameController>.Instance.AbortRun();
	}
}
