/*
 * Shows up to four reward icons in a row centered on a reference point. Setup stores the reward
 * list and measures the width of the icon mesh. Each time the dialog is enabled, the previous
 * icons are destroyed and new ones are created from the icon list, spaced by that width plus
 * offset. Each caption shows the card name for card rewards and the amount for any other reward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/*
 * Add the use of this class in your canvas for any Senario that requires a "Reward"
 * ie: Daily login, Mission Rewards, Etc 
 * * Adjusts to receieving 1-4 items
 */
public class Claim : BasicDialog
{
	public Transform BasicIconPosition;
	public Transform CurrencyIconPosition;
	public float offset;
	/// <summary>
	/// Width of the icon mesh along x, measured in Setup and used as the spacing unit between
	/// rewards.
	/// </summary>
	private float IconWeight = 0;
	public MeshFilter icon;
	public List<GameConfigurationData.ActivityReward> Reward = new List<GameConfigurationData.ActivityReward>();

    public void Setup(List<GameConfigurationData.ActivityReward> rewards)
    {
        if (UtilityFunctions.IsNull(rewards) || rewards.Count <= 0)
            Close();

        this.Reward = rewards;

        IconWeight = icon.sharedMesh.bounds.size.x;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Clear();
        SetIcons();
    }
    public void Clear()
    {
        // Icons created by SetIcons are parented under BasicIconPosition, so this removes every
        // icon from the previous display.
        foreach (Transform child in BasicIconPosition)
        {
            Destroy(child.gameObject);
        }
    }
	
	private void SetIcons()
	{
        int rewardCount = this.Reward.Count;
		// Caps the row at four. With three rewards, IconWeight 1 and offset 0.5, the first icon
		// sits (1.5 / 2) * 2 = 1.5 units left of the base and the third sits 1.5 units right.
		if(rewardCount > 4)
		{
			rewardCount = 4;
		}
		/*Offsetting the whole display by half of the total width for the reward
		 */
		CurrencyIconPosition.position = BasicIconPosition.position - new Vector3((IconWeight+offset) /2 * (rewardCount-1), 0, 0);
		int count = 1;
		
		foreach(GameConfigurationData.ActivityReward reward in this.Reward)
		{
           // Stops after the fourth reward, matching the cap used for centering.
           if (count > 4)
            {
                break;
            }		
			Icon icon = SceneSingletonRequireExisting<IconsList>.Instance.InstantiateIcon("ClaimReward" +reward.ActivityRewardType);
			
    	    icon.transform.position = CurrencyIconPosition.position;
			// Parenting under BasicIconPosition lets Clear find and remove this icon on the next
			// enable.
			icon.transform.parent = BasicIconPosition.transform;
			
			ScalableText text = icon.gameObject.GetComponentInChildren<ScalableText>();
			text.transform.position = CurrencyIconPosition.position + new Vector3(0,-0.7f,0);
			
			// CurrencyIconPosition works as a moving cursor that advances by one icon width plus
			// offset per reward.
			CurrencyIconPosition.position = CurrencyIconPosition.position + new Vector3(IconWeight + offset, 0, 0);
			
			// CARDS rewards show the card's name from its definition. Other types show the amount
			// in the form "x N".
			if (reward.ActivityRewardType.Equals("CARDS"))
			{
				CardDefinition definition = CardDefinitions.GetDefinitionForCardId(reward.ActivityRewardId);
				text.Text = definition.Name;
				text.ForceTextMeshUpdate();
			}
			else
			{
				text.Text = "x " + reward.ActivityRewardAmount.ToString();
			}	
            count++;
		}
	}
}
