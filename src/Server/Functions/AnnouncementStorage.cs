/*
 * Builds announcement data as JSON; the array that GenerateJsonArray returns is always empty.
 */
using UnityEngine;
using Boomlagoon.JSON;
namespace Server.Functions
{
	public class AnnouncementStorage
	{
		public AnnouncementStorage(){
			
		}


		public JSONArray GenerateJsonArray()
		{
			JSONArray jSONArray = new JSONArray();
			return jSONArray;
		}
	}
}
