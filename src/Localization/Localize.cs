/*
 * Drives a UI Text from the shared locale table. On start it loads a font from Resources and
 * assigns it, then lets the base class apply the language once and fill the text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Localization
{
    [RequireComponent(typeof(Text))]
    public class Localize : LocalizeBase
    {

        public Font font;
        Text text;

        public override void UpdateLocale()
        {
            if (!text)
                return;

            if (!string.IsNullOrEmpty(localizationKey) && Locale.CurrentLanguageStrings.ContainsKey(localizationKey))
            {
                // Turns literal backslash-n sequences stored in the strings into real line breaks.
                text.text = Locale.CurrentLanguageStrings[localizationKey].Replace("\\n", "\n");
            }
        }

        //Updates the gui once when language on app start

        protected override void Start()
        {

            font = Resources.Load<Font>("fonts/AilmentFont");
            text = GetComponent<Text>();
            text.font = font;

            // Must come after text is assigned, or the UpdateLocale call inside would return
            // early.
            base.Start();

        }
    }
}
