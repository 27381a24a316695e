/*
 * Text component that fills itself from the localization tables and follows language changes. The
 * string key is stored as an enum name and parsed in Start. Each refresh, on enable and in Start,
 * reapplies the active font and then either looks up the string or, for text handled in code, just
 * rebuilds the mesh. Before the mesh is rebuilt, optional validation switches to the universal
 * font when the text holds characters the active language doesn't cover.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Boomlagoon.Localization;

/// <summary>
/// Localized scalable text. Extends ScalableText to include localizable strings.
/// </summary>
public class LocalizedText : ScalableText
{
    public bool validateText;

    LocalizedString localizedString;

    [SerializeField]
    string enumAsString;

    protected virtual void OnEnable()
    {
        if (Localization.LanguageChangedEvent != null)
        {
            Localization.LanguageChangedEvent += LanguageChanged;
        }

        LanguageChanged();
    }

    protected void Start()
    {
        // An empty name skips parsing. A name that is no longer a member falls back to
        // HandledInCode, so the text is left to code.
        if (!string.IsNullOrEmpty(enumAsString))
        {
            if (Enum.IsDefined(typeof(LocalizedString), enumAsString))
            {
                localizedString = (LocalizedString)Enum.Parse(typeof(LocalizedString), enumAsString);
            }
            else
            {
                localizedString = LocalizedString.HandledInCode;
            }
        }
        
        LanguageChanged();
    }
	
	void OnDisable()
    {
        if (Localization.LanguageChangedEvent != null)
        {
            Localization.LanguageChangedEvent -= LanguageChanged;
        }
    }
	
    private void LanguageChanged()
    {
        if (Localization.ActiveFont != null)
        {
            ChangeFont(Localization.ActiveFont);
        }

        if (localizedString != LocalizedString.HandledInCode)
        {
            //Attempt to grab the matching language string, but only if we've set it.
            string result = Localization.GetString(localizedString);
            // An empty lookup keeps the current text instead of blanking it.
            Text = string.IsNullOrEmpty(result) ? Text : result;
        }
        else
        {
            UpdateTextMesh();
        }

        NotifyTextChangedListeners();
    }

    protected override void UpdateTextMesh()
    {
        ValidateText();
        base.UpdateTextMesh();
    }

    private void ValidateText()
    {
        if (!validateText || Localization.ActiveLanguage == null)
        {
            return;
        }

        HashSet<char> validChars = Localization.ActiveLanguage.UsedCharacters;

        foreach (char c in text)
        {
            if (char.IsWhiteSpace(c))
            {
                continue;
            }
            // One uncovered character is enough to switch fonts, so the loop stops there.
            // Whitespace is never checked.
            if (!validChars.Contains(c))
            {
                ChangeFont(Localization.UniversalFont);
                break;
            }
        }
    }

    private void ChangeFont(Font newFont)
    {
        textMesh.font = newFont;
        
        // An existing material keeps its settings and only takes the new font's texture. A
        // non-white color is reapplied as a tint.
        if (textMesh.GetComponent<Renderer>().material == null)
        {
            textMesh.GetComponent<Renderer>().material = newFont.material;
        }
        else
        {
            textMesh.GetComponent<Renderer>().material.mainTexture = newFont.material.mainTexture;
        }

        if (color != Color.white)
        {
            textMesh.GetComponent<Renderer>().material.color = color;
        }
    }
}
