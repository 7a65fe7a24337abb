// Stands in for System.Data.OleDb.OleDbCommandBuilder (Jet OLE DB, Windows only): it gives its
// adapter the INSERT/UPDATE/DELETE commands that Mono.Data.Sqlite's builder derives from the
// SELECT. Only the constructor is called by the program.
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbCommandBuilder : IDisposable
    {
        private SqliteCommandBuilder _inner;

        public OleDbCommandBuilder(OleDbDataAdapter adapter)
        {
            adapter.Builder = this;
        }

        internal void Attach(SqliteDataAdapter adapter)
        {
            if (_inner != null) _inner.Dispose();
            _inner = new SqliteCommandBuilder(adapter);
        }

        public void Dispose()
        {
            if (_inner != null) _inner.Dispose();
            _inner = null;
        }
    }
}
