using JetBrains.Annotations;
using UnityEngine;

/* 
 * Base class for the port-mode game boosters. 
 * Boosters may be cards that the player selects, they can be from items that the
 * player uses or items that the character has, the spawning spring leaves etc.
 * 
 * Initial idea is that acquiring a booster through selecting a card activates the booster immediately 
 * (instead of first spawning it and then activating it).
 * 
 * This abstract class defines the basic interface for defining boosters. 
 */
public abstract class Booster : MonoBehaviour
{

    [UsedImplicitly]
    [SerializeField] 
    private bool isBoosterVisibleInUI = true;

    public bool IsBoosterVisibleInUI { get { return isBoosterVisibleInUI; } }
    /* 
     * Defines which card the booster came from. 
     * Some boosters may require reference to the card, which gave them their attributes. 
     */
    public string BoosterCardId { get; set; }

    public bool ReplacesHero { get { return false; } }

    /* 
     * These properties define bias for boosters's primary and secondary attribute, so that
	 * different booster trees can be made more powerful.
     */
	public float primaryAttributeScale = 1.0f;
	public float secondaryAttributeScale = 1.0f;
    public float primaryAttributeBias;
    public float secondaryAttributeBias;
	public int activationPriority;

    protected BoostablePlayerCharacter player;
	protected bool isActive;

	protected float currentPrimaryAttribute, currentSecondaryAttribute;

    /* 
     * Attributes are taken from the Card that defined them. 
     * They are used for primary attribute (game dependent) and secondary attribute,
     * which defines cost in port mode, but should be used as well in normal mode.
     */
    public virtual void SetAttributes(float primary, float secondary)
    {
		currentPrimaryAttribute = primary * primaryAttributeScale + primaryAttributeBias;
		currentSecondaryAttribute = secondary * secondaryAttributeScale + secondaryAttributeBias;
    }

    /*
     * Should do the things that only get done after the booster is activated, 
     * like tree boosters boosting the values of their children boosters.
     * For boosters that GameObjects that affect gameplay, this is the time 
     * they should be spawned.
     */
    public virtual void Activate()
    {
        gameObject.SetActive(true);
		player = IngameController.Instance.Player;
		player.OnDeathListeners -= PlayerDied;
		player.OnDeathListeners += PlayerDied;
		isActive = true;
    }

    /* 
     * This is used in boosters that wish to do something between instantiating them,
     * but before activating them.
     * This was introduced to fix the problem with changing main hero character instance
     * during gameplay.
     */
	public virtual void PreInstantiation()
	{

	}

    /* 
     * This method is called after PreInstantiation and after the booster has been added
     * to game (since it happens after child's have been linked and uses game play attribute).
     * Booster is already set to active at this point so no need to do that.
     * This method should be used to wire objects on runtime (event subscribtion etc)
     */
    public virtual void WakeUp(GameObject attachedNode)
    {
    }

    /*
     * Boosters should subscribe to player's OnDeathListeners to get notified when player dies.
     * Then they should call base.PlayerDied(player) at the end of their implementation.
     * The default implementation of PlayerDied calls Deactivate().
     */
    protected virtual  void PlayerDied(BattleEntity entity, BattleEntity.DamageSourceType reason, BattleEntity from)
	{
		Deactivate();
	}

    /* This method is used to remove the effect of a booster.
     * Implementation should make sure that nothing triggered by the activation of the
     * booster still remains or does anything. This includes coroutines, inputless objects, 
     * damage calculations etc.
     */
    public virtual void Deactivate()
	{
		isActive = false;
		GameObject.Destroy(gameObject);
    }

    /*
     * Setups the booster to show in UI.
     * This method is used to show boosters in character selection screen and in booster upgrade screen,
     * but the idea is that these gameobjects are the same as in-game instances of the booster.
     * So if booster has particles to show the player, the particles should be added to the pair-object 
     * to show in UI. Note that wiring for boosters is not called on instances created for showing 
     * in UI.
     */
    public abstract void ShowInUI(Transform position);
    public abstract void HideFromUI(Transform position);
}
