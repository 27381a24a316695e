/*
 * Turns Game Center login results, given as strings, into OnGCLogin calls on the handler stored by
 * SetHandler, which must be called first.
 */
using UnityEngine;

public class IosGCAgent : MonoBehaviour {

	private GameCenterHandler mHandler;

	public void SetHandler(GameCenterHandler handler)
	{
		this.mHandler = handler;
	}

	private void GameCenterLogin(string combine)
	{
		// Expects "playerId,nickName"; for example, "p1,Sam" gives player p1 and nickname Sam.
		string[] resultPair = combine.Split (',');
		this.mHandler.OnGCLogin (null, resultPair [0], resultPair [1]);
	}

	private void GameCenterLogFailed(string error)
	{
		this.mHandler.OnGCLogin (error, null, null);
	}

}
