using System;
using System.Collections.Generic;
using UnityEngine;

//Handles events taking place when clicking the back-button on android. Since there is a stack for dialogs it allows for multiple
//events to invoke. Uninvoking of AndroidBackButton events should be called by the script previously registering it.
public class BackButtonManager : SceneSingleton<BackButtonManager>
{
	private int backButtonDisabled;

	//Save our backbutton listeners
	private readonly List<Action> backButtonActions = new List<Action>();

	//Method for deactivating the manager
	public bool BackButtonDisabled
	{
		get
		{
			return backButtonDisabled > 0;
		}
		set
		{
			// A counter rather than a flag, so nested disables need as many false sets as true
			// sets; extra false sets are clamped at zero.
			backButtonDisabled = Mathf.Max(backButtonDisabled + (value ? 1 : -1), 0);
		}
	}

	public void Reset()
	{
		backButtonActions.Clear();
		backButtonDisabled = 0;
	}

	//adds an backbuttonAction to the list, if no index is supplied the action will be added to the end of the list.
	public void SetBackButtonAction(Action act, int index = -1)
	{
		if(index == -1)
		{
			backButtonActions.Add(act);
		}
		else
		{
			// Any index other than -1 is clamped to 0..Count, so other negatives insert at the
			// front.
			index = Mathf.Max(Mathf.Min(index, backButtonActions.Count), 0);
			//if end of list, Insert is the same as Add.
			backButtonActions.Insert(index, act);
		}
	}

	//Removes a specific action
	public void RemoveBackButtonAction(Action act)
	{
		// List.Remove drops only the first matching entry, so an action added twice stays
		// registered once.
		backButtonActions.Remove(act);
	}

	//Listen to the android backbutton events
	private void Update()
	{
		if (BackButtonDisabled)
		{
			return;
		}

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape presses are dropped while a loading screen is visible, not queued.
			if(Singleton<GameController>.Instance.LoadingScreen.IsSomeLoadingScreenVisible())
			{
				return;
			}

			InvokeBackbuttonAction();
		}
	}

	//Gets the top element of the stack and invoke it
	private void InvokeBackbuttonAction()
	{
		if(backButtonActions.Count == 0)
		{
			return;
		}

		// Only the top action runs, and it stays in the list until its registrant removes it.
		backButtonActions[backButtonActions.Count-1].Invoke();
	}
}
