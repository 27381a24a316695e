using UnityEngine;
using System.Collections.Generic;

/*
 * A booster for combining effects of more than one booster, 
 * so that they can be applied by sharing the same card. 
 * 
 * The class also enables creating booster trees. 
 * 
 * Most boosters define their effects in Activate and Deactivate calls, but 
 * this class has an option to wire things in WakeUp stage as well, 
 * which means that it can be used as an interface class for boosters that 
 * should be awoken and wired after they have become part of the game.
 * 
 * Note that this class instantiates boosters, so it is possible to inherit from
 * boosters to invoke custom implementations for the sub-booster behavior.
 */
public class BoosterCombiner : Booster 
{
    /* The sub-boosters to instantiate and apply when this booster is activated. */
    public Booster[] boostersToInstantiate;

	public bool boostersAreInstantiatedWithTheCombiner = true;

    /* Instantiated instances of the sub-bosters are saved here for later deactivation. */
    protected List<Booster> instantiatedBoosters = new List<Booster>();
    
    public override void SetAttributes(float primary, float secondary)
    {
        currentPrimaryAttribute = primary;
        currentSecondaryAttribute = secondary;
        foreach (var booster in instantiatedBoosters)
        {
            booster.SetAttributes(primary, secondary);
        }
    }

	public override void PreInstantiation()
	{
		foreach (var boosterProto in boostersToInstantiate)
		{
			boosterProto.PreInstantiation();
		}
	}

    /* 
     * Instantiates boosters and attaches them to the game.
     * Game scene and character prefab should be instantiated at this point.
     * As a special case, this class gets character prefab as the game object.
     */
    public override void WakeUp(GameObject attachedNode)
    {
        foreach (var boosterProto in boostersToInstantiate)
        {
			Booster booster = null;
			if (boostersAreInstantiatedWithTheCombiner)
			{
				booster = boosterProto;
			}
			else
			{
				booster = Instantiate(boosterProto) as Booster;
			}
            UtilityFunctions.SetParentTransformNegatingLocalTransformChanges(attachedNode.transform, booster.transform);
            booster.transform.localPosition = Vector3.zero;
            booster.gameObject.SetActive(true);
            booster.BoosterCardId = BoosterCardId;
            booster.SetAttributes(currentPrimaryAttribute, currentSecondaryAttribute);
            instantiatedBoosters.Add(booster);
        }
    }

    public override void Deactivate()
    {
        base.Deactivate();
        foreach (Booster booster in instantiatedBoosters)
        {
            booster.Deactivate();
        }
        instantiatedBoosters.Clear();
    }

	/* 
     * Activates all its subordinate boosters in the order of their activation priorities
     * (lowest first), so that it is possible to implement boosters that use their siblings.
     */
    public override void Activate()
    {
        base.Activate();
		instantiatedBoosters.Sort((Booster booster1, Booster booster2) => {
			int result = (booster1.activationPriority - booster2.activationPriority);
			if (result == 0)
				return 0;
			if (result < 0)
				return -1;
			else
				return 1;});
        foreach (Booster booster in instantiatedBoosters)
        {	
            booster.Activate();
        }
    }

	/*
     * Calls show in UI on all the sub-boosters that are marked to be visible in UI.
     */
    public override void ShowInUI(Transform visuals)
    {
        foreach (Booster booster in instantiatedBoosters)
        {
			if(booster.IsBoosterVisibleInUI)
				booster.ShowInUI(visuals);
        }
    }

	public override void HideFromUI(Transform visuals)
    {
        foreach (Booster booster in instantiatedBoosters)
        {
			if(booster.IsBoosterVisibleInUI)
				booster.HideFromUI(visuals);
        }
    }
}
