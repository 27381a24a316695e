/*
 * Each time it is enabled, writes the game state's BestScore into both the weekly and the overall
 * high-score texts.
 */
using UnityEngine;

public class ShowClassicHighScore : MonoBehaviour
{
    public LocalizedText WeeklyHighScore;
    public LocalizedText HighScore;

    void OnEnable()
    {
        GetScore();
    }

    void GetScore()
    {
        var bestscore = Singleton<GameState>.Instance.BestScore;
        WeeklyHighScore.Text = bestscore.ToString();
        HighScore.Text = Singleton<GameState>.Instance.BestScore.ToString();
    }
}
