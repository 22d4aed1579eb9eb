// Stand-in for System.Data.OleDb (Jet) on SQLite: value conversions.
// Jet converts values at its boundary where SQLite stores them as given; this file does what
// Jet does, by type: the declared column type on reading, the OleDbType or the target column
// on writing. Dates are stored in one ISO form, yyyy-MM-dd HH:mm:ss.
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal enum JetKind { Unknown, Int32, Int16, Int64, Decimal, Double, Date, Text }

    internal static class JetValue
    {
        internal const string IsoFormat = "yyyy-MM-dd HH:mm:ss";
        private static readonly CultureInfo Us = CultureInfo.GetCultureInfo("en-US");
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        // Declared SQLite type name -> the CLR type Jet would have returned for that column.
        internal static JetKind KindOf(string declared)
        {
            string t = (declared ?? "").Trim().ToUpperInvariant();
            int p = t.IndexOf('(');
            if (p >= 0) t = t.Substring(0, p).Trim();
            switch (t)
            {
                case "INTEGER": case "INT": case "LONG": case "COUNTER": return JetKind.Int32;  // Jet Long
                case "SMALLINT": case "SHORT": return JetKind.Int16;                            // Jet Integer
                case "BIGINT": return JetKind.Int64;
                case "CURRENCY": case "DECIMAL": case "NUMERIC": case "MONEY": return JetKind.Decimal;
                case "REAL": case "DOUBLE": case "FLOAT": return JetKind.Double;
                case "DATETIME": case "DATE": return JetKind.Date;
                case "TEXT": case "CHAR": case "VARCHAR": case "MEMO": return JetKind.Text;
                default: return JetKind.Unknown;   // no declared type (expressions): as SQLite gives it
            }
        }

        internal static Type TypeOf(JetKind k)
        {
            switch (k)
            {
                case JetKind.Int32: return typeof(int);
                case JetKind.Int16: return typeof(short);
                case JetKind.Int64: return typeof(long);
                case JetKind.Decimal: return typeof(decimal);
                case JetKind.Double: return typeof(double);
                case JetKind.Date: return typeof(DateTime);
                case JetKind.Text: return typeof(string);
                default: return typeof(object);
            }
        }

        // ---- reading -------------------------------------------------------------------------

        // One field of the current row, typed by the column's declared kind.
        internal static object Read(SqliteDataReader r, int i, JetKind k)
        {
            if (r.IsDBNull(i)) return DBNull.Value;
            if (k == JetKind.Unknown)
            {
                // COUNT/MAX/literals: integers that fit are Int32 (Jet's Long; the code does (int)r["X"] on a MAX).
                object v;
                try { v = r.GetValue(i); }
                catch (FormatException) { v = Raw(r, i, k); }   // an unknown declared type Mono could not read
                if (v is long && (long)v >= int.MinValue && (long)v <= int.MaxValue) return (int)(long)v;
                return v;
            }
            object raw = Raw(r, i, k);
            string s = raw as string;
            if (s != null && k != JetKind.Text && s.Trim().Length == 0)
                return DBNull.Value;                                  // '' in a typed column reads as Null
            try
            {
                switch (k)
                {
                    case JetKind.Int32: return s != null ? int.Parse(s.Trim(), Inv) : Convert.ToInt32(raw);
                    case JetKind.Int16: return s != null ? short.Parse(s.Trim(), Inv) : Convert.ToInt16(raw);
                    case JetKind.Int64: return s != null ? long.Parse(s.Trim(), Inv) : Convert.ToInt64(raw);
                    case JetKind.Double: return s != null ? double.Parse(s.Trim(), Inv) : Convert.ToDouble(raw);
                    case JetKind.Decimal:
                        if (s == null) return Convert.ToDecimal(raw);
                        decimal? d = ParseDecimal(s);
                        return d.HasValue ? (object)d.Value : s;
                    case JetKind.Date:
                        if (s == null) return raw;
                        DateTime? t = ParseDate(s);
                        return t.HasValue ? (object)t.Value : s;
                    default: return s ?? Convert.ToString(raw, Inv);
                }
            }
            catch (FormatException) { return raw; }    // text Jet could not have stored: give it as it is
            catch (OverflowException) { return raw; }
        }

        // Mono.Data.Sqlite converts by the declared type and throws on text it cannot read
        // (e.g. '3/5/2012' in a DATETIME column), so the stored value is fetched as it is:
        // GetInt64 works on INTEGER storage only, GetDouble on INTEGER/REAL, GetString on TEXT.
        // The accessor that fits the declared kind is tried first.
        private static object Raw(SqliteDataReader r, int i, JetKind k)
        {
            int first = (k == JetKind.Text || k == JetKind.Date) ? 2 : (k == JetKind.Decimal || k == JetKind.Double) ? 1 : 0;
            for (int n = 0; n < 3; n++)
            {
                try
                {
                    switch ((first + n) % 3)
                    {
                        case 0: return r.GetInt64(i);
                        case 1: return r.GetDouble(i);
                        default: return r.GetString(i);
                    }
                }
                catch (InvalidCastException) { }
            }
            return r.GetValue(i);   // BLOB
        }

        // ---- writing -------------------------------------------------------------------------

        // A parameter value converted to the CLR type of its declared OleDbType (null = AddWithValue,
        // typed by its value). DateTime values become ISO text.
        internal static object ForType(object v, OleDbType? type)
        {
            if (v == null || v is DBNull) return DBNull.Value;
            string s = v as string;
            switch (type)
            {
                case OleDbType.VarChar:
                case OleDbType.Char:
                case OleDbType.LongVarChar:
                    if (v is DateTime) return Iso((DateTime)v);
                    return s ?? Convert.ToString(v, CultureInfo.CurrentCulture);   // e.g. Int16 -> "1"
                case OleDbType.Decimal:
                    if (s == null) return Convert.ToDecimal(v);
                    if (s.Trim().Length == 0) return 0m;                           // an empty box counts as 0
                    decimal? d = ParseDecimal(s);                                  // current culture: "1 234,56"
                    if (!d.HasValue) throw new FormatException("Not a number: '" + s + "'");
                    return d.Value;
                case OleDbType.BigInt:
                    if (s != null) return s.Trim().Length == 0 ? 0L : long.Parse(s.Trim(), CultureInfo.CurrentCulture);
                    return Convert.ToInt64(v);
                case OleDbType.Integer:
                    if (s != null) return s.Trim().Length == 0 ? 0 : int.Parse(s.Trim(), CultureInfo.CurrentCulture);
                    return Convert.ToInt32(v);
                case OleDbType.Date:
                    if (v is DateTime) return Iso((DateTime)v);
                    if (s == null) return v;
                    if (s.Trim().Length == 0) return DBNull.Value;
                    DateTime? t = ParseDate(s);
                    if (!t.HasValue) throw new FormatException("Not a date: '" + s + "'");
                    return Iso(t.Value);
                default:
                    // Other OleDbTypes (Double, SmallInt, Boolean, …) pass the value through
                    // unconverted, so the string "1,5" stays text here. OleDb would convert it to
                    // the declared type or throw.
                    if (v is DateTime) return Iso((DateTime)v);
                    return v;
            }
        }

        // A value written into a column of the given kind (INSERT column list, SET col = ?,
        // col = ? in a condition): text is converted as Jet converts it into a date or money column.
        // Returns null when nothing is to be changed.
        internal static object ForColumn(object v, JetKind k)
        {
            if (k != JetKind.Date && k != JetKind.Decimal) return null;
            if (v is DateTime) return Iso((DateTime)v);
            string s = v as string;
            if (s == null) return null;
            if (s.Trim().Length == 0) return DBNull.Value;      // '' into a date/money column: Null
            if (k == JetKind.Date)
            {
                DateTime? t = ParseDate(s);
                return t.HasValue ? Iso(t.Value) : null;
            }
            decimal? d = ParseDecimal(s);
            return d.HasValue ? (object)d.Value : null;
        }

        internal static string Iso(DateTime t) { return t.ToString(IsoFormat, Inv); }

        // Date text in the forms the sources write: ISO (stored), M/d/yyyy (en-US, Jet's #..# and the
        // code's ToString("d", en-US)), dd.MM.yyyy (ru-RU), else the current culture's form.
        internal static DateTime? ParseDate(string s)
        {
            s = s.Trim();
            DateTime t;
            if (DateTime.TryParseExact(s, new[] { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss.FFFFFFF",
                    "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.FFFFFFF" }, Inv, DateTimeStyles.None, out t))
                return t;
            if (s.IndexOf('/') >= 0)
                return DateTime.TryParse(s, Us, DateTimeStyles.None, out t) ? t : (DateTime?)null;
            if (DateTime.TryParseExact(s, new[] { "d.M.yyyy", "d.M.yyyy H:mm:ss", "d.M.yyyy H:mm" }, Inv, DateTimeStyles.None, out t))
                return t;
            if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out t))
                return t;
            return null;
        }

        // Number text in the current culture (ru-RU "1 234,56", group separator a no-break space),
        // else invariant ("1234.56"). White space of any kind is dropped first.
        internal static decimal? ParseDecimal(string s)
        {
            var b = new System.Text.StringBuilder();
            foreach (char c in s) if (!char.IsWhiteSpace(c) && c != '\u00A0' && c != '\u202F') b.Append(c);
            decimal d;
            const NumberStyles st = NumberStyles.Number | NumberStyles.AllowExponent;
            if (decimal.TryParse(b.ToString(), st, CultureInfo.CurrentCulture, out d)) return d;
            if (decimal.TryParse(b.ToString(), st, Inv, out d)) return d;
            return null;
        }
    }
}
