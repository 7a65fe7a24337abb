// Stands in for System.Data.OleDb.OleDbDataAdapter (Jet OLE DB, Windows only): Fill, FillSchema
// and Update run through a Mono.Data.Sqlite adapter on the translated SELECT. As OleDb's, it
// opens a closed connection for the call and closes it again. Only the members the program calls.
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbDataAdapter : IDisposable
    {
        private SqliteDataAdapter _inner;
        internal OleDbCommandBuilder Builder;

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            SelectCommand = new OleDbCommand(selectCommandText, selectConnection);
        }

        internal OleDbCommand SelectCommand;

        public int Fill(DataSet dataSet)
        {
            return Run(a => a.Fill(dataSet));
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            return Run(a => a.Fill(dataSet, srcTable));
        }

        public DataTable[] FillSchema(DataSet dataSet, SchemaType schemaType, string srcTable)
        {
            DataTable[] tables = null;
            Run(a => { tables = a.FillSchema(dataSet, schemaType, srcTable); return 0; });
            return tables;
        }

        public int Update(DataSet dataSet, string srcTable)
        {
            return Run(a => a.Update(dataSet, srcTable));
        }

        public void Dispose()
        {
            if (_inner != null) _inner.Dispose();
            _inner = null;
        }

        private int Run(Func<SqliteDataAdapter, int> job)
        {
            OleDbConnection conn = SelectCommand.Connection;
            if (conn == null)
                throw new InvalidOperationException("Fill: SelectCommand.Connection property has not been initialized.");
            bool close = conn.OpenForAdapter();
            try
            {
                // A new SQLite adapter each call: the connection may have been reopened since.
                Dispose();
                _inner = new SqliteDataAdapter(SelectCommand.ToSqlite());
                if (Builder != null)
                    Builder.Attach(_inner);
                return job(_inner);
            }
            finally
            {
                if (close) conn.Close();
            }
        }
    }
}
