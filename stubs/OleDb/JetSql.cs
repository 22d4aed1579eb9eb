// Stand-in for System.Data.OleDb (Jet) on SQLite: translation of the Jet SQL dialect.
// Only what the sources use and SQLite lacks is translated, one small rule each (see Translate).
// The statement is cut into tokens first, so text inside string literals is never touched.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace System.Data.OleDb
{
    internal sealed class JetStatement
    {
        internal string Sql;
        // One entry per '?' in order: the kind of the column the value is written to or compared with.
        internal readonly List<JetKind> ParamKinds = new List<JetKind>();
    }

    internal static class JetSql
    {
        private enum T { Space, Str, Ident, Num, Param, Op, Date }

        private sealed class Tok
        {
            internal T K; internal string S;
            internal Tok(T k, string s) { K = k; S = s; }
            internal bool Is(string s) { return string.Equals(S, s, StringComparison.OrdinalIgnoreCase); }
        }

        internal static JetStatement Translate(string sql, JetSchema schema)
        {
            List<Tok> t = Tokenize(sql ?? "");
            string table = MainTable(t);

            // Rule 1: a Jet date literal #M/d/yyyy# (or #MM/dd/yyyy#; Jet reads it month first whatever
            // the locale) becomes the stored ISO form, quoted: '2012-03-05 00:00:00'.
            foreach (Tok x in t)
                if (x.K == T.Date)
                {
                    DateTime? d = JetValue.ParseDate(x.S.Substring(1, x.S.Length - 2));
                    if (d.HasValue) { x.K = T.Str; x.S = "'" + JetValue.Iso(d.Value) + "'"; }
                }

            // Jet's '&' string concatenation is not translated, and SQLite reads '&' as bitwise
            // AND, so 'a' & 'b' gives 0 here where Jet gives 'ab'.
            for (int i = 0; i < t.Count; i++)
            {
                // Rule 2: RIGHT(x, n) -> substr(x, -(n)). RIGHT is a keyword in SQLite (RIGHT JOIN).
                if (t[i].K == T.Ident && t[i].Is("RIGHT") && Next(t, i) >= 0 && t[Next(t, i)].S == "(")
                {
                    int open = Next(t, i), comma = -1, depth = 0, j;
                    for (j = open; j < t.Count; j++)
                    {
                        if (t[j].S == "(") depth++;
                        else if (t[j].S == ")" && --depth == 0) break;
                        else if (t[j].S == "," && depth == 1) comma = j;
                    }
                    // Jet's Right(x, 0) gives an empty string, but here it becomes substr(x,
                    // -(0)), which SQLite reads as substr(x, 0) and so returns the whole of x.
                    if (comma > 0 && j < t.Count) { t[i].S = "substr"; t[comma].S = ", -("; t[j].S = "))"; }
                }

                // Rule 3: CREATE TABLE … COUNTER [PRIMARY KEY] (Jet autonumber) -> INTEGER PRIMARY KEY
                // AUTOINCREMENT; SQLite would take COUNTER as a plain type and leave the ids NULL.
                if (t[i].K == T.Ident && t[i].Is("COUNTER") && FirstWord(t) == "CREATE")
                {
                    t[i].S = "INTEGER PRIMARY KEY AUTOINCREMENT";
                    int p = Next(t, i), k = p >= 0 ? Next(t, p) : -1;
                    if (k >= 0 && t[p].Is("PRIMARY") && t[k].Is("KEY")) { t[p].S = ""; t[k].S = ""; }
                }

                // Rule 4: '+' beside a string literal or a text column is Jet string concatenation -> '||'
                // (SQLite would add the values as numbers: '0102'+' '+'1234567' = 1234669).
                if (t[i].K == T.Op && t[i].S == "+" && (IsText(t, Prev(t, i), table, schema) || IsText(t, LastOfName(t, Next(t, i)), table, schema)))
                    t[i].S = "||";

                // Rule 6: @@IDENTITY (the last autonumber given on this connection) -> last_insert_rowid()
                if (t[i].Is("IDENTITY") && i >= 2 && t[i - 1].S == "@" && t[i - 2].S == "@")
                { t[i - 2].S = ""; t[i - 1].S = ""; t[i].S = "last_insert_rowid()"; }
            }

            // Rule 5: a '?' or a string literal written to a date or money column (INSERT column list,
            // "col = ?" in SET or in a condition) is converted as Jet converts it: date text of any form
            // to the ISO form, number text in the current culture to a number. Parameters are converted
            // when bound (OleDbCommand), literals here.
            Dictionary<int, JetKind> target = Targets(t, table, schema);
            var st = new JetStatement();
            var sb = new StringBuilder();
            for (int i = 0; i < t.Count; i++)
            {
                JetKind k;
                if (!target.TryGetValue(i, out k)) k = JetKind.Unknown;
                if (t[i].K == T.Param) st.ParamKinds.Add(k);
                if (t[i].K == T.Str && k != JetKind.Unknown)
                {
                    object v = JetValue.ForColumn(t[i].S.Substring(1, t[i].S.Length - 2).Replace("''", "'"), k);
                    if (v is DBNull) t[i].S = "NULL";
                    else if (v is decimal) t[i].S = ((decimal)v).ToString(CultureInfo.InvariantCulture);
                    else if (v is string) t[i].S = "'" + v + "'";
                }
                sb.Append(t[i].S);
            }
            st.Sql = sb.ToString();
            return st;
        }

        // Token index -> column kind, for '?' and string literals that are written to / compared with a column.
        private static Dictionary<int, JetKind> Targets(List<Tok> t, string table, JetSchema schema)
        {
            var res = new Dictionary<int, JetKind>();
            // INSERT INTO tbl (c1, c2, …) VALUES (v1, v2, …): vi goes to ci when vi is a lone ? or literal.
            if (FirstWord(t) == "INSERT")
            {
                int i = 0;
                while (i < t.Count && !t[i].Is("VALUES") && t[i].S != "(") i++;
                var cols = new List<string>();
                if (i < t.Count && t[i].S == "(")
                    foreach (List<int> seg in Segments(t, i)) cols.Add(seg.Count > 0 ? t[seg[seg.Count - 1]].S : "");
                while (i < t.Count && !t[i].Is("VALUES")) i++;
                i = Next(t, i);
                if (i >= 0 && t[i].S == "(")
                {
                    int c = 0;
                    foreach (List<int> seg in Segments(t, i))
                    {
                        if (c < cols.Count && seg.Count == 1 && (t[seg[0]].K == T.Param || t[seg[0]].K == T.Str))
                            res[seg[0]] = schema.Kind(table, cols[c]);
                        c++;
                    }
                }
            }
            // col = ? / col <> 'x' / … (UPDATE … SET col = ?, WHERE col = ?): the value goes to col.
            for (int i = 0; i < t.Count; i++)
            {
                if (t[i].K != T.Op || !(t[i].S == "=" || t[i].S == "<>" || t[i].S == "<" || t[i].S == ">" || t[i].S == "<=" || t[i].S == ">="))
                    continue;
                int l = Prev(t, i), r = Next(t, i);
                if (l >= 0 && r >= 0 && t[l].K == T.Ident && (t[r].K == T.Param || t[r].K == T.Str))
                    res[r] = schema.Kind(table, Name(t[l]));
            }
            return res;
        }

        // The comma-separated parts inside the parentheses that open at token 'open' (indexes of non-space tokens).
        private static List<List<int>> Segments(List<Tok> t, int open)
        {
            var res = new List<List<int>>();
            var cur = new List<int>();
            int depth = 0;
            for (int j = open; j < t.Count; j++)
            {
                if (t[j].S == "(" && depth++ == 0) continue;
                if (t[j].S == ")" && --depth == 0) break;
                if (t[j].S == "," && depth == 1) { res.Add(cur); cur = new List<int>(); continue; }
                if (t[j].K != T.Space) cur.Add(j);
            }
            res.Add(cur);
            return res;
        }

        // The table the statement writes to or reads first: INSERT INTO t, UPDATE t, DELETE FROM t, SELECT … FROM t.
        private static string MainTable(List<Tok> t)
        {
            for (int i = 0; i < t.Count; i++)
                if (t[i].K == T.Ident && (t[i].Is("INTO") || t[i].Is("UPDATE") || t[i].Is("FROM")))
                {
                    int n = Next(t, i);
                    return n >= 0 && t[n].K == T.Ident ? Name(t[n]) : null;
                }
            return null;
        }

        private static bool IsText(List<Tok> t, int i, string table, JetSchema schema)
        {
            if (i < 0) return false;
            if (t[i].K == T.Str) return true;
            return t[i].K == T.Ident && schema.Kind(table, Name(t[i])) == JetKind.Text;
        }

        // For a qualified name A.B.C starting at i, the index of its last part.
        private static int LastOfName(List<Tok> t, int i)
        {
            while (i >= 0 && t[i].K == T.Ident && i + 2 < t.Count && t[i + 1].S == "." && t[i + 2].K == T.Ident) i += 2;
            return i;
        }

        private static string Name(Tok x) { return x.S.Trim('"', '[', ']'); }

        private static string FirstWord(List<Tok> t)
        {
            foreach (Tok x in t) if (x.K != T.Space) return x.S.ToUpperInvariant();
            return "";
        }

        private static int Next(List<Tok> t, int i)
        {
            for (int j = i + 1; j < t.Count; j++) if (t[j].K != T.Space) return j;
            return -1;
        }

        private static int Prev(List<Tok> t, int i)
        {
            for (int j = i - 1; j >= 0; j--) if (t[j].K != T.Space) return j;
            return -1;
        }

        private static List<Tok> Tokenize(string s)
        {
            var t = new List<Tok>();
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                int j = i + 1;
                T k;
                if (char.IsWhiteSpace(c)) { while (j < s.Length && char.IsWhiteSpace(s[j])) j++; k = T.Space; }
                else if (c == '\'')
                {   // 'text', with '' for a quote
                    while (j < s.Length && !(s[j] == '\'' && (j + 1 >= s.Length || s[j + 1] != '\''))) j += s[j] == '\'' ? 2 : 1;
                    j = Math.Min(j + 1, s.Length); k = T.Str;
                }
                else if (c == '"' || c == '[')
                {   // "name" or [name]
                    char end = c == '"' ? '"' : ']';
                    while (j < s.Length && s[j] != end) j++;
                    j = Math.Min(j + 1, s.Length); k = T.Ident;
                }
                else if (c == '#' && s.IndexOf('#', j) > j && IsDateText(s.Substring(j, s.IndexOf('#', j) - j)))
                {   // #3/5/2012#
                    j = s.IndexOf('#', j) + 1; k = T.Date;
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    while (j < s.Length && (char.IsLetterOrDigit(s[j]) || s[j] == '_' || s[j] == '$')) j++;
                    k = T.Ident;
                }
                else if (char.IsDigit(c))
                {
                    while (j < s.Length && (char.IsDigit(s[j]) || s[j] == '.')) j++;
                    k = T.Num;
                }
                else if (c == '?') k = T.Param;
                else
                {
                    if (j < s.Length && Array.IndexOf(new[] { "<>", "<=", ">=", "!=", "||", "==" }, s.Substring(i, 2)) >= 0) j++;
                    k = T.Op;
                }
                t.Add(new Tok(k, s.Substring(i, j - i)));
                i = j;
            }
            return t;
        }

        private static bool IsDateText(string s)
        {
            if (s.Trim().Length == 0) return false;
            foreach (char c in s)
                if (!(char.IsDigit(c) || c == '/' || c == '-' || c == '.' || c == ':' || c == ' ' || "APMapm".IndexOf(c) >= 0))
                    return false;
            return true;
        }
    }
}
