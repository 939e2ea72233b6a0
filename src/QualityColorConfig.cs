/*
 * Maps an item quality number to UI colors: a fill Color parsed from hex, and an outline color
 * returned as a hex string.
 */
using UnityEngine;

public class QualityColorConfig {
    public static UnityEngine.Color getQualityColor(int q) {
        UnityEngine.Color c = UnityEngine.Color.white;
        if (q == 1) {
            UnityEngine.ColorUtility.TryParseHtmlString("#5de095", out c);
        } else if (q == 2) {
            UnityEngine.ColorUtility.TryParseHtmlString("#6fcaff", out c);
        } else if (q == 3) {
            UnityEngine.ColorUtility.TryParseHtmlString("#7c7cf1", out c);
        } else if (q == 4) {
            UnityEngine.ColorUtility.TryParseHtmlString("#ffd21c", out c);
        } else {
            UnityEngine.ColorUtility.TryParseHtmlString("#6fcaff", out c);
        }
        return c;
    }

    public static string getOutlineQualityColor(int q) {
        UnityEngine.Color c = UnityEngine.Color.white;
        if (q == 1) {
            return "#156F36";
        } else if (q == 2) {
            return "#166099";
        } else if (q == 3) {
            return "#282895";
        } else if (q == 4) {
            return "#AE6B01";
        } else {
            // Unknown qualities get #FFFFFF here, unlike the fill fallback.
            return "#FFFFFF";
        }
    }
}
