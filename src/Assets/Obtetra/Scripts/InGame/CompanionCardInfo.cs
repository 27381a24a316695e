/*
 * Attaches a card id string to a game object.
 */
using UnityEngine;

public class CompanionCardInfo : MonoBehaviour 
{
	public string CardId
	{
		get;
		set;
	}
}
