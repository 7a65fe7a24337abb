// Part of the System.Data.OleDb stand-in (Jet OLE DB, Windows only): turns the Jet SQL the
// program writes into SQLite's, outside string literals:
//   DELETE * FROM t        -> DELETE FROM t
//   0x0A1B (binary)        -> X'0A1B'
//   ? and @name            -> @p0, @p1, ... in order (Jet binds parameters by position)
//   [NAME ] (inner spaces) -> [NAME]  (Jet trims them)
//   "text" (Jet string)    -> 'text'
//   ALTER TABLE t ADD a x, b y     -> ALTER TABLE t ADD COLUMN a x; ALTER TABLE t ADD COLUMN b y
//   ALTER TABLE t ALTER COLUMN c x -> SELECT 0 (no type change in SQLite, whose columns take any type)
//   Long (a column type in CREATE/ALTER TABLE) -> INT (Jet's 32-bit integer, read back as Int32)
using System.Text;
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
    internal static class JetSql
    {
        internal static string Translate(string sql, out int markers)
        {
            StringBuilder o = new StringBuilder(sql.Length + 16);
            markers = 0;
            int i = 0;
            while (i < sql.Length)
            {
                char ch = sql[i];
                bool wordStart = i == 0 || !IsWord(sql[i - 1]);
                if (ch == '\'' || ch == '"')
                {
                    // A string literal, copied to the closing quote (a doubled quote stays inside).
                    int j = i + 1;
                    StringBuilder lit = new StringBuilder();
                    while (j < sql.Length)
                    {
                        if (sql[j] == ch)
                        {
                            if (j + 1 < sql.Length && sql[j + 1] == ch) { lit.Append(ch); j += 2; continue; }
                            break;
                        }
                        lit.Append(sql[j++]);
                    }
                    o.Append('\'').Append(lit.ToString().Replace("'", "''")).Append('\'');
                    i = j + 1;
                }
                else if (ch == '[')
                {
                    int j = sql.IndexOf(']', i);
                    if (j < 0) j = sql.Length;
                    o.Append('[').Append(sql.Substring(i + 1, Math.Max(0, j - i - 1)).Trim()).Append(']');
                    i = j + 1;
                }
                else if (ch == '?')
                {
                    o.Append("@p").Append(markers++);
                    i++;
                }
                else if (ch == '@' && i + 1 < sql.Length && IsWord(sql[i + 1]))
                {
                    i++;
                    while (i < sql.Length && IsWord(sql[i])) i++;
                    o.Append("@p").Append(markers++);
                }
                else if (wordStart && ch == '0' && i + 2 < sql.Length && (sql[i + 1] == 'x' || sql[i + 1] == 'X') && IsHex(sql[i + 2]))
                {
                    int j = i + 2;
                    while (j < sql.Length && IsHex(sql[j])) j++;
                    string hex = sql.Substring(i + 2, j - i - 2);
                    if (hex.Length % 2 == 1) hex = "0" + hex;
                    o.Append("X'").Append(hex).Append('\'');
                    i = j;
                }
                else if (wordStart && IsWord(ch))
                {
                    int j = i;
                    while (j < sql.Length && IsWord(sql[j])) j++;
                    string word = sql.Substring(i, j - i);
                    if (string.Equals(word, "Long", StringComparison.OrdinalIgnoreCase) && Regex.IsMatch(sql, @"^\s*(CREATE|ALTER)\s+TABLE", RegexOptions.IgnoreCase))
                        word = "INT";
                    o.Append(word);
                    i = j;
                    if (string.Equals(word, "DELETE", StringComparison.OrdinalIgnoreCase))
                    {
                        int k = i;
                        while (k < sql.Length && char.IsWhiteSpace(sql[k])) k++;
                        if (k < sql.Length && sql[k] == '*') i = k + 1;
                    }
                }
                else
                {
                    o.Append(ch);
                    i++;
                }
            }
            return AlterTable(o.ToString());
        }

        /// <summary>Jet's ALTER TABLE forms SQLite lacks: one ADD COLUMN per column added; a column
        /// type change becomes a statement with no effect.</summary>
        private static string AlterTable(string sql)
        {
            Match m = Regex.Match(sql, @"^\s*ALTER\s+TABLE\s+(\S+)\s+(ADD|ALTER)\s+(?:COLUMN\s+)?(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!m.Success) return sql;
            if (string.Equals(m.Groups[2].Value, "ALTER", StringComparison.OrdinalIgnoreCase)) return "SELECT 0";
            StringBuilder o = new StringBuilder();
            foreach (string column in m.Groups[3].Value.Split(','))
                o.Append("ALTER TABLE ").Append(m.Groups[1].Value).Append(" ADD COLUMN ").Append(column.Trim()).Append(';');
            return o.ToString();
        }

        /// <summary>A parameter value as SQLite binds it: enums as their number, null as NULL.</summary>
        internal static object Value(object v)
        {
            if (v == null) return DBNull.Value;
            if (v is Enum) return Convert.ChangeType(v, Enum.GetUnderlyingType(v.GetType()));
            return v;
        }

        private static bool IsWord(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_';
        }

        private static bool IsHex(char c)
        {
            return (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F');
        }
    }
}
