/*
 * Tracks a count that refills by one item per fixed number of seconds up to a cap, measured
 * against wall-clock time rather than per frame. Regeneration is caught up lazily: reading
 * CurrentAmountInStorage runs UpdateStorage, which adds whole elapsed periods and moves the start
 * time forward by exactly those periods, so partial progress carries over. SetData restores a
 * saved amount, start time and three drag counters, which this class only stores and returns.
 */
using System;
using UnityEngine;

public class RegeneratingStorage
{
	private DateTime startedRegeneratingTime;
	private int currentAmount;
	private int heartDragSmall;
	private int heartDragMedium;
	private int heartDragBig;

	public RegeneratingStorage(float regenTimeInseconds, int max, int currentStorage = -1)
	{
		RegenerationTimeInSeconds = regenTimeInseconds;
		MaximumRegeneratingCapacity = max;
		// A currentStorage of -1 means start full; any other value is taken as given, even one
		// above max.
		currentAmount = (currentStorage == -1) ? max : currentStorage;
		startedRegeneratingTime = DateTime.Now;
		UpdateStorage();
	}

	public int CurrentAmountInStorage
	{
		get
		{
			UpdateStorage();
			return currentAmount;
		}
	}

	public int MaximumRegeneratingCapacity
	{
		get;
		set;
	}

	public float RegenerationTimeInSeconds
	{
		get;
		set;
	}

	public void SetData(string timestamp, int amount, int smallDragCount, int mediumDragCount, int bigDragCount)
	{
		currentAmount = amount;
		heartDragSmall = smallDragCount;
		heartDragMedium = mediumDragCount;
		heartDragBig = bigDragCount;

		try
		{
			// An unparsable timestamp falls back to now, so saved regeneration progress is lost
			// instead of the call throwing.
			startedRegeneratingTime = DateTime.Parse(timestamp);
		}
		catch(Exception e)
		{
			Logger.Error("failed to parse time: " + e.Message, false);
			startedRegeneratingTime = DateTime.Now;
		}
	}

	public bool UseItemFromStorage(int count = 1)
	{
		// Reading CurrentAmountInStorage catches up regeneration first, so items finished since
		// the last read can be spent; counts below 1 are rejected.
		if (CurrentAmountInStorage < count || count < 1)
		{
			return false;
		}

		if(currentAmount >= MaximumRegeneratingCapacity)
		{
			//Start fresh if we are using a full stock of items, to remove the possibility that there is one item
			//almost done generating
			startedRegeneratingTime = DateTime.Now;
		}

		currentAmount -= count;

		UpdateStorage();
		return true;
	}

	public void AddItemToStorage(int count)
	{
		// The amount may go above the cap here; UpdateStorage then does nothing until it drops
		// below the cap again.
		currentAmount += count;
	}

	//Method to get the time it takes for something regenerates. Used to fetch the time in seconds, and update the UI with minutes and seconds.
	public float GetTimeToRegenerateNextItem()
	{
		if (CurrentAmountInStorage >= MaximumRegeneratingCapacity)
		{
			return 0;
		}

		float timeDifferenceInSeconds = GetTimeDifferenceInSeconds();

		// Example: a 300 s period with 120 s elapsed since the start time returns 180 s.
		return RegenerationTimeInSeconds - timeDifferenceInSeconds;
	}

	public DateTime GetStartedRegeneratingTime()
	{
		return startedRegeneratingTime;
	}

	protected void UpdateStorage()
	{
		// While full, the start time is not advanced, which is why UseItemFromStorage resets it
		// when spending from a full stock.
		if(MaximumRegeneratingCapacity <= currentAmount)
		{
			return;
		}

		float timeDifferenceInSeconds = GetTimeDifferenceInSeconds();

		if(timeDifferenceInSeconds < RegenerationTimeInSeconds)
		{
			return;
		}

		// Example: 60 s period, 150 s elapsed, amount 3 of max 5: two items are added and the
		// start moves 120 s forward, keeping 30 s of progress.
		int itemsregenerated = Mathf.FloorToInt(timeDifferenceInSeconds / RegenerationTimeInSeconds);

		int amountToUpdateCurrentStorage = Mathf.Min(MaximumRegeneratingCapacity, currentAmount + itemsregenerated) - currentAmount;

		if(amountToUpdateCurrentStorage <= 0)
		{
			return;
		}

		currentAmount += amountToUpdateCurrentStorage;
		AddRegeneratedItemstoStartingTime(amountToUpdateCurrentStorage);
	}

	protected void AddRegeneratedItemstoStartingTime(int amount)
	{
		if(amount == 0)
		{
			return;
		}

		float timeInSecondsForAddedCharacters = RegenerationTimeInSeconds * amount;
		TimeSpan timeToAdd = TimeSpan.FromSeconds(timeInSecondsForAddedCharacters);
		startedRegeneratingTime = startedRegeneratingTime.Add(timeToAdd);
	}

	protected float GetTimeDifferenceInSeconds()
	{
		TimeSpan difference = DateTime.Now.Subtract(startedRegeneratingTime);
		return (float)difference.TotalSeconds;
	}

	public int GetCurrentSmallDragAmount()
	{
		return heartDragSmall;
	}

	public int GetCurrentMediumDragAmount()
	{
		return heartDragMedium;
	}

	public int GetCurrentBigDragAmount()
	{
		return heartDragBig;
	}
}
