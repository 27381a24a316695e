/*
 * Picks the splash logo texture from the active language at start. ChineseSimplified gets
 * texture_cn, every other language gets texture_en, and a missing texture leaves the renderer's
 * material unchanged.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.Localization;
using UnityEngine.UI;

public class ChangeLogoInSplash : MonoBehaviour {

    public Texture texture_cn;
    public Texture texture_en;
    static Dictionary<string, int> uo;
	// Use this for initialization
	void Start () {
        string this_lang = Localization.ActiveLanguage.ToString();
        changeLogoByLang(this_lang);
	}
	
	public void changeLogoByLang(string lang)
    {
        switch (lang)
        {
            case "ChineseSimplified":
                if (texture_cn != null)
                {
                    // Using .material gives this renderer its own material instance, so other
                    // objects that share the material are unaffected.
                    this.GetComponent<UnityEngine.Renderer>().material.mainTexture = texture_cn;
                }
                    break;
            default:
                if (texture_en != null)
                {
                    this.GetComponent<UnityEngine.Renderer>().material.mainTexture = texture_en;
                }
                break;
        }
    }
}
