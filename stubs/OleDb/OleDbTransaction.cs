// Stands in for System.Data.OleDb.OleDbTransaction (Jet OLE DB, Windows only): a SQLite
// transaction on the connection's SQLite connection. Only the members the program calls.
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbTransaction : IDisposable
    {
        internal SqliteTransaction Inner;

        internal OleDbTransaction(SqliteTransaction inner)
        {
            Inner = inner;
        }

        public void Commit()
        {
            Inner.Commit();
        }

        public void Rollback()
        {
            Inner.Rollback();
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }
}
