// Stands in for the SLS table widget asset's rows: Datum (a row, its cell texts in Elements) and the table's
// row list, which finds, replaces and removes rows by Uid and shows each change.
using System.Collections.Generic;

namespace SLS.Widgets.Table
{
    public class DatumElements : List<string>
    {
        public void CreateElement(string text)
        {
            Add(text);
        }

        public void AddRangeElements(string text, int count)
        {
            for (int i = 0; i < count; i++) Add(text);
        }
    }

    public class Datum
    {
        public string Uid { get; private set; }
        public object RawObject { get; private set; }
        public DatumElements Elements { get; } = new DatumElements();

        public static Datum Body(string uid, object rawObject = null)
        {
            return new Datum { Uid = uid, RawObject = rawObject };
        }
    }

    public class DatumList
    {
        internal readonly List<Datum> rows = new List<Datum>();
        private readonly Table table;

        internal DatumList(Table table)
        {
            this.table = table;
        }

        public void Clear()
        {
            rows.Clear();
            table.dirtyLater();
        }

        public void Add(Datum datum)
        {
            rows.Add(datum);
            table.dirtyLater();
        }

        public bool Contains(Datum datum)
        {
            return rows.FindIndex(d => d.Uid == datum.Uid) >= 0;
        }

        public void Update(Datum datum)
        {
            int i = rows.FindIndex(d => d.Uid == datum.Uid);
            if (i < 0) return;
            rows[i] = datum;
            table.dirtyLater();
        }

        public void Remove(string uid)
        {
            rows.RemoveAll(d => d.Uid == uid);
            table.dirtyLater();
        }
    }
}
