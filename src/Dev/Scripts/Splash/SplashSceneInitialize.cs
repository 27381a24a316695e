/*
 * Starts loading: it initialises the VK SDK, keeps a chosen object alive across scene loads and
 * adds the "initialize" scene on top of this one, while the loading text pulses.
 */
using UnityEngine;

public class SplashSceneInitialize : MonoBehaviour 
{
    public GameObject dontDestroyNode;
    public TextMesh loadingText;

    float mBlinkTimer;
    Color mTextColor;

	// Use this for initialization
	void Start () 
    {
        mBlinkTimer = 0.0f;
        mTextColor = Color.white;

        VkSdk.Initialize();
        DontDestroyOnLoad(dontDestroyNode);

        if (ScreenLogger.Instance != null)
        {
            ScreenLogger.Instance.Log("StartAdditive initialize : "+Time.realtimeSinceStartup.ToString());
        }
		Application.LoadLevelAdditive("initialize");
    }

    void Update()
    {
        // Alpha swings between 0.5 and 1.0. The timer gains 2 per second, so one full pulse takes
        // one second.
        mTextColor.a = Mathf.Cos(mBlinkTimer * Mathf.PI) * 0.25f + 0.75f;
        loadingText.color = mTextColor;

        mBlinkTimer += 2.0f * Time.deltaTime;
    }
}
