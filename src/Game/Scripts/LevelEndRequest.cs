/*
 * Sends key/value pairs to the "level/end" service through the GenericRequest base.
 */
using UnityEngine;

using System.Collections.Generic;
using Boomlagoon.JSON;

public class LevelEndRequest : GenericRequest 
{
	private const string Service = "level/end";
  
	public LevelEndRequest(IEnumerable<Pair<string, JSONValue>> keyValuePairs) : base(Service, keyValuePairs)
    {
    }
}
