/*
 * Sizes the cells of a GridLayoutGroup on the same object so that column × row cells fill the
 * RectTransform after spacing and padding, recomputing once in Awake and whenever the rect's
 * dimensions change. KeepAspectRatio makes cells square using the smaller side.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    public class GridDynamicLayoutGroup : MonoBehaviour
    {
        public bool KeepAspectRatio;
        private int Column
        {
            // Values below 1 are written back as 1, so divisions by Column or Row never use zero.
            get { return column < 1 ? column = 1 : column; }
        }

        private int Row
        {
            get { return row < 1 ? row = 1 : row; }
        }

        public int column = 1;
        public int row = 1;

        private RectTransform parent;
        private GridLayoutGroup grid;

        // Use this for initialization
        private void Awake()
        {
            parent = gameObject.GetComponent<RectTransform>();
            grid = gameObject.GetComponent<GridLayoutGroup>();

            OnRectTransformDimensionsChange();
        }

        private void OnRectTransformDimensionsChange()
        {
            // Fetched here too because this callback may fire with the fields still unset.
            if (parent == null)
                parent = gameObject.GetComponent<RectTransform>();

            if (grid == null)
                grid = gameObject.GetComponent<GridLayoutGroup>();

            grid.constraint = GridLayoutGroup.Constraint.Flexible;
 
            // Width 400, 3 columns, spacing 10 and padding 5 on each side gives (400 − 20 − 10) /
            // 3 ≈ 123.3 per cell.
            float x = (parent.rect.width / Column) - (grid.spacing.x) * (Column - 1) / Column - ((float)grid.padding.left / (float)Column) - ((float)grid.padding.right / (float)Column);
            float y = (parent.rect.height / Row) - (grid.spacing.y) * (Row - 1) / Row - ((float)grid.padding.top / (float)Row) - ((float)grid.padding.bottom / (float)Row);
            
            if (float.IsInfinity(x) || float.IsNaN(x) || float.IsInfinity(y) || float.IsNaN(y))
            {
                grid.cellSize = Vector2.zero;
            }
            else if (KeepAspectRatio)
            {
                float min = x < y ? x : y;
                grid.cellSize = new Vector2(min, min);
            }
            else
            {
                grid.cellSize = new Vector2(x, y);
            }
        }
    }
}
