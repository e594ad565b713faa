/*
 * Shared base for localized components that each carry a key. On Start, the first instance to run
 * applies the player's language to the whole scene, then each instance refreshes itself from the
 * current string table.
 */
using UnityEngine;

namespace Localization
{
    public abstract class LocalizeBase : MonoBehaviour
    {

        public string localizationKey;

        public abstract void UpdateLocale();

        protected virtual void Start()
        {

            // The flag is set before the call, so later Start calls skip re-applying the language.
            if (!Locale.currentLanguageHasBeenSet)
            {
                Locale.currentLanguageHasBeenSet = true;
                SetCurrentLanguage(Locale.PlayerLanguage);
            }

            UpdateLocale();

        }

        /// <summary>
        /// Gives an empty string rather than null when the key is absent.
        /// </summary>
        public static string GetLocalizedString(string key)
        {

            if (Locale.CurrentLanguageStrings.ContainsKey(key))
            {
                return Locale.CurrentLanguageStrings[key];
            }
            else
            {
                return string.Empty;
            }
        }

        public static void SetCurrentLanguage(SystemLanguage language)
        {

            Locale.CurrentLanguage = language.ToString();
            Locale.PlayerLanguage = language;

            //find and update all localized UI texts
            var localizedElements = FindObjectsOfType<Localize>();

            // Only Localize (UI Text) components are refreshed here; LocalizeMeshText instances
            // update only through their own UpdateLocale.
            for (var i = 0; i < localizedElements.Length; i++)
            {
                localizedElements[i].UpdateLocale();
            }
        }
    }
}
