using UnityEngine;

/// <summary>
/// Opens the card shop from the card collection. Tapping a card the player does not have also leads here.
/// </summary>
public class CardShopButton : BasicUIButton
{
    public CardShop cardShop;
    public Animation attentionAnimation;
    public AnimationClip attentionClip;

    public override void ClickButton(bool notifyListeners)
    {
        base.ClickButton(notifyListeners);

        SceneSingletonRequireExisting<MainMenuController>.Instance.viewController.PushDialog(cardShop);
    }

    /// <summary>
    /// A card the player does not own was tapped: point at the shop and open it.
    /// </summary>
    public void MissingCardClicked()
    {
        if (attentionAnimation != null && attentionClip != null)
        {
            attentionAnimation.Play(attentionClip.name);
        }

        ClickButton(true);
    }
}
