/*
 * Shows the GameTickets count every frame, capped at "99+", and a clock while the count is below
 * the regenerating capacity. The countdown text is driven by showtimeSequence. Update steps this
 * iterator by hand with MoveNext instead of through StartCoroutine, and ShowTime(bool) switches it
 * together with the time visuals.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the amount of lives the player has and the time until the next life regenerates.
/// </summary>
public class HeartCountIndicator : MonoBehaviour
{
	public ScalableText heartCount;
	public ScalableText timeText;

	public GameObject clockVisuals;
	public GameObject timeVisuals;

	protected IEnumerator showtimeSequence;

	public bool IsTimeShowing
	{
		get
		{
			return timeVisuals.activeSelf;
		}
	}

	private void SetupRegenerationText(float time)
	{
		// Example: 125.7 seconds floors to 125 and shows "2:05"; only span.Minutes is used, so
		// whole hours drop out.
		int seconds = Mathf.FloorToInt(time);
		TimeSpan span = TimeSpan.FromSeconds(seconds);

		timeText.Text = span.Minutes + ":" + (span.Seconds % 60).ToString("D2");
	}

	void OnEnable()
	{
		if (Singleton<GameController>.Instance.GameTickets.CurrentAmountInStorage < Singleton<GameController>.Instance.GameTickets.MaximumRegeneratingCapacity)
		{
			// The sequence starts only while below capacity; reaching capacity does not stop it.
			showtimeSequence = ShowTime();
		}

		clockVisuals.SetActive(Singleton<GameController>.Instance.GameTickets.CurrentAmountInStorage < Singleton<GameController>.Instance.GameTickets.MaximumRegeneratingCapacity);
	}

	void Update()
	{
		RegeneratingStorage tickets = Singleton<GameController>.Instance.GameTickets;

		SetupRemainingLivesText(tickets.CurrentAmountInStorage);

		clockVisuals.SetActive(tickets.CurrentAmountInStorage < tickets.MaximumRegeneratingCapacity);

		// ShowTime never ends, so MoveNext keeps returning true until ShowTime(false) sets the
		// sequence to null.
		if (showtimeSequence != null && !showtimeSequence.MoveNext())
		{
			showtimeSequence = null;
		}
	}

	private void SetupRemainingLivesText(int count)
	{
		heartCount.Text = count > 99 ? "99+" : count.ToString();
	}

	public void ShowTime(bool val)
	{
		timeVisuals.SetActive(val);

		if (val)
		{
			showtimeSequence = ShowTime();
		}
		else
		{
			showtimeSequence = null;
		}
	}

	protected IEnumerator ShowTime()
	{
		while (true)
		{
			SetupRegenerationText(Singleton<GameController>.Instance.GameTickets.GetTimeToRegenerateNextItem());
			yield return null;
		}
	}
}
