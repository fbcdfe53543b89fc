// Stands in for the SLS table widget asset's Table: keeps columns and rows (DatumList) and, once its render engine
// has started, shows them on the next frame as objects under a body (BodyRect): a header cell named TABLE.HEADER
// and a row named TABLE.UID, where TABLE is this object's name. A click on a header raises onHeaderClick, on a row
// (as a whole, so with no column) onDatumSelected. The host's show prints the header and the rows (Describe).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace SLS.Widgets.Table
{
    public enum HorizontalAlignment
    {
        LEFT,
        RIGHT
    }

    public interface IBodyRect
    {
    }

    public class DatumSelectedEvent : UnityEvent<Datum, Column, RectTransform>
    {
    }

    public class ColumnBuilder
    {
    }

    public class Table : MonoBehaviour
    {
        public ColumnClickEvent onHeaderClick = new ColumnClickEvent();
        public DatumSelectedEvent onDatumSelected = new DatumSelectedEvent();

        private readonly List<GameObject> shown = new List<GameObject>();
        private BodyRect body;
        private bool rowsSelectable = true;
        private bool rendering;
        private bool dirty;

        public Table()
        {
            data = new DatumList(this);
        }

        public DatumList data { get; private set; }
        public List<Column> Columns { get; } = new List<Column>();

        // Empties the table, listeners included, and stops rendering until StartRenderEngine.
        public void ResetTable()
        {
            Columns.Clear();
            data.Clear();
            onHeaderClick.RemoveAllListeners();
            onDatumSelected.RemoveAllListeners();
            rendering = false;
            dirtyLater();
        }

        // Alignment and widths are layout, which this stand-in has none of.
        public ColumnBuilder AddTextColumn(string header = "", HorizontalAlignment? alignment = null, float? minWidth = null, float? maxWidth = null)
        {
            Columns.Add(new Column(Columns.Count, header));
            return new ColumnBuilder();
        }

        // With selectable false a row click raises nothing.
        public void Initialize(object options = null, bool selectable = true)
        {
            rowsSelectable = selectable;
        }

        public void StartRenderEngine()
        {
            rendering = true;
            dirtyLater();
        }

        // Shows the columns and rows again on the next frame; row and column changes call it.
        internal void dirtyLater()
        {
            dirty = true;
        }

        private void Update()
        {
            if (!dirty) return;
            dirty = false;
            foreach (var old in shown)
            {
                old.SetActive(false);
                Destroy(old);
            }
            shown.Clear();
            if (!rendering) return;
            if (body == null)
            {
                var rt = new GameObject("Body", typeof(RectTransform)).GetComponent<RectTransform>();
                rt.SetParent(transform, false);
                body = rt.gameObject.AddComponent<BodyRect>();
                body.init(this, rt);
            }
            foreach (var column in Columns) Show(column.Header).click = () => onHeaderClick.Invoke(column);
            foreach (var datum in data.rows)
            {
                var row = Show(datum.Uid);
                row.click = () =>
                {
                    if (rowsSelectable) onDatumSelected.Invoke(datum, null, row.GetComponent<RectTransform>());
                };
            }
        }

        private Cell Show(string part)
        {
            var go = new GameObject(name + "." + part, typeof(RectTransform));
            go.transform.SetParent(body.transform, false);
            shown.Add(go);
            return go.AddComponent<Cell>();
        }

        // For the host's show: the header, then one line a row, cells in column order.
        internal void Describe(List<string> lines)
        {
            if (!rendering) return;
            lines.Add("[table] " + name + ": " + string.Join(" | ", Columns.Select(c => c.Header)));
            lines.AddRange(data.rows.Select(d => "[row] " + name + "." + d.Uid + ": " + string.Join(" | ", d.Elements)));
        }
    }
}
