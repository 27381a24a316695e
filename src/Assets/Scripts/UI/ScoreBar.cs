using UnityEngine;

public class ScoreBar : MonoBehaviour
{
    public LocalizedText score;
    // Use this for initialization
    void Start ()
    {
        gameObject.SetActive(false);

        SceneSingletonRequireExisting<IngameController>.Instance.NormalGameFlowStartedListeners += () => { gameObject.SetActive(true); };
    }
	
	// Update is called once per frame
	void Update () {
        score.Text = Mathf.FloorToInt(SceneSingletonRequireExisting<IngameController>.Instance.Score).ToString("N0");
    }
}
