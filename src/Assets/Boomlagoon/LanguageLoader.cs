/*
 * Registers English and simplified Chinese with Localization, then sets Finished once both
 * registrations return.
 */
using UnityEngine;

namespace Boomlagoon.Localization {
public static class LanguageLoader {
	public static bool Finished { get; private set; }

	public static void LoadLanguages() {
		Localization.RegisterLanguage(new English());
		Localization.RegisterLanguage(new ChineseSimplified());
		Finished = true;
	}
}}
