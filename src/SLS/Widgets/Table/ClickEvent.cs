/*
 * Typed UnityEvents that pass the clicked Cell or Column to listeners.
 */
using UnityEngine.Events;

namespace SLS.Widgets.Table
{
    public class CellClickEvent : UnityEvent<Cell> { }
    public class ColumnClickEvent : UnityEvent<Column> { }
}
