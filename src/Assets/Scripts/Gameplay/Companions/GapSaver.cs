/*
 * Makes a flying companion whose follow position is shifted by a random offset, rolled each time
 * it starts running. While a gap save is active, its movement is handed to saverLogic.
 * StartRunning runs the base setup first, then rolls the offset, then passes the stored boost
 * attributes to saverLogic before activating it. Both force methods replace the inherited ones and
 * check saverLogic instead of companionAction.
 */
using UnityEngine;

public class GapSaver : FlyingCompanion {
	public GapSaveAction saverLogic;
	public float flightExtendTime = 5f;
	public float carrySpeed = 2f;
	public float landingAreaDamageRadius = 20f;
	
	public float offsetRandomVarianceX;
	public float offsetRandomVarianceY;
	
	protected float timeUntilSaveReady;
	private float randXPos;
	private float randYPos;
	protected Vector3 offSettedPosition;
	
	public override void StartRunning ()
	{
		base.StartRunning ();
		
		// Offsets are drawn uniformly within plus or minus the variance on each axis. For example,
		// a variance of 3 gives an x shift anywhere from -3 to 3; z is left untouched.
		SetRandomPosition();
		
		offSettedPosition.x = randXPos;
		offSettedPosition.y = randYPos;
		
		
		
		// The attributes passed here are whatever SetPrimaryAttribute and SetSecondaryAttribute
		// stored before StartRunning ran.
		saverLogic.SetPrimaryAttribute(primaryAttribute);
		saverLogic.SetSecondaryAttribute(secondaryAttribute);
		saverLogic.Activate(this);
	}
	
	private void SetRandomPosition()
	{
		randXPos = Random.Range(-offsetRandomVarianceX, offsetRandomVarianceX);
		randYPos = Random.Range(-offsetRandomVarianceY, offsetRandomVarianceY);
	}
	
	
	
	protected override float GetForceX() {
		
		if (saverLogic.IsGapSaveActive) {
			return saverLogic.GetForceX();
		}
		
		// Somehow the player is not loaded. UFOs probably, so don't move the companion down.
		if (player == null) {
			return 0f;
		}
		
		float currentHorizontalOffset = 
			SceneSingletonRequireExisting<IngameController>.Instance.Player.CurrentState == RunningCharacter.CharacterState.Carried ?
			horizontalOffsetFromHeroWhenCarried :
			horizontalOffsetFromHeroWhenRunning;
	
		// Same follow as the base class, with the random x shift added to the gap so the companion
		// settles beside its usual spot rather than on it.
		float diffX = player.transform.position.x - transform.position.x + currentHorizontalOffset + offSettedPosition.x;
		float playerMaxSpeed = SceneSingletonRequireExisting<IngameController>.Instance.playerTarget.CurrentActualMoveSpeedInSeconds;
		
		return UtilityFunctions.CalculateSmoothFollowForce(playerMaxSpeed, diffX, maxSpeedMultiplier, distanceToUseMaxSpeedMultiplier);
	}
	
	protected override float GetForceY() {	
		
		if (saverLogic.IsGapSaveActive) {
			return saverLogic.GetForceY();
		}
			
		float diffY = currentHeightTarget - transform.position.y + offSettedPosition.y;
		
		return UtilityFunctions.CalculateSmoothFollowForce(heightSpeed, diffY, 1.5f, baseHeightTargetVariance);
	}
}
