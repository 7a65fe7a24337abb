// Stands in for System.Data.OleDb.OleDbCommand (Jet OLE DB, Windows only). It runs the Jet SQL
// the program writes, turned into SQLite's by JetSql, on the SQLite connection under its
// OleDbConnection, with the parameters bound in order. Only the members the program calls.
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbCommand : IDisposable
    {
        private readonly OleDbParameterCollection _parameters = new OleDbParameterCollection();

        public OleDbCommand() { }

        public OleDbCommand(string cmdText)
        {
            CommandText = cmdText;
        }

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
        }

        public OleDbCommand(string cmdText, OleDbConnection connection, OleDbTransaction transaction)
            : this(cmdText, connection)
        {
            Transaction = transaction;
        }

        public string CommandText { get; set; }

        public OleDbTransaction Transaction { get; set; }

        public OleDbConnection Connection { get; set; }

        public CommandType CommandType { get; set; } = CommandType.Text;

        public OleDbParameterCollection Parameters
        {
            get { return _parameters; }
        }

        public int ExecuteNonQuery()
        {
            if (Connection == null || Connection.Inner == null)
                throw new InvalidOperationException("ExecuteNonQuery requires an open and available Connection.");
            using (SqliteCommand c = ToSqlite())
                return c.ExecuteNonQuery();
        }

        public void Dispose() { }

        /// <summary>The SQLite command for this one: translated text, parameters @p0.. in order.</summary>
        internal SqliteCommand ToSqlite()
        {
            int markers;
            SqliteCommand c = new SqliteCommand(JetSql.Translate(CommandText ?? "", out markers), Connection.Inner);
            if (Transaction != null) c.Transaction = Transaction.Inner;
            for (int i = 0; i < _parameters.Count && i < markers; i++)
                c.Parameters.Add(new SqliteParameter("@p" + i, JetSql.Value(_parameters[i].Value)));
            return c;
        }
    }
}
