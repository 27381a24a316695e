using System;
using UnityEngine;

/// <summary>
/// Offered when the hero dies: revive for a price, or by watching an ad once per run. If the player does not answer
/// before the timer runs out, or closes the dialog, the run ends.
/// </summary>
public class ResurrectDialog : BasicPausedDialog
{
	public BasicUIButton reviveButton;
	public BasicUIButton adReviveButton;
	public ScalableText costText;
	public ScalableText timerText;
	public GameObject coinIcon;
	public GameObject gemIcon;

	/// <summary>
	/// Icon shown for the first, second... revive of the run.
	/// </summary>
	public GameObject[] powerupIcons;

	/// <summary>
	/// Seconds the player has to decide. The game is paused, so this runs on real time.
	/// </summary>
	public float decisionTime = 5f;

	protected Action<bool> onAccept;
	protected Action onDecline;
	protected bool canAdRevive = true;
	protected float timerStartTime;
	protected bool timerRunning;

	protected override void Start()
	{
		base.Start();

		reviveButton.InputReceiverClickedListeners -= ReviveClicked;
		reviveButton.InputReceiverClickedListeners += ReviveClicked;
		adReviveButton.InputReceiverClickedListeners -= AdReviveClicked;
		adReviveButton.InputReceiverClickedListeners += AdReviveClicked;
	}

	public void SetListeners(Action<bool> accept, Action decline)
	{
		onAccept = accept;
		onDecline = decline;
	}

	public void SetCost(GameConfigurationData.ResourceCost cost)
	{
		costText.Text = cost.amount.ToString();
		coinIcon.SetActive(cost.type == ResourceType.COINS);
		gemIcon.SetActive(cost.type == ResourceType.GEMS);
	}

	public void DisplayPowerupIcon(int resurrectCount)
	{
		for (int i = 0; i < powerupIcons.Length; i++)
		{
			powerupIcons[i].SetActive(i == Mathf.Min(resurrectCount, powerupIcons.Length - 1));
		}
	}

	public void SetCanAdReviveInThisRun(bool val)
	{
		canAdRevive = val;
		adReviveButton.gameObject.SetActive(canAdRevive);
	}

	/// <summary>
	/// Starts the decision time again, e.g. when the dialog opens or after the player bought gems.
	/// </summary>
	public void ResetResurrectTimerAndUI()
	{
		timerStartTime = Time.realtimeSinceStartup;
		timerRunning = true;
		adReviveButton.gameObject.SetActive(canAdRevive);
		timerText.Text = Mathf.CeilToInt(decisionTime).ToString();
	}

	protected override void Update()
	{
		base.Update();

		if (!timerRunning)
		{
			return;
		}

		float timeLeft = decisionTime - (Time.realtimeSinceStartup - timerStartTime);
		timerText.Text = Mathf.CeilToInt(Mathf.Max(timeLeft, 0f)).ToString();

		if (timeLeft <= 0f)
		{
			Close(null);
		}
	}

	private void ReviveClicked(BasicInputReceiver ir)
	{
		timerRunning = false;
		if (onAccept != null)
		{
			onAccept(false);
		}
	}

	private void AdReviveClicked(BasicInputReceiver ir)
	{
		timerRunning = false;
		if (onAccept != null)
		{
			onAccept(true);
		}
	}

	protected override void Close(BasicInputReceiver cb)
	{
		timerRunning = false;
		base.Close(cb);

		if (onDecline != null)
		{
			onDecline();
		}
	}
}
