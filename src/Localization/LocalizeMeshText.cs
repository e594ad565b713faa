/*
 * Does for a TextMesh what Localize does for Text: it finds the component on start, then fills it
 * from the current table with literal backslash-n turned into line breaks.
 */
using UnityEngine;

namespace Localization
{
    public class LocalizeMeshText : LocalizeBase
    {

        TextMesh text;

        public override void UpdateLocale()
        {

            if (!text)
                return;

            if (!string.IsNullOrEmpty(localizationKey) && Locale.CurrentLanguageStrings.ContainsKey(localizationKey))
                text.text = Locale.CurrentLanguageStrings[localizationKey].Replace("\\n", "\n");
        }

        protected override void Start()
        {

            text = GetComponent<TextMesh>();

            base.Start();
        }

    }
}
