/*
 * Plays a row of splash images behind a full-screen black mask and then loads a scene. For each
 * image the mask fades from opaque to clear, holds for showTime, fades back to opaque, and then
 * the image is hidden. Only the images after the first are switched on here.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Splash : MonoBehaviour {

    public GameObject[] splashImages;
    public Image maskImage;
    protected int index;

    public float fadeInTime = 0.8f;
    public float fadeOutTime = 0.8f;
    public float showTime = 1;

	// Use this for initialization
    void OnEnable()
    {
        StartCoroutine(ShowSplashSequence());

    }

    protected void SetMask(bool dark)
    {
        maskImage.color = new Color(0, 0, 0, dark ? 1 : 0);
    }

    protected IEnumerator ShowSplashSequence()
    {
        float timer = 0;

        for (int i = 0; i < splashImages.Length; i++)
        {
            SetMask(true);

            timer = fadeInTime;
            while (timer > 0)
            {
                timer -= Time.deltaTime;
                // The timer counts down, so t falls from 1 to 0. With fadeInTime 0.8, after 0.4 s
                // t is 0.5 and the mask is half transparent.
                float t = Mathf.InverseLerp(0, fadeInTime, timer);
                maskImage.color = new Color(0, 0, 0, t);
                yield return null;
            }

            SetMask(false);

            // wait
            timer = 0;
            while (timer < showTime)
            {
                timer += Time.deltaTime;
                yield return null;
            }

            timer = 0;
            while (timer < fadeOutTime)
            {
                timer += Time.deltaTime;
                float t = Mathf.InverseLerp(0, fadeOutTime, timer);
                maskImage.color = new Color(0, 0, 0, t);
                yield return null;
            }

            SetMask(true);

            splashImages[i].SetActive(false);

            // The last image is only hidden, and this check keeps i + 1 inside the array.
            if (i < splashImages.Length - 1)
            {
                splashImages[i + 1].SetActive(true);
            }
        }

        Application.LoadLevel("splash_scene");
    }
}
