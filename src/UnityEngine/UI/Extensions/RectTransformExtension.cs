/*
 * Converts one RectTransform's position into an anchored position in another RectTransform's
 * space, going through screen coordinates so the two rects may sit under different parents.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    public static class RectTransformExtension
    {
        public static Vector2 switchToRectTransform(this RectTransform from, RectTransform to)
        {
            Vector2 localPoint;
            Vector2 fromPivotDerivedOffset = new Vector2(from.rect.width * from.pivot.x + from.rect.xMin,
                from.rect.height * from.pivot.y + from.rect.yMin);

            // A null camera makes world and screen coordinates coincide, as on overlay canvases.
            Vector2 screenP = RectTransformUtility.WorldToScreenPoint(null, from.position);

            screenP += fromPivotDerivedOffset;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(to, screenP, null, out localPoint);

            Vector2 pivotDerivedOffset = new Vector2(to.rect.width * to.pivot.x + to.rect.xMin,
                to.rect.height * to.pivot.y + to.rect.yMin);

            // Shifting to's own anchored position by that local point gives an anchored position
            // that moves to's pivot onto from's point.
            return to.anchoredPosition + localPoint - pivotDerivedOffset;
        }
    }
}
