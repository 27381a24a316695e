/*
 * Declares an arena provider whose constructor does no work and that holds no state.
 */
using UnityEngine;
using Boomlagoon.JSON;
namespace Server.Functions
{
	public class ArenaProvider
	{
		public ArenaProvider(){
		
		}
	}
}
