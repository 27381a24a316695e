/*
 * Declares a mount that carries a player character: jumping with a jump count, adding, setting and
 * reading forces, bouncing, mounting and unmounting, ground, wall and roof contact checks,
 * gravity, an animation reset and its root object.
 */
using UnityEngine;

public interface Mount
{
	void Jump();
	void HoldingActionToggled(bool val);
	
	int JumpsAvailable { get; set; }
	
	void AddForce(Vector3 force, ForceMode mode);
	void SetForce(Vector3 force);
	void Bounce(Vector3 force);
	
	Vector3 GetForce();
	
	void MountPlayer(PlayerCharacter character);
	void UnmountPlayer(bool shouldResume);
	
	bool IsGrounded();
	bool IsTouchingWall();
	bool IsTouchingRoof();
	float GetGravity();
		
	void ResetAnimationState();
	
	GameObject GetRootNode();
}
