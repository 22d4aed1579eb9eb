// Stand-in for System.Data.OleDb (Jet) on SQLite: the command.
// Each Execute* translates the Jet SQL (JetSql), binds the parameters by position and runs
// one SqliteCommand. A reader holds its rows, not the command, so it outlives this command.
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbCommand : IDisposable
    {
        private readonly string _text;
        private readonly OleDbConnection _connection;
        private readonly OleDbTransaction _transaction;
        private readonly OleDbParameterCollection _parameters = new OleDbParameterCollection();

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            _text = commandText;
            _connection = connection;
        }

        public OleDbCommand(string commandText, OleDbConnection connection, OleDbTransaction transaction)
            : this(commandText, connection)
        {
            _transaction = transaction;
        }

        public OleDbParameterCollection Parameters { get { return _parameters; } }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand c = Build()) return c.ExecuteNonQuery();   // also runs a SELECT
        }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(Build());   // reads the result and disposes the SqliteCommand
        }

        // First column of the first row, typed like the reader; null when there is no row.
        public object ExecuteScalar()
        {
            using (OleDbDataReader r = ExecuteReader())
                return r.Read() ? r.Value(0) : null;
        }

        public void Dispose() { }

        internal SqliteCommand Build()
        {
            if (_connection == null || _connection.Inner == null)
                throw new InvalidOperationException("ExecuteReader requires an open and available Connection.");
            JetStatement st = JetSql.Translate(_text, _connection.Schema);
            var c = new SqliteCommand(st.Sql, _connection.Inner);
            // Unlike OleDb, nothing throws when the connection has an open transaction and the
            // command was given none. SQLite just runs the command inside that transaction.
            if (_transaction != null) c.Transaction = _transaction.Inner;
            // Positional binding in Add order; parameters past the last '?' are ignored, as Jet does.
            // Each value is converted by its OleDbType, then by the column it goes to (dates, money).
            for (int i = 0; i < st.ParamKinds.Count && i < _parameters.Items.Count; i++)
            {
                OleDbParameter p = _parameters.Items[i];
                object v = JetValue.ForType(p.Value, p.Type);
                object col = JetValue.ForColumn(v, st.ParamKinds[i]);
                var sp = new SqliteParameter();
                sp.Value = col ?? v;
                c.Parameters.Add(sp);
            }
            return c;
        }
    }
}
