using System.Collections.Generic;
using UnityEngine;

/*
 *  A class to manage booster data bases. Boosters are defined in Resources/Boosters folder,
 *  though some boosters are set in Resources/Levelstats folder, where we want to keep
 *  the boosters that are usually defined in server (like gameplay boosters).
 *  
 *  The class stores the prototype version of a booster in a dictionary for faster access.
 *  The prototypes are used to instantiate variant versions, which are cast in game and UI.
 */
public class BoosterController : MonoBehaviour
{
    private const string BoostersPath = "Boosters/";

    Dictionary<string, Booster> boosterDict = new Dictionary<string, Booster>();

    /* 
     * Returns a prototype version of the booster with id given as parameter.
     * Note that the returned booster may not be activatable if it receves its default stats,
     * but should be used as data only.
	 * Null is returned in case of failure.
     */
    public Booster GetPrototypeBooster(string id)
    {
        if (boosterDict.ContainsKey(id))
        {
            return boosterDict[id];
        }
        Booster booster = Resources.Load<Booster>(BoostersPath + id);
        if (booster == null)
        {
            Logger.Error("CRITICAL: Unable to load prototype for booster " + id + " from path Boosters/" + id, false);
            return null;
        }
        boosterDict[id] = booster;
        return boosterDict[id];
    }

	/*
     * Produces runtime instances (as children) that are variations of the prototypes in boosterPrototypesDict
     */
	public List<Booster> InstantiateBoostersToHero(GameObject hero, Dictionary<string, Booster> boosterPrototypesDict, IEnumerable<IBoosterModifier> modifiers = null)
	{
		var boostersInHero = new List<Booster>();

		foreach (var kvPair in boosterPrototypesDict)
		{
			var booster = InstantiateBoosterToTransform(kvPair.Key, hero.transform, kvPair.Value, modifiers); // this is a ingame instance of a booster
			boostersInHero.Add(booster);
		}
		
		//Sorting should we be able to boost siblings.
		boostersInHero.Sort((Booster booster1, Booster booster2) => {
			int result = (booster1.activationPriority - booster2.activationPriority);
			if (result == 0)
				return 0;
			if (result < 0)
				return -1;
			else
				return 1;
		});
		
		//Waking only after all boosters have been initialized.
		foreach (var booster in boostersInHero)
		{
			booster.gameObject.SetActive(true);
			booster.WakeUp(hero);
		}
		return boostersInHero;
	}

    /* 
     * Loads a prototype booster with id given as parameter copies it and links
     * it to the given Transform as a child, sets the properties of the child instance,
     * sets attributes and then notifies modifiers (like gear or platform modifiers).
     */
    public Booster InstantiateBoosterToTransform(string id, Transform t, IEnumerable<IBoosterModifier> modifiers)
    {
        Booster prototype = GetPrototypeBooster(id);
        return InstantiateBoosterToTransform(id, t, prototype, modifiers);
    }

	public Booster InstantiateBoosterToTransform(string id, Transform t, Booster proto, IEnumerable<IBoosterModifier> modifiers)
	{
		Booster booster = Instantiate(proto) as Booster;
		booster.BoosterCardId = id;
		booster.name = proto.name;
		UtilityFunctions.SetParentTransformNegatingLocalTransformChanges(t, booster.transform);
		booster.transform.localPosition = Vector3.zero;
		booster.SetAttributes(Singleton<GameState>.Instance.CalculateCardPrimaryAttribute(id),
		                      Singleton<GameState>.Instance.CalculateCardSecondaryAttribute(id));

		//Apply modifiers
		if(modifiers != null) 
		{
			foreach(var modifier in modifiers)
			{
				modifier.BoosterActivated(booster);
			}
		}
		
		return booster;
	}
}
