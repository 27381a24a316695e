/*
 * Confirmation prompt for asking a friend for hearts. ShowRequest fills in the friend's name and
 * plays a show animation; Accept or Close reports true or false to the caller's callback and plays
 * a hide animation. Both animations are plain iterators, stepped once when started and then once
 * per Update, not by Unity's coroutine scheduler.
 */
using System;
using System.Collections;
using UnityEngine;

public class RequestHeartsPrompt : BasicInputReceiver
{
    public BasicUIButton closeButton;
    public BasicUIButton acceptButton;
    public ScalableText text;
    public AnimationClip show;
    public AnimationClip hide;
    public Animation target;

    private Action<bool> callback;
    private SocialUserInformation userEntry;
    private IEnumerator currentAnim;

    protected override void Start()
    {
        base.Start();

        closeButton.InputReceiverClickedListeners += Close;
        acceptButton.InputReceiverClickedListeners += Accept;
    }

    public void ShowRequest(SocialUserInformation id, Action<bool> cb)
    {
        ISocialEntry outputEntry = Singleton<GameController>.Instance.SocialController.GetFriend(id);

        // For an unknown friend the prompt stays hidden and the callback is never stored or
        // called.
        if (outputEntry == null) return;

        userEntry = id;
        callback = cb;

        // Uses the first name when present, otherwise the full name.
        text.Text = UtilityFunctions.GetLocalizationFunctionForIdentifier("MessagesRequestConfirmation")
                .Invoke(string.IsNullOrEmpty(outputEntry.FirstName) ? outputEntry.Name : outputEntry.FirstName);

        currentAnim = Show();
        // This first MoveNext runs Show up to its first yield, which activates the object and
        // starts the clip; Update keeps stepping it afterwards.
        currentAnim.MoveNext();
    }

    private void Close(BasicInputReceiver ir)
    {
        if (callback != null)
        {
            callback(false);
        }

       
        // Replacing currentAnim abandons any unfinished Show. By default, playing the hide clip
        // stops other clips in the same layer.
        currentAnim = Hide();
        currentAnim.MoveNext();
    }

    IEnumerator Show()
    {
        gameObject.SetActive(true);
        target.Play(show.name);
        while (target.IsPlaying(show.name))
            yield return null;
    }

    IEnumerator Hide()
    {
        target.Play(hide.name);
        while (target.IsPlaying(hide.name))
            yield return null;
        // Deactivating stops Update, so this is the last step. MoveNext then returns false and
        // currentAnim is cleared.
        gameObject.SetActive(false);
    }

    private void Accept(BasicInputReceiver ir)
    {
        Singleton<GameController>.Instance.GiftRequestHandler.SendGiftRequestToUser(userEntry);

        if (callback != null)
        {
            callback(true);
        }

        // The gift count stays 0 when no social provider is logged in or the list is null. It is
        // reported together with the current energy amount in storage.
        int messageAmount = 0;
        if (Singleton<GameController>.Instance.SocialController.AnySocialProviderLoggedIn())
        {
            Message.MessageType gift = Message.MessageType.gift;
            var messages = Singleton<GameController>.Instance.MessageHandler.GetMessagesOfType(gift);
            messageAmount = messages == null ? 0 : messages.Count;
        }
        int energyAmount = Singleton<GameController>.Instance.GameTickets.CurrentAmountInStorage;
        SceneSingleton<Boomlagoon.Monsu.Analytics.MonsuAnalytics>.Instance.EnergyRequested(energyAmount, messageAmount);
        currentAnim = Hide();
        currentAnim.MoveNext();
    }

    protected override void Update()
    {
        base.Update();
        if (currentAnim != null && !currentAnim.MoveNext())
            currentAnim = null;
    }
}
