/*
 * A Mask that accepts raycasts only outside its rect, and everywhere while it is inactive or
 * disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaskR :  Mask
{
    public override bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        if (!isActiveAndEnabled)
            return true;

        return !RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
    }
}
