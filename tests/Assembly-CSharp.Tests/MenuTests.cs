/*
 * Creates bare UI components on new GameObjects while the main menu is running, drives them
 * through their click and dialog-stack methods, and destroys every object it made. Buttons are
 * clicked by calling OnStartClick and OnEndClick directly with a fixed ray, not through real
 * input. The dialog test works a fresh DialogManager by pushing, queueing and popping dialogs, and
 * presses Escape for the back button. A few PlayerLoop frames run after each setup and action, so
 * the components have processed them before the asserts.
 */
using UnityEngine;
using Xunit;

// The menu's buttons and dialog stack, on objects made in the running main menu.
[Collection("Game")]
public class MenuTests
{
    /// <summary>
    /// A ray pointing along +z from in front of the scene, shared by every simulated touch. The
    /// boolean argument says whether the touch is over the button.
    /// </summary>
    private static readonly Ray TapRay = new Ray(new Vector3(0f, 0f, -10f), Vector3.forward);

    [Fact]
    public void TapOnAButtonTellsItsListeners()
    {
        BasicUIButton button = new GameObject("menu_test_button").AddComponent<BasicUIButton>();
        PlayerLoop.Run(2);
        BasicInputReceiver clicked = null;
        button.InputReceiverClickedListeners += ir => clicked = ir;

        // A press and a release both over the button make a click, and listeners receive the
        // button itself.
        button.OnStartClick(true, Vector2.zero, TapRay);
        button.OnEndClick(true, Vector2.zero, TapRay);
        Assert.Same(button, clicked);

        // a touch that did not start on the button, or that left it, is no click
        clicked = null;
        button.OnStartClick(false, Vector2.zero, TapRay);
        button.OnEndClick(true, Vector2.zero, TapRay);
        button.OnStartClick(true, Vector2.zero, TapRay);
        button.OnEndClick(false, Vector2.zero, TapRay);
        Assert.Null(clicked);

        // a disabled button takes no taps, but code can still click it
        button.InputEnabled = false;
        button.OnStartClick(true, Vector2.zero, TapRay);
        button.OnEndClick(true, Vector2.zero, TapRay);
        Assert.Null(clicked);
        button.ClickButton();
        Assert.Same(button, clicked);

        Object.Destroy(button.gameObject);
    }

    [Fact]
    public void ToggleButtonClickSelectsItAndTellsItsListeners()
    {
        BasicUIToggleButton first = new GameObject("menu_test_toggle_1").AddComponent<BasicUIToggleButton>();
        BasicUIToggleButton second = new GameObject("menu_test_toggle_2").AddComponent<BasicUIToggleButton>();
        BasicUIToggleButton toggled = null;
        first.ButtonToggledListeners += (button, selected) => { if (selected) toggled = button; };
        second.ButtonToggledListeners += (button, selected) => { if (selected) toggled = button; };
        PlayerLoop.Run(2);

        // Only the second button is clicked. toggled keeps whichever button reports itself
        // selected, so it must end up as the second one.
        second.OnStartClick(true, Vector2.zero, TapRay);
        second.OnEndClick(true, Vector2.zero, TapRay);
        Assert.Same(second, toggled);

        Object.Destroy(first.gameObject);
        Object.Destroy(second.gameObject);
    }

