/*
 * Lazily created shared instance whose SaveLog entry point has an empty body.
 */
using UnityEngine;

//
//	Log debug only.
//	
public class DDTimeLoger
{

	private static DDTimeLoger ms_this;
	public DDTimeLoger()
	{
	}

	public static DDTimeLoger Instance
	{
		get {
			if (ms_this == null)
			{
				ms_this = new DDTimeLoger();
			}
			return ms_this;
		}
	}

	public void SaveLog(string p1, string p2)
	{

	}
}
