// Stand-in for the modelling tool's automation API (namespace EA): the base of every object that
// is one row of a model table, and the collection type the API hands out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace EA
{
    /// <summary>An object backed by one row of a table. A new object has ID 0 until Update() inserts it.</summary>
    public abstract class RowObject
    {
        internal readonly Repository Repo;
        internal readonly string Table, Key, NameColumn;
        internal readonly bool HasGuid;
        internal virtual string Order => Key;
        internal readonly Dictionary<string, object> Cols = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal RowObject(Repository repo, string table, string key, string nameColumn, bool hasGuid)
        {
            Repo = repo; Table = table; Key = key; NameColumn = nameColumn; HasGuid = hasGuid;
        }

        internal int RowId => Int(Key);
        internal string RowName => Str(NameColumn);

        internal string Str(string col) =>
            Cols.TryGetValue(col, out var v) && v != null && !(v is DBNull) ? Convert.ToString(v, CultureInfo.InvariantCulture) : "";

        internal int Int(string col) =>
            Cols.TryGetValue(col, out var v) && v != null && !(v is DBNull) ? Convert.ToInt32(v, CultureInfo.InvariantCulture) : 0;

        internal void Set(string col, object value) => Cols[col] = value is bool b ? (b ? 1 : 0) : value;

        /// <summary>Rows of another table whose column points at this row; none while this row is unsaved.</summary>
        internal List<T> Children<T>(Func<T> make, string where) where T : RowObject =>
            RowId == 0 ? new List<T>() : Repo.Load(make, where, RowId);

        /// <summary>Inserts the row (giving it its ID and, where the table has one, its GUID) or updates it.</summary>
        public virtual bool Update()
        {
            Repo.Save(this);
            return true;
        }
    }

    /// <summary>
    /// A live view of rows: every read queries the file, so saved items show without Refresh(),
    /// and enumeration walks a snapshot, so Update()/Refresh() inside foreach are safe.
    /// </summary>
    public class Collection : IEnumerable
    {
        private readonly Func<IList> load;
        private readonly Func<string, string, object> addNew;
        private readonly Action<short> delete;

        internal Collection(Func<IList> load, Func<string, string, object> addNew, Action<short> delete = null)
        {
            this.load = load; this.addNew = addNew; this.delete = delete;
        }

        public short Count => (short)load().Count;

        public dynamic AddNew(string Name, string Type) => addNew(Name, Type);

        public dynamic GetAt(short index) => load()[index];

        public dynamic GetByName(string Name)
        {
            foreach (RowObject o in load())
                if (o.RowName == Name) return o;
            return null;
        }

        public void Refresh() { }

        /// <summary>Deletes the item at the index: through the collection's own delete where it has one, else its row in the model (the Excel ribbon's sync removes links so).</summary>
        public void Delete(short index)
        {
            if (delete != null) { delete(index); return; }
            var o = (RowObject)load()[index];
            o.Repo.Run("DELETE FROM " + o.Table + " WHERE " + o.Key + "=@p0", o.RowId);
        }

        public IEnumerator GetEnumerator() => load().GetEnumerator();
    }
}
