// Stand-in for Lean Localization's LeanLocalization (Lean.Localization): the current language and phrase lookup.
using UnityEngine;

namespace Lean.Localization
{
    /// <summary>
    /// No translation data ships, so a phrase reads as its own name. The scene's LeanLocalization object sets the
    /// default language when it is enabled and no language was chosen yet.
    /// </summary>
    public class LeanLocalization : MonoBehaviour
    {
        public string DefaultLanguage = "Chinese";

        public static string CurrentLanguage { get; set; }

        public static string GetTranslationText(string phraseName, string fallback = null)
        {
            return phraseName ?? fallback;
        }

        private void OnEnable()
        {
            if (string.IsNullOrEmpty(CurrentLanguage)) CurrentLanguage = DefaultLanguage;
        }
    }
}
