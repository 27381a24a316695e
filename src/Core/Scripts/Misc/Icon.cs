using UnityEngine;

/// <summary>
/// Icon script.
/// </summary>
public class Icon : MonoBehaviour
{
	public MeshRenderer[] visuals;
    
	/// <summary>
	/// Gets the visuals.
	/// </summary>
	/// <returns>The visuals.</returns>
	public MeshRenderer[] GetVisuals()
	{
		return visuals;
	}
}
