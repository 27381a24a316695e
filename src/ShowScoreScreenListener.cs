/*
 * Shows the score screen after a run once the server has no reply pending, and passes message
 * updates on to the main menu. OnEnable hooks the score screen's visible event and the
 * message-updated event and starts WaitForServerResponseReady; OnDisable unhooks both. When the
 * score screen becomes visible, DialogBecameVisible unhooks itself and shows the last run results.
 */
using System.Collections;
using UnityEngine;

public class ShowScoreScreenListener : MonoBehaviour
{
	public ScoreScreen scoreScreen;

	public MainMenuController mainMenuController;

	public ViewController viewController;

	public GameObject[] elementsToHideWhenEnabled;

	private void OnEnable()
	{
		// Remove-then-add keeps a single registration across repeated enables.
		this.scoreScreen.OnDialogVisibleListeners -= new BasicDialog.DialogBecameVisible(this.DialogBecameVisible);
		this.scoreScreen.OnDialogVisibleListeners += new BasicDialog.DialogBecameVisible(this.DialogBecameVisible);
		base.StartCoroutine(this.WaitForServerResponseReady());
		Singleton<GameController>.Instance.MessageHandler.MessagesUpdatedListeners -= new MessagesHandler.MessagesUpdated(this.MessagesUpdated);
		Singleton<GameController>.Instance.MessageHandler.MessagesUpdatedListeners += new MessagesHandler.MessagesUpdated(this.MessagesUpdated);
	}

	private void OnDisable()
	{
		this.scoreScreen.OnDialogVisibleListeners -= new BasicDialog.DialogBecameVisible(this.DialogBecameVisible);
		Singleton<GameController>.Instance.MessageHandler.MessagesUpdatedListeners -= new MessagesHandler.MessagesUpdated(this.MessagesUpdated);
	}

	private void MessagesUpdated()
	{
		// Urgent messages are checked only when no custom sequence is active and there is either
		// no active view or the main view.
		if (Singleton<CustomSequenceManager>.Instance.IsCustomSequenceActive() || (this.mainMenuController.viewController.CurrentActiveView != null && this.mainMenuController.viewController.CurrentActiveView.GetViewName() != typeof(MainView).ToString()))
		{
			return;
		}
		this.mainMenuController.CheckUrgentMessages();
	}

	protected void DialogBecameVisible()
	{
		this.scoreScreen.OnDialogVisibleListeners -= new BasicDialog.DialogBecameVisible(this.DialogBecameVisible);
		this.scoreScreen.ShowRunningResults(Singleton<GameController>.Instance.LastRunResults);
	}

	private IEnumerator WaitForServerResponseReady()
	{
		while (Singleton<GameController>.Instance.ServerHandler.IsWaitingForServerReply())
		{
			yield return null;
		}
		// One more frame passes after the server goes idle before the run results are read.
		yield return null;
		// No run results: the score screen is skipped and the default view shown, with urgent
		// messages still checked.
		if (Singleton<GameController>.Instance.LastRunResults == null)
		{
			this.scoreScreen.OnDialogVisibleListeners -= new BasicDialog.DialogBecameVisible(this.DialogBecameVisible);
			Singleton<GameController>.Instance.LoadingScreen.HideAllLoadingScreens(false);
			this.mainMenuController.ShowDefaultView();
			this.MessagesUpdated();
			yield break;
		}
		Singleton<GameController>.Instance.OfferManager.TryAddRunCountToOffers();
		Singleton<CustomSequenceManager>.Instance.CustomSequenceEventOccurred("TE_RunEnded");
		Singleton<GameController>.Instance.MetaEventsHandler.CommitPendingChanges();
		BasicDialog dialogNeedPush = this.scoreScreen;
		// When CheckUrgentMessages returns true, the score screen is queued at the end of the
		// dialog stack to follow them; otherwise it is pushed now.
		if (this.mainMenuController.CheckUrgentMessages())
		{
			this.viewController.AddDialogToTheEndOfTheStack(dialogNeedPush);
		}
		else
		{
			this.viewController.PushDialog((Dialog)dialogNeedPush);
		}
		Singleton<GameController>.Instance.LoadingScreen.HideAllLoadingScreens(false);
		yield return new WaitForSeconds(0.1f);
		yield break;
	}
}
