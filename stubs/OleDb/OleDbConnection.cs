// Stand-in for System.Data.OleDb (Jet) on SQLite: the connection.
// The Jet connection string is kept ("Provider=Microsoft.Jet.OLEDB.4.0;Data Source = <path>");
// the file named by Data Source is opened as an SQLite database through Mono.Data.Sqlite.
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : IDisposable
    {
        private readonly string _connectionString;
        internal SqliteConnection Inner;
        private JetSchema _schema;
        private long _schemaVersion = -1;

        public OleDbConnection(string connectionString)
        {
            _connectionString = connectionString ?? "";
        }

        public ConnectionState State
        {
            get { return Inner == null ? ConnectionState.Closed : Inner.State; }
        }

        public void Open()
        {
            if (State == ConnectionState.Open)
                throw new InvalidOperationException("The connection is already open.");
            // Only Data Source is read from the connection string. Provider and every other key,
            // such as Jet OLEDB:Database Password, are ignored, so a password there has no effect.
            string path = DataSource(_connectionString);
            // Jet fails on a missing file; SQLite would create an empty one. ClDs.LoadConnect and
            // F02Connect rely on the failure, so a missing file is an error here too.
            if (!File.Exists(path) && File.Exists(path.Replace('\\', '/')))
                path = path.Replace('\\', '/');            // a Windows-style path written on Linux
            if (!File.Exists(path))
                throw new FileNotFoundException("Could not find file '" + path + "'.", path);

            var csb = new SqliteConnectionStringBuilder();
            csb.DataSource = path;
            csb.FailIfMissing = true;
            // Several connections work on one file (the shared one plus short-lived ones), and loads
            // insert thousands of rows one autocommit at a time: WAL, a busy timeout, synchronous=NORMAL.
            // Mono runs "PRAGMA journal_mode=<Journal Mode>" in Open (default Delete, which would take
            // the file out of WAL while another connection reads it), so the mode is given here.
            var con = new SqliteConnection(csb.ConnectionString + ";Journal Mode=WAL");
            try
            {
                con.Open();   // a file that is not an SQLite database fails here
                Inner = con;
                Exec("PRAGMA busy_timeout=10000");
                Exec("PRAGMA synchronous=NORMAL");
            }
            catch
            {
                con.Dispose();
                Inner = null;
                throw;
            }
        }

        public void Close()
        {
            if (Inner != null) { Inner.Close(); Inner.Dispose(); Inner = null; }
            _schema = null;
        }

        public void Dispose() { Close(); }

        public OleDbTransaction BeginTransaction()
        {
            if (Inner == null) throw new InvalidOperationException("The connection is not open.");
            return new OleDbTransaction(Inner.BeginTransaction());
        }

        // "Data Source" from the Jet connection string; the sources write spaces around '='.
        private static string DataSource(string cs)
        {
            foreach (string part in cs.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq < 0) continue;
                if (string.Equals(part.Substring(0, eq).Trim(), "Data Source", StringComparison.OrdinalIgnoreCase))
                    return part.Substring(eq + 1).Trim().Trim('"');
            }
            throw new ArgumentException("No Data Source in connection string: " + cs);
        }

        private void Exec(string sql)
        {
            using (var c = new SqliteCommand(sql, Inner)) c.ExecuteNonQuery();
        }

        // Column types of the open database (from PRAGMA table_info), used by the SQL translation.
        // Reloaded whenever PRAGMA schema_version changes (CREATE/ALTER, here or on another connection).
        internal JetSchema Schema
        {
            get
            {
                if (Inner == null) throw new InvalidOperationException("The connection is not open.");
                long v;
                using (var c = new SqliteCommand("PRAGMA schema_version", Inner))
                    v = Convert.ToInt64(c.ExecuteScalar());
                if (_schema == null || v != _schemaVersion)
                {
                    _schema = JetSchema.Load(Inner);
                    _schemaVersion = v;
                }
                return _schema;
            }
        }
    }

    // Declared column types: per table, and per column name over all tables
    // (a name whose tables disagree on the kind is left Unknown).
    internal sealed class JetSchema
    {
        private readonly Dictionary<string, Dictionary<string, JetKind>> _tables =
            new Dictionary<string, Dictionary<string, JetKind>>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, JetKind> _names =
            new Dictionary<string, JetKind>(StringComparer.OrdinalIgnoreCase);

        internal static JetSchema Load(SqliteConnection con)
        {
            var s = new JetSchema();
            var tables = new List<string>();
            using (var c = new SqliteCommand("SELECT name FROM sqlite_master WHERE type='table'", con))
            using (var r = c.ExecuteReader())
                while (r.Read()) tables.Add(r.GetString(0));
            foreach (string t in tables)
            {
                var cols = new Dictionary<string, JetKind>(StringComparer.OrdinalIgnoreCase);
                using (var c = new SqliteCommand("PRAGMA table_info(\"" + t.Replace("\"", "\"\"") + "\")", con))
                using (var r = c.ExecuteReader())
                    while (r.Read())
                    {
                        string name = r.GetString(1);
                        JetKind k = JetValue.KindOf(r.IsDBNull(2) ? "" : r.GetString(2));
                        cols[name] = k;
                        JetKind old;
                        s._names[name] = s._names.TryGetValue(name, out old) && old != k ? JetKind.Unknown : k;
                    }
                s._tables[t] = cols;
            }
            return s;
        }

        // Kind of a column: in the given table when it has the column, else by name over all tables.
        internal JetKind Kind(string table, string column)
        {
            Dictionary<string, JetKind> cols;
            JetKind k;
            if (table != null && _tables.TryGetValue(table, out cols) && cols.TryGetValue(column, out k))
                return k;
            return _names.TryGetValue(column, out k) ? k : JetKind.Unknown;
        }
    }
}
