/*
 * Builds a LocalizedText on an inactive object, sets its private enumAsString key by reflection
 * and activates the object so the component fills its TextMesh. It then switches the active
 * language and checks that the mesh text follows. Both Chinese and ChineseSimplified must give
 * ChineseSimplified as the active language. The finally block restores English, so later tests see
 * English texts.
 */
using System.Reflection;
using Boomlagoon.Localization;
using UnityEngine;
using Xunit;

// Switching the language: the texts on screen follow the active language, English and Simplified Chinese.
[Collection("Game")]
public class LocalizationJobTests
{
    [Fact]
    public void SwitchingTheLanguageChangesTheTextsShown()
    {
        GameObject title = new GameObject("title");
        // Kept inactive until the key and the mesh are set, so the component has them when it is
        // enabled.
        title.SetActive(false);
        title.AddComponent<BoundingBox>();
        LocalizedText text = title.AddComponent<LocalizedText>();
        text.textMesh = new GameObject("title_mesh").AddComponent<TextMesh>();
        typeof(LocalizedText).GetField("enumAsString", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(text, "CustomizationNameHeroSfChestTaurus");
        title.SetActive(true);
        PlayerLoop.Step();
        string english = text.textMesh.text;
        Assert.Equal(UtilityFunctions.GetLocalizedStringForIdentifier("CustomizationNameHeroSfChestTaurus"), english);

        try
        {
            Localization.SetLanguage(SystemLanguage.Chinese);
            Assert.Equal("ChineseSimplified", Localization.ActiveLanguage.ToString());
            Assert.NotEqual(english, text.textMesh.text);
            // At least one character must lie in the CJK Unified Ideographs range, U+4E00 to
            // U+9FFF.
            Assert.Contains(text.textMesh.text, c => c >= '\u4e00' && c <= '\u9fff');
            Localization.SetLanguage(SystemLanguage.ChineseSimplified);
            Assert.Equal("ChineseSimplified", Localization.ActiveLanguage.ToString());
        }
        finally
        {
            Localization.SetLanguage(SystemLanguage.English);
        }
        Assert.Equal(english, text.textMesh.text);
        Object.Destroy(title);
    }
}
