/*
 * Moves a RectTransform to one of four anchored positions, chosen by the current LeanLocalization
 * language.
 */
using UnityEngine;

using Lean.Localization;

public class LeanLocalizationPosition : MonoBehaviour {

    public Vector2 chinese;
    public Vector2 english;
    public Vector2 traditional;
    public Vector2 japanese;
    /// <summary>
    /// This runs only in Start, so a later language change does not move the object until it is
    /// created again.
    /// </summary>
    void Start(){
        var rect = transform as RectTransform;
        if (LeanLocalization.CurrentLanguage == "Chinese") {
            rect.anchoredPosition = chinese;
        } else if (LeanLocalization.CurrentLanguage == "Traditional") {
            rect.anchoredPosition = traditional;
        } else if (LeanLocalization.CurrentLanguage == "English") {
            rect.anchoredPosition = english;
        } else if (LeanLocalization.CurrentLanguage == "Japanese") {
            rect.anchoredPosition = japanese;
        } else {
            // Any language name not matched above uses the Chinese position.
            rect.anchoredPosition = chinese;
        }
    }
}
