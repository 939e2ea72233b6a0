/*
 * Resizes a RectTransform to one of four sizes, chosen once in Start from the current
 * LeanLocalization language name.
 */
using UnityEngine;

using Lean.Localization;

public class LeanLocalizationSize : MonoBehaviour {

    public Vector2 chinese;
    public Vector2 english;
    public Vector2 traditional;
    public Vector2 japanese;

    /// <summary>
    /// A language that changes after Start leaves the old size in place.
    /// </summary>
    void Start(){
        var rect = transform as RectTransform;
        if (LeanLocalization.CurrentLanguage == "Chinese") {
            // x sets the width and y the height, relative to the current anchors. For example,
            // chinese = (200, 80) gives a rect 200 wide and 80 high.
            rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, chinese.x);
            rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, chinese.y);
        } else if (LeanLocalization.CurrentLanguage == "Traditional") {
            rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, traditional.x);
            rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, traditional.y);
        } else if (LeanLocalization.CurrentLanguage == "English") {
            rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, english.x);
            rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, english.y);
        } else if (LeanLocalization.CurrentLanguage == "Japanese") {
            rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, japanese.x);
            rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, japanese.y);
        } else {
            // An unknown language name falls back to the Chinese size rather than keeping the size
            // from the prefab.
            rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Horizontal, chinese.x);
            rect.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, chinese.y);
        }
    }
}
