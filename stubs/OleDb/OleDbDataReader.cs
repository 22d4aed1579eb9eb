// Stand-in for System.Data.OleDb (Jet) on SQLite: the data reader.
// Values are typed by the column's declared type (JetValue.KindOf): INTEGER -> Int32,
// SMALLINT -> Int16, CURRENCY -> Decimal, DATETIME -> DateTime, TEXT -> String;
// expressions without a declared type as SQLite gives them, integers that fit as Int32.
//
// The whole result is read when the reader is created and the SQLite statement is finished
// at once. An SQLite statement left open holds a read snapshot: once another connection has
// written, this connection could not write any more ("database is locked"). The sources leave
// readers open (Class_Spravka_9.IsLock) and write through short-lived second connections, which
// Jet allowed. So a reader here holds nothing: it outlives its command, several can be open,
// and writes go on while they are.
using System.Collections.Generic;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbDataReader : IDisposable
    {
        internal readonly string[] Names;
        internal readonly JetKind[] Kinds;
        private readonly List<object[]> _rows = new List<object[]>();
        private readonly Dictionary<string, int> _ordinals = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private readonly int _recordsAffected;
        private int _pos = -1;

        internal OleDbDataReader(SqliteCommand command)
        {
            using (command)
            using (SqliteDataReader r = command.ExecuteReader())
            {
                Names = new string[r.FieldCount];
                Kinds = new JetKind[r.FieldCount];
                for (int i = 0; i < Kinds.Length; i++)
                {
                    Names[i] = r.GetName(i);
                    Kinds[i] = JetValue.KindOf(r.GetDataTypeName(i));
                    if (!_ordinals.ContainsKey(Names[i])) _ordinals.Add(Names[i], i);   // first of equal names, any case
                }
                while (r.Read())
                {
                    var row = new object[Kinds.Length];
                    for (int i = 0; i < row.Length; i++) row[i] = JetValue.Read(r, i, Kinds[i]);
                    _rows.Add(row);
                }
                _recordsAffected = r.RecordsAffected;
            }
        }

        public object this[string name]
        {
            get
            {
                int i;
                if (!_ordinals.TryGetValue(name, out i)) throw new IndexOutOfRangeException(name);
                return Value(i);
            }
        }

        internal object Value(int i)
        {
            if (_pos < 0 || _pos >= _rows.Count) throw new InvalidOperationException("No data exists for the row/column.");
            return _rows[_pos][i];
        }

        public bool Read() { return ++_pos < _rows.Count; }

        public bool HasRows { get { return _rows.Count > 0; } }

        public int RecordsAffected { get { return _recordsAffected; } }

        public void Close() { }

        public void Dispose() { }
    }
}
