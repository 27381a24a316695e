/*
 * Keeps a static registry of languages and switches the game's active language, font, word
 * splitter and word boundary together. RegisterLanguage reads font names from the scene instance,
 * so Awake must have set Instance before any language is registered. Start loads languages and
 * applies the device language. SetLanguage resolves a name or SystemLanguage to a registered
 * Language, falling back to English. Assigning ActiveLanguage loads and caches the font, swaps the
 * splitter and boundary, then raises LanguageChangedEvent, and GetString reads text from whichever
 * language is active.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Boomlagoon.Unity;
using System;
using System.Runtime.InteropServices;

namespace Boomlagoon.Localization
{
    /// <summary>
    /// Localization class. Controls the selected language.
    /// </summary>
    public class Localization : MonoBehaviour
    {
        /// <summary>
        /// Font resource names under Resources/Fonts, filled on the scene instance;
        /// RegisterLanguage copies one of them per language.
        /// </summary>
        public string westernFontName;
        public string chineseFontName;
        public string traditionalFontName;
        public string koreanFontName;
        public string universalFontName;

        /// <summary>
        /// The first Localization to run Awake; later copies destroy themselves, and
        /// RegisterLanguage and UniversalFont read their font names from this one.
        /// </summary>
        private static Localization Instance { get; set; }

        // Map native languages to localization languages.
        private static readonly Dictionary<SystemLanguage, string> LanguageConversions = new Dictionary<SystemLanguage, string>
        {
            {SystemLanguage.ChineseSimplified, "ChineseSimplified"},
            {SystemLanguage.Chinese, "ChineseSimplified"},
            {SystemLanguage.Korean, "Korean"},
            {SystemLanguage.English, "English"}
        };

        // Assign each language a font.
        private static readonly Dictionary<Language, string> LanguageToFontNameMap = new Dictionary<Language, string>();

        // Assigns each font an actual Font.
        // This feature allows for more dynamic font changing.
        // Instead of linking the language directly to a Font, which would
        // cause massive memory usage from having 31 copies of the same font
        // at any given time, we keep track of them dynamically.
        private static readonly Dictionary<string, Font> FontNameToFontMap = new Dictionary<string, Font>();

        // Map languages to text splitting functions.
        private static readonly Dictionary<Language, TextSplitter> LanguageToTextSplitterMap = new Dictionary<Language, TextSplitter>();

        // Map languages to their word boundary types.
        private static readonly Dictionary<Language, string> LanguageToBoundaryMap = new Dictionary<Language, string>();

        private static Language activeLanguage;
        /// <summary>
        /// Fallback used by SetLanguage, set only when a language whose name is exactly "English"
        /// is registered.
        /// </summary>
        private static Language primaryLanguage;
        [AllowedAsNullInInspector]
        public static TextSplitter ActiveTextSplitter;
        public delegate string[] TextSplitter(string text);

        /// <summary>
        /// Registry keyed by each language's ToString text; registering another language with the
        /// same text replaces the earlier entry.
        /// </summary>
        private static readonly Dictionary<string, Language> Languages = new Dictionary<string, Language>();

        /// <summary>
        /// Returns the active language.
        /// </summary>
        public static Language ActiveLanguage
        {
            get
            {
                return activeLanguage;
            }
            set
            {
                if (value == null)
                {
                    Logger.Error("Attempted to set Language to null!");
                    return;
                }

                // Re-assigning the current language is a no-op, so no font lookup happens and no
                // change event fires.
                if (activeLanguage == value)
                {
                    return;
                }

                activeLanguage = value;

                // The language must have been passed to RegisterLanguage first, or this dictionary
                // lookup throws.
                string desiredFontName = LanguageToFontNameMap[activeLanguage];

                if (!string.IsNullOrEmpty(desiredFontName))
                {
                    // Each font loads once and is cached by name, so languages that share a font
                    // name share one Font object.
                    if (!FontNameToFontMap.ContainsKey(desiredFontName))
                    {
                        FontNameToFontMap[desiredFontName] = (Font)Resources.Load("Fonts/" + desiredFontName);
                    }

                    // An empty font name skips this, leaving the previous ActiveFont in place.
                    ActiveFont = FontNameToFontMap[desiredFontName];
                }

                ActiveTextSplitter = LanguageToTextSplitterMap[activeLanguage];
                ActiveWordBoundary = LanguageToBoundaryMap[activeLanguage];

                // Awake sets this to an empty action so it always has a target to invoke.
                LanguageChangedEvent();
            }
        }

        public static Font ActiveFont { get; private set; }

        public static Action LanguageChangedEvent { get; set; }

        public static string ActiveWordBoundary { get; private set; }

        private static Font universalFont;
        public static Font UniversalFont
        {
            get
            {
                if (universalFont == null)
                {
                    // Loaded on first access and cached; needs Instance, so it must not be read
                    // before Awake.
                    universalFont = (Font)Resources.Load("Fonts/" + Instance.universalFontName, typeof(Font));
                }

                return universalFont;
            }
        }

        public static void RegisterLanguage(Language language)
        {
            if (language == null || string.IsNullOrEmpty(language.ToString()))
            {
                return;
            }

            Languages[language.ToString()] = language;

            // Korean needs an exact name match, while the Chinese variants match any name
            // containing the text, so a name like "ChineseSimplified_X" still gets the Chinese
            // font.
            if (language.ToString() == "Korean")
            {
                LanguageToFontNameMap[language] = Instance.koreanFontName;
                LanguageToTextSplitterMap[language] = text =>
                {
                    // Splitting on an empty pattern breaks the text between every character, so
                    // each character is its own word and the boundary is empty. A null text yields
                    // one empty string instead of null.
                    return text == null ? new[] { "" } : Regex.Split(text, "");
                };
                LanguageToBoundaryMap[language] = "";
            }
            else if (language.ToString().Contains("ChineseSimplified"))
            {
                LanguageToFontNameMap[language] = Instance.chineseFontName;
                LanguageToTextSplitterMap[language] = text =>
                {
                    return text == null ? new[] { "" } : Regex.Split(text, "");
                };
                LanguageToBoundaryMap[language] = "";
            }
            else if (language.ToString().Contains("ChineseTraditional"))
            {
                LanguageToFontNameMap[language] = Instance.traditionalFontName;
                LanguageToTextSplitterMap[language] = text =>
                {
                    return text == null ? new[] { "" } : Regex.Split(text, "");
                };
                LanguageToBoundaryMap[language] = "";
            }
            else
            {
                LanguageToFontNameMap[language] = Instance.westernFontName;
                LanguageToTextSplitterMap[language] = text =>
                {
                    // For "a b" this yields {"a", "b"}. Words are rejoined with a single space,
                    // the boundary set below.
                    return text == null ? new[] { "" } : text.Split(' ');
                };
                LanguageToBoundaryMap[language] = " ";
            }

            if (language.ToString() == "English")
            {
                primaryLanguage = language;
            }
        }

        void Awake()
        {
            // The region is read from saved preferences before the duplicate check, so the server
            // URL is set by every instance, including ones about to be destroyed.
            string regionCode = BoomPrefs.GetString("zone");
           
            if (string.IsNullOrEmpty(regionCode))
            {
                string sessionResponseStr = BoomPrefs.GetString("latestSessionResponse");

                // When no zone is stored, a fixed default is saved, so later launches reuse it
                // instead of taking this branch again.
                regionCode = "CN";
                
                BoomPrefs.SetString("zone", regionCode);
            }

            NetworkingProperties.SetServerUrlByRegion(regionCode);

            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }

            LanguageChangedEvent = () => { };

            Instance = this;
        }

        /// <summary>
        /// "__Internal" binds to native code linked statically into the app build.
        /// </summary>
        [DllImport("__Internal", EntryPoint = "GetSelectedNativeZone")]
        private static extern string GetSelectedNativeZone();

        public string GetSelectediOSZoneUnity()
        {
            string zone = GetSelectedNativeZone();
            
            return zone;
        }

        internal void Start()
        {
            // Languages load before the device language is applied; SetLanguage can only choose a
            // registered language and otherwise falls back to the primary one.
            LanguageLoader.LoadLanguages();
            SetLanguage(Application.systemLanguage);
        }


        [DllImport("__Internal", EntryPoint = "GetSelectedNativeLanguage")]
        private static extern string GetSelectedNativeLanguage();

        public string GetSelectediOSLanguageUnity()
        {
            string language = GetSelectedNativeLanguage();
            
            return language;
        }

        public static void SetLanguage(SystemLanguage systemLanguage)
        {
            if (LanguageConversions.ContainsKey(systemLanguage))
            {
                // Both Chinese enum values map to "ChineseSimplified". Other values use the enum
                // name, so SystemLanguage.French looks up "French" and falls back to English if
                // nothing by that name is registered.
                SetLanguage(LanguageConversions[systemLanguage]);
            }
            else
            {
                SetLanguage(systemLanguage.ToString());
            }
        }

        public static void SetLanguage(string language)
        {
            if (!string.IsNullOrEmpty(language) && Languages.ContainsKey(language))
            {
                ActiveLanguage = Languages[language];
            }
            else if (primaryLanguage != null)
            {
                // An empty or unknown name selects English. With no English registered, the error
                // below is logged and the active language stays unchanged.
                ActiveLanguage = primaryLanguage;
            }
            else
            {
                Logger.Error("No primary language set!");
            }
        }

        public static string GetString(LocalizedString str)
        {
            // A missing active language or a missing key returns an empty string rather than
            // throwing.
            if (ActiveLanguage == null || !ActiveLanguage.StringDictionary.ContainsKey(str))
            {
                return String.Empty;
            }

            // Entries are delegates, so the text is produced fresh on every call.
            return ActiveLanguage.StringDictionary[str]();
        }

        /// <summary>
        /// Unity method.  On pause/unpause, we should set the language again,
        /// because some fonts will have lost certain characters as the gpu wipes them out,
        /// like on Android.
        /// </summary>
        /// <param name="paused">If set to <c>true</c> paused.</param>
        void OnApplicationPause(bool paused)
        {
            // Only acts on resume, and only once loading has finished.
            if (!paused && LanguageLoader.Finished)
            {
                string currentLanguage = activeLanguage.ToString();
                // Clearing the field first gets the setter past its same-language check, so the
                // font is reassigned and LanguageChangedEvent fires again.
                activeLanguage = null;
                SetLanguage(currentLanguage);
            }
        }
    }
}
