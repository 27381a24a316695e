using UnityEngine;

/*
 * A booster for changing the player character while playing the game.
 * 
 * Character model can be eiter instantiated from a prefab (as prototype) or
 *  from a completely set gameobject.
 * 
 */
public class CustomHeroBooster : Booster
{
    /* 
     * The player character to replace to current hero. */
    public BoostablePlayerCharacter customHero;

    /* 
     * This GameObject is used for showing the visuals of the booster in UI.
     * Actual visuals for gameplay is generated from customHero.
     */
    public GameObject customHeroUI;
    private GameObject heroInstanceUI;

    public Vector3 offsetInUI = Vector3.zero;

    public override void PreInstantiation()
    {
        var cha = Instantiate(customHero) as BoostablePlayerCharacter;
		IngameController.Instance.SetPlayerHero(cha);
    }

    public override void HideFromUI(Transform position)
    {
		if (heroInstanceUI == null)
			return;
		Destroy(heroInstanceUI);
	}

	public override void ShowInUI(Transform targetTransform)
	{
		heroInstanceUI = Instantiate(customHeroUI) as GameObject;
		heroInstanceUI.gameObject.SetActive(true);
        heroInstanceUI.transform.position = targetTransform.position + offsetInUI;
        heroInstanceUI.transform.parent = targetTransform.parent;

		var scaleFactors = heroInstanceUI.transform.localScale;
		scaleFactors.x *= targetTransform.localScale.x;
		scaleFactors.z *= targetTransform.localScale.z;
        heroInstanceUI.transform.localScale = scaleFactors;

	}
}