    [Fact]
    public void DialogsStackAndTheBackButtonClosesTheTopOne()
    {
        DialogManager manager = new GameObject("menu_test_dialog_manager").AddComponent<DialogManager>();
        BasicPausedDialog first = MakeDialog("menu_test_first_dialog", manager);
        BasicPausedDialog second = MakeDialog("menu_test_second_dialog", manager);
        BasicPausedDialog queued = MakeDialog("menu_test_queued_dialog", manager);
        PlayerLoop.Run(2);

        // Frames run between the pushes so each push is processed before the next. After pushing
        // second, first stays visible but loses input, while queued waits hidden at the end of the
        // stack.
        manager.PushDialog(first);
        PlayerLoop.Run(3);
        manager.PushDialog(second);
        manager.AddDialogToTheEndOfTheStack(queued);
        PlayerLoop.Run(3);

        Assert.True(first.gameObject.activeSelf);
        Assert.True(second.gameObject.activeSelf);
        Assert.False(queued.gameObject.activeSelf);
        Assert.True(manager.IsDialogAlreadyInStack("menu_test_queued_dialog"));
        // Only the top dialog takes input.
        Assert.False(first.InputEnabled);
        Assert.True(second.InputEnabled);

        // The Escape presses below need the back button enabled.
        SceneSingleton<BackButtonManager>.Instance.BackButtonDisabled = false;

        // a dialog that does not allow going back keeps the back button from the dialogs below it
        AbortRunDialog abort = new GameObject("menu_test_abort_dialog").AddComponent<AbortRunDialog>();
        // The controller is set by hand here, as MakeDialog does for the other dialogs.
        abort.controller = manager;
        manager.PushDialog(abort);
        PlayerLoop.Run(3);
        // Back is refused while AbortRunDialog is on top, so nothing closes. Only an explicit
        // PopDialog removes it, after which second gets input back.
        PressBack();
        Assert.True(abort.gameObject.activeSelf);
        Assert.True(second.gameObject.activeSelf);
        manager.PopDialog();
        PlayerLoop.Run(3);
        Assert.False(abort.gameObject.activeSelf);
        Assert.True(second.InputEnabled);

        // Back closes the top dialog and removes it from the stack, and the dialog below regains
        // input.
        PressBack();

        Assert.False(second.gameObject.activeSelf);
        Assert.False(manager.IsDialogAlreadyInStack("menu_test_second_dialog"));
        Assert.True(first.gameObject.activeSelf);
        Assert.True(first.InputEnabled);

        PressBack();

        // the queued dialog shows once the ones above it are closed
        Assert.False(first.gameObject.activeSelf);
        Assert.True(queued.gameObject.activeSelf);
        Assert.True(queued.InputEnabled);

        PressBack();
        Assert.False(queued.gameObject.activeSelf);
        Assert.False(manager.IsDialogAlreadyInStack("menu_test_queued_dialog"));

        Object.Destroy(manager.gameObject);
        Object.Destroy(first.gameObject);
        Object.Destroy(second.gameObject);
        Object.Destroy(queued.gameObject);
        Object.Destroy(abort.gameObject);
    }

    [Fact]
    public void MessagesListShownAgainSoonAfterItsFetchStillShowsTheUpdatedMessages()
    {
        // Gives MessagesList the parts it uses: an entry prototype with a draggable component, a
        // SpringyList, and an object shown when the list is empty.
        MessagesList list = new GameObject("menu_test_messages").AddComponent<MessagesList>();
        list.entryPrototype = new GameObject("menu_test_message").AddComponent<MessageEntryBase>();
        list.entryPrototype.gameObject.AddComponent<SpringyListDraggableObject>();
        list.springyList = list.gameObject.AddComponent<SpringyList>();
        list.noMessagesVisuals = new GameObject("menu_test_no_messages");
        PlayerLoop.Run(2);

        // Deactivating and reactivating the list shows it again right after its fetch. The
        // empty-state object is then hidden, so only the refresh can turn it back on.
        list.gameObject.SetActive(false);
        list.gameObject.SetActive(true);
        list.noMessagesVisuals.SetActive(false);
        // Refreshing with an empty JSON array means there are no messages, so the list must show
        // noMessagesVisuals again.
        Singleton<GameController>.Instance.MessageHandler.RefreshFromJson(new Boomlagoon.JSON.JSONArray());
        Assert.True(list.noMessagesVisuals.activeSelf);

        Object.Destroy(list.gameObject);
        Object.Destroy(list.entryPrototype.gameObject);
        Object.Destroy(list.noMessagesVisuals);
    }

    /// <summary>
    /// Dialogs start inactive and only appear when they are pushed or reached in the stack.
    /// </summary>
    private static BasicPausedDialog MakeDialog(string name, DialogManager manager)
    {
        BasicPausedDialog dialog = new GameObject(name).AddComponent<BasicPausedDialog>();
        dialog.controller = manager;
        dialog.gameObject.SetActive(false);
        return dialog;
    }

    /// <summary>
    /// Runs three frames after Escape so the back handling and the dialog closing are finished
    /// before any assert.
    /// </summary>
    private static void PressBack()
    {
        Program.Key("Escape");
        PlayerLoop.Run(3);
    }
}
