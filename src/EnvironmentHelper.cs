/*
 * Reports details of the running device: the language as a culture tag, the app version and a
 * platform name. LanguageName and TwoLetterISOLanguageName look up Application.systemLanguage in
 * LanguageDict on every read. AppVersion and Platform compute their value on first read and cache
 * it in a static field.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnvironmentHelper
{
    /// <summary>
    /// Maps Unity system languages to culture tags. SerboCroatian and Unknown both map to "un-UN",
    /// and a language that is not listed makes the indexer throw KeyNotFoundException.
    /// </summary>
    public static readonly Dictionary<SystemLanguage, string> LanguageDict = new Dictionary<SystemLanguage, string>
    {
        {SystemLanguage.Afrikaans, "af-ZA"},
        {SystemLanguage.Arabic, "ar-EG"},
        {SystemLanguage.Basque, "eu-ES"},
        {SystemLanguage.Belarusian, "be-BY"},
        {SystemLanguage.Bulgarian, "bg-BG"},
        {SystemLanguage.Catalan, "ca-ES"},
        {SystemLanguage.Chinese, "zh-CN"},
        {SystemLanguage.ChineseSimplified, "zh-CN"},
        {SystemLanguage.ChineseTraditional, "zh-TW"},
        {SystemLanguage.Czech, "cs-CZ"},
        {SystemLanguage.Danish, "da-DK"},
        {SystemLanguage.Dutch, "nl-NL"},
        {SystemLanguage.English, "en-US"},
        {SystemLanguage.Estonian, "et-EE"},
        {SystemLanguage.Faroese, "fo-FO"},
        {SystemLanguage.Finnish, "fi-FI"},
        {SystemLanguage.French, "fr-FR"},
        {SystemLanguage.German, "de-DE"},
        {SystemLanguage.Greek, "el-GR"},
        {SystemLanguage.Hebrew, "he-IL"},
        {SystemLanguage.Hungarian, "hu-HU"},
        {SystemLanguage.Icelandic, "is-IS"},
        {SystemLanguage.Indonesian, "id-ID"},
        {SystemLanguage.Italian, "it-IT"},
        {SystemLanguage.Japanese, "ja-JP"},
        {SystemLanguage.Korean, "ko-KR"},
        {SystemLanguage.Latvian, "lv-LV"},
        {SystemLanguage.Lithuanian, "lt-LT"},
        {SystemLanguage.Norwegian, "nb-NO"},
        {SystemLanguage.Polish, "pl-PL"},
        {SystemLanguage.Portuguese, "pt-PT"},
        {SystemLanguage.Romanian, "ro-RO"},
        {SystemLanguage.Russian, "ru-RU"},
        {SystemLanguage.SerboCroatian, "un-UN"},
        {SystemLanguage.Slovak, "sk-SK"},
        {SystemLanguage.Slovenian, "sl-SI"},
        {SystemLanguage.Spanish, "es-ES"},
        {SystemLanguage.Swedish, "sv-SE"},
        {SystemLanguage.Thai, "th-TH"},
        {SystemLanguage.Turkish, "tr-TR"},
        {SystemLanguage.Ukrainian, "uk-UA"},
        {SystemLanguage.Vietnamese, "vi-VN"},
        {SystemLanguage.Unknown, "un-UN"},
    };

    public static string TwoLetterISOLanguageName
    {
        get
        {
            // Keeps the part before the first hyphen, so "pt-PT" gives "pt" and "un-UN" gives
            // "un".
            var lStr = LanguageDict[Application.systemLanguage];
            return lStr.Split('-')[0];
        }
    }

    public static string LanguageName
    {
        // The full tag, such as "en-US" for English.
        get { return LanguageDict[Application.systemLanguage]; }
    }

    private static string _appVersion = null;

    public static string AppVersion
    {
        get
        {
            if (_appVersion == null)
            {
                var versionText = Resources.Load<TextAsset>("AppVersion");
                _appVersion = versionText != null ? versionText.text : "1.0.0.0";
            }

            return _appVersion;
        }
    }

    private static string _platform;

    public static string Platform
    {
        get
        {
            // Null or empty means the name is not computed yet; after the first read the cached
            // name is returned.
            if (!string.IsNullOrEmpty(_platform))
            {
                return _platform;
            }

            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    _platform = "Android";
                    break;
                case RuntimePlatform.IPhonePlayer:
                    _platform = "iOS";
                    break;
                case RuntimePlatform.WP8Player:
                    _platform = "WP8";
                    break;
                // All three Windows Store player targets report "Win8"; any platform not listed,
                // including the editor, reports "Other".
                case RuntimePlatform.WSAPlayerX86:
                case RuntimePlatform.WSAPlayerX64:
                case RuntimePlatform.WSAPlayerARM:
                    _platform = "Win8";
                    break;
                default:
                    _platform = "Other";
                    break;
            }

            return _platform;
        }
    }
}
