// Stands in for System.Data.OleDb.OleDbParameter and OleDbParameterCollection (Jet OLE DB,
// Windows only). As with OleDb, parameters are bound by position: the name given to
// AddWithValue is not matched against the SQL. Only the members the program calls.
using System.Collections.Generic;

namespace System.Data.OleDb
{
    public sealed class OleDbParameter
    {
        internal OleDbParameter(object value)
        {
            Value = value;
        }

        public object Value { get; set; }
    }

    public sealed class OleDbParameterCollection
    {
        private readonly List<OleDbParameter> _items = new List<OleDbParameter>();

        public OleDbParameter AddWithValue(string parameterName, object value)
        {
            OleDbParameter p = new OleDbParameter(value);
            _items.Add(p);
            return p;
        }

        public void Clear()
        {
            _items.Clear();
        }

        internal int Count
        {
            get { return _items.Count; }
        }

        internal OleDbParameter this[int index]
        {
            get { return _items[index]; }
        }
    }
}
