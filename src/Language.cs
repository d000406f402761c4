/*
 * Keeps localized strings per language code in a static map filled by InjectLanguage, and looks up
 * a key in the current language, with optional ${name} substitution. A lazily created single
 * instance holds the current language code. SetCurrent falls back to English for any code not in
 * the supported list. A missing or empty entry logs an error with a stack trace and returns an
 * empty string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Language
{
		public const string DEFAULT_LANGUAGE = "en";
	
		private static Language instance;
		
		public string currentLanguage = DEFAULT_LANGUAGE;
		
		/// <summary>
		/// Static, so every caller sees the same maps. The outer key is the language code and the
		/// inner key is the text key.
		/// </summary>
		private static Dictionary<string, Dictionary<string, string>> languageKeys = new Dictionary<string, Dictionary<string, string>>();

		public static List<string> supportedLanguages = new List<string>() { 
			"en", "de", "es", "fr", "it", "nl", "pt", "sv", "tr", "zh", "ru", "ja", "ko", "th" 
		};
		
		private Language ()
		{

		}
	
		public static Language Instance()
		{
            if (instance == null)
                instance = new Language();
			return instance;
		}

		public static string GetText(string key, Dictionary<string, string> replacements = null)
		{
			// An empty key returns an empty string at once, without logging a missing key.
			if (key == string.Empty)
				return string.Empty;

			if (Instance().HasText(key))
			{
				if (replacements == null)
				{
					return languageKeys[Instance().currentLanguage][key];
				}
				else
				{
					return Substitute(languageKeys[Instance().currentLanguage][key], replacements);
				}
			}
			else
			{
				Debug.LogErrorFormat("[Language] Failed to find key for id={0}", key);
                Debug.Log("StackTraceUtility.ExtractStackTrace (): " + UnityEngine.StackTraceUtility.ExtractStackTrace());
				return string.Empty;
			}
		}
		
		public static string GetCurrent()
		{
			return Instance().currentLanguage;
		}
		
		public static string SetCurrent(string locale)
		{
			// SetCurrent("pl") stores and returns "en", because pl is not in supportedLanguages.
			string language = DEFAULT_LANGUAGE;
			if (supportedLanguages.Contains(locale))
			{
				language = locale;
			}
			return Instance().currentLanguage = language;
		}
		
		private bool HasText(string key)
		{
			// A key counts as present only if its value is non-null and non-empty, so a blank
			// translation takes the error path.
			if (languageKeys != null && 
			    languageKeys.ContainsKey(currentLanguage) && 
			    languageKeys[currentLanguage].ContainsKey(key) &&
			    languageKeys[currentLanguage][key] != null && 
			    languageKeys[currentLanguage][key].Length > 0)
				return true;
			else
				return false;
		}
		
		private static string Substitute(string text, Dictionary<string, string> replacements)
		{
			if (text == null)
			{
				return string.Empty;
			}

			foreach (KeyValuePair<string, string> replacement in replacements)
			{
				// Every ${key} token is replaced wherever it appears: with {"n": "3"}, "Got ${n}"
				// becomes "Got 3". Tokens with no matching key stay as they are.
				text = text.Replace("${" + replacement.Key + "}", replacement.Value);
			}
			return text;
		}
		
		public void InjectLanguage(string language, Dictionary<string, string> values)
		{
			// Replaces the whole map for that language; it does not merge with an earlier one.
			languageKeys[language] = values;
		}
		
		public Dictionary<string, string> GetTextMap(string language)
		{
			// Throws KeyNotFoundException for a language that was never injected.
			return languageKeys[language];
		}
}
