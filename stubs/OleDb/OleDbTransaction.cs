// Stand-in for System.Data.OleDb (Jet) on SQLite: a transaction on the connection (SqliteTransaction).
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Unlike System.Data.OleDb, this transaction is not IDisposable.
    /// </summary>
    public sealed class OleDbTransaction
    {
        internal readonly SqliteTransaction Inner;

        internal OleDbTransaction(SqliteTransaction inner) { Inner = inner; }

        public void Commit() { Inner.Commit(); }

        public void Rollback() { Inner.Rollback(); }
    }
}
