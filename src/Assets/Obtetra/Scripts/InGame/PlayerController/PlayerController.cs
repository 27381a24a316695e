/*
 * Turns world clicks into player input. A press starts a jump and the holding action unless
 * character input is disabled; IsHolding tracks the press either way.
 */
using UnityEngine;

public class PlayerController : WorldInputReceiver 
{
	public PlayerCharacter character;

	public bool IsHolding
	{
		get;
		private set;
	}
	
	public override void OnEndClick(bool hit, Vector2 position, Ray ray)
	{
		base.OnEndClick(hit, position, ray);
		
		IsHolding = false;
		character.HoldingActionToggled(false);
	}

	public override void OnStartClick(bool clickStarted, Vector2 position, Ray ray)
	{
		base.OnStartClick(clickStarted, position, ray);

		if(!character.PlayerInputDisabled) {
			StartCoroutine( character.Jump() );
			character.HoldingActionToggled(true);
		}

		IsHolding = true;
	}
}
