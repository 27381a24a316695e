using UnityEngine;

/// <summary>
/// Behaviour for the reward buff sign that tells users a mission reward is increased.
/// </summary>
public class RewardBuffSign : MonoBehaviour
{
    // A child of this that will  be initialized to active or inactive.
    public GameObject rewardBuff;

    private void OnEnable()
    {
        bool isConnected = Singleton<GameController>.Instance.GameStateRequestHandler.IsOnline;
        bool rewardsAreDoubled = Singleton<GameState>.Instance.CurrentWeeklyMissions.IsRewardBuffActive
                    && isConnected && GameController.CurrentGameMode == GameController.GameMode.Mission;
        
        rewardBuff.SetActive(rewardsAreDoubled);
    }
}
