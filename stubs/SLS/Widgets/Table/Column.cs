// Stands in for the SLS table widget asset's Column and its sort order (the asset's spelling, Desending, kept).
using UnityEngine;

namespace SLS.Widgets.Table
{
    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Desending
    }

    public class Column
    {
        internal Column(int index, string header)
        {
            Index = index;
            Header = header;
        }

        public int Index { get; private set; }
        internal string Header { get; private set; }
        public ColumnSortOrder SortOrder { get; set; }
        public Sprite HeaderIcon { get; set; }
    }
}
