// Stand-in for System.Data.OleDb (Jet) on SQLite: parameters.
// Jet binds parameters by position, in the order they were added; the names only serve
// Parameters["…"] look-ups (case-insensitive, as in OleDb).
using System.Collections.Generic;

namespace System.Data.OleDb
{
    // The OleDbType values the sources use (with OleDb's own numbers).
    public enum OleDbType
    {
        Integer = 3,
        Date = 7,
        Decimal = 14,
        BigInt = 20,
        Char = 129,
        VarChar = 200,
        LongVarChar = 201
    }

    public sealed class OleDbParameter
    {
        internal readonly string Name;
        internal readonly OleDbType? Type;   // null: AddWithValue, typed by its value

        public OleDbParameter(string name, OleDbType type) { Name = name; Type = type; }
        public OleDbParameter(string name, OleDbType type, int size) { Name = name; Type = type; }
        internal OleDbParameter(string name, object value) { Name = name; Value = value; }

        public object Value { get; set; }
    }

    public sealed class OleDbParameterCollection
    {
        internal readonly List<OleDbParameter> Items = new List<OleDbParameter>();

        public OleDbParameter Add(OleDbParameter p) { Items.Add(p); return p; }
        public OleDbParameter Add(string name, OleDbType type) { return Add(new OleDbParameter(name, type)); }
        public OleDbParameter Add(string name, OleDbType type, int size) { return Add(new OleDbParameter(name, type, size)); }
        public OleDbParameter AddWithValue(string name, object value) { return Add(new OleDbParameter(name, value)); }

        public OleDbParameter this[string name]
        {
            get
            {
                foreach (OleDbParameter p in Items)
                    if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) return p;
                throw new IndexOutOfRangeException("An OleDbParameter with ParameterName '" + name + "' is not contained by this OleDbParameterCollection.");
            }
        }
    }
}
