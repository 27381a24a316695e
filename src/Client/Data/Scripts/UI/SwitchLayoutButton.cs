/*
 * Toggles the card view between the matrix and list layouts when clicked and turns view input off
 * until LayoutChanged turns it back on. LayoutChanged shows the visuals for whichever layout is
 * not active.
 */
using UnityEngine;

public class SwitchLayoutButton : GrayOnDisableButton
{
    public CardView cardView;
    
    public GameObject listVisuals;
    public GameObject matrixVisuals;
    
    public override void OnEndClick(bool hit, Vector2 position, Ray ray)
    {        
        base.OnEndClick(hit, position, ray);
        if(WasElementClicked(hit))
        {            
            cardView.SetActiveLayout(cardView.ActiveLayout == CardView.CardViewLayout.Matrix ? 
                    CardView.CardViewLayout.List : 
                    CardView.CardViewLayout.Matrix);
            cardView.InputEnabled = false;
        }
    }
    
    protected void LayoutChanged()
    {
        // Shows the layout the button would switch to: list visuals whenever the active layout is
        // not List, matrix visuals whenever it is not Matrix.
        listVisuals.SetActive(cardView.ActiveLayout != CardView.CardViewLayout.List);
        matrixVisuals.SetActive(cardView.ActiveLayout != CardView.CardViewLayout.Matrix);
        cardView.InputEnabled = true;
    }
}
