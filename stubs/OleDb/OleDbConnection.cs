// Stands in for System.Data.OleDb.OleDbConnection (Jet OLE DB, Windows only; Mono's throws
// NotImplementedException). It opens the file named by "Data Source=" in the connection string
// as a SQLite database through Mono.Data.Sqlite. Only the members the program calls.
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : IDisposable
    {
        private string _connectionString = "";
        internal SqliteConnection Inner;

        public OleDbConnection() { }

        public string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value; }
        }

        public ConnectionState State
        {
            get { return Inner == null ? ConnectionState.Closed : ConnectionState.Open; }
        }

        public OleDbTransaction BeginTransaction()
        {
            return new OleDbTransaction(Inner.BeginTransaction());
        }

        public void Open()
        {
            string file = DataSource(_connectionString);
            // Jet opens an existing file only; SQLite would create an empty one.
            if (!File.Exists(file))
                throw new FileNotFoundException("Could not find file '" + file + "'.", file);
            SqliteConnection c = new SqliteConnection("Data Source=" + file + ";Version=3");
            c.Open();
            // The code saves one statement per row without transactions, as Jet allows; SQLite
            // would wait for the disk after each one.
            using (SqliteCommand pragma = new SqliteCommand("PRAGMA synchronous=OFF", c))
                pragma.ExecuteNonQuery();
            Inner = c;
        }

        public void Close()
        {
            if (Inner == null) return;
            Inner.Close();
            Inner.Dispose();
            Inner = null;
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>The value of "Data Source=" as a path of this system: '\' becomes '/' (as
        /// MONO_IOMAP=all does for managed file access).</summary>
        internal static string DataSource(string connectionString)
        {
            foreach (string part in connectionString.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (!string.Equals(part.Substring(0, eq).Trim(), "Data Source", StringComparison.OrdinalIgnoreCase))
                    continue;
                return part.Substring(eq + 1).Trim().Replace('\\', '/');
            }
            return "";
        }

        /// <summary>Opens the connection for one adapter call when the caller left it closed, as
        /// OleDb's adapters do; returns whether it must be closed again.</summary>
        internal bool OpenForAdapter()
        {
            if (Inner != null) return false;
            Open();
            return true;
        }
    }
}
