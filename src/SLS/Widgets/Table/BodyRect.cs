/*
 * Keeps a table body's RectTransform width and asks the owning Table to rebuild later only when
 * that width changes. init must supply both references before the first resize.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace SLS.Widgets.Table
{
    public class BodyRect : UIBehaviour, IBodyRect
    {
        #region IBodyRect

        public void init(Table t, RectTransform rt)
        {
            Table = t;
            RectTransform = rt;
        }

        public bool IsMeasured { get; internal set; }
        public float LastWidth { get; internal set; }

        public Table Table { get; internal set; }
        public RectTransform RectTransform { get; internal set; }

        #endregion

        #region Event Methods

        protected override void OnRectTransformDimensionsChange()
        {
            // The first resize always counts as a change; after that, height-only resizes are
            // ignored, so the base handler and dirtyLater run only for new widths.
            if (!IsMeasured || LastWidth != RectTransform.rect.width)
            {
                LastWidth = RectTransform.rect.width;
                base.OnRectTransformDimensionsChange();
                Table.dirtyLater();
            }

            IsMeasured = true;
        }

        #endregion
    }
}
