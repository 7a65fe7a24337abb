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
            set
            {
                // As OleDb: the string of an open connection can't change.
                if (Inner != null && value != _connectionString)
                    throw new InvalidOperationException("Not allowed to change the 'ConnectionString' property. The connection's current state is open.");
                _connectionString = value ?? "";
            }
        }

        public void Open()
        {
            if (Inner != null)
                throw new InvalidOperationException("The connection is already Open.");
            string file = DataSource(_connectionString);
            // Jet opens an existing file only; SQLite would create an empty one.
            if (file.Length == 0 || !File.Exists(file))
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

        /// <summary>The value of "Data Source=" as a path of this system: '\' becomes '/', a drive
        /// letter goes (as MONO_IOMAP=all does for managed file access).</summary>
        internal static string DataSource(string connectionString)
        {
            foreach (string part in connectionString.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq < 0 || !string.Equals(part.Substring(0, eq).Trim(), "Data Source", StringComparison.OrdinalIgnoreCase))
                    continue;
                string file = part.Substring(eq + 1).Trim().Trim('"').Replace('\\', '/');
                if (file.Length >= 2 && file[1] == ':' && char.IsLetter(file[0]))
                    file = file.Substring(2);
                return file;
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
