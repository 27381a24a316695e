/*
 * Plays the listed particle systems on enable and stops them on disable.
 */
using UnityEngine;

public class PlayOnAwake : MonoBehaviour 
{
	public ParticleSystem[] particlesToPlay;
	
	private void OnEnable () 
	{
		UtilityFunctions.OptionalPlayParticles(particlesToPlay);
	}

	private void OnDisable()
	{
		UtilityFunctions.OptionalStopParticles(particlesToPlay);
	}
}
