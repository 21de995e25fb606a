// Stands in for SQL Server's T-SQL dialect: rewrites the T-SQL idioms this program sends into
// PostgreSQL, one rewrite per idiom, and fails loudly on T-SQL it does not rewrite.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace SqlServer
{
    public static class TSql
    {
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
        private static readonly Regex ExecLiteral = new Regex(@"\bEXEC\s*\(\s*'((?:[^']|'')*)'\s*\)", Options);
        private static readonly Regex Literal = new Regex(@"'(?:[^']|'')*'|--[^\n]*", Options);
        private static readonly Regex LiteralMark = new Regex("\u0001(\\d+)\u0002", Options);
        private static readonly Regex NotRewritten = new Regex(@"\b(CROSS\s+APPLY|FOR\s+XML|CONVERT\s*\(|STUFF\s*\(|GETDATE\s*\(|NEWID\s*\(|DATEADD\s*\(|DATEDIFF\s*\(|DATEPART\s*\(|IIF\s*\(|LEN\s*\(|CHARINDEX\s*\(|SCOPE_IDENTITY|NOLOCK)|@@\w+", Options);
        private static readonly Regex SetDateFormat = new Regex(@"\bSET\s+DATEFORMAT\s+\w+\s*;?", Options);
        private static readonly Regex Bracket = new Regex(@"\[([^\]\u0001]+)\]", Options);
        private static readonly Regex IsNull = new Regex(@"\bISNULL\s*\(", Options);
        private static readonly Regex BitLiteral = new Regex("(=|<>|!=)\\s*\u0001(\\d+)\u0002", Options);
        private static readonly Regex ConcatAfterLiteral = new Regex("\u0002(\\s*)\\+", Options);
        private static readonly Regex ConcatBeforeLiteral = new Regex("\\+(\\s*)\u0001", Options);
        private static readonly Regex Union = new Regex(@"\bUNION\b", Options);
        private static readonly Regex EmptyColumn = new Regex("\u0001(\\d+)\u0002(?=\\s+AS\\s)", Options);
        private static readonly Regex Top = new Regex(@"\bSELECT\s+(DISTINCT\s+)?TOP\s*\(?\s*(\d+)\s*\)?\s", Options);
        private static readonly Regex OuterApply = new Regex(@"\bOUTER\s+APPLY\s*\(", Options);
        private static readonly Regex ApplyAlias = new Regex(@"\G\s*(?:AS\s+)?(\w+)", Options);
        private static readonly Regex UpdateFrom = new Regex(@"\bUPDATE\s+(?<a>\w+)\s+SET\s+(?<set>[^;]*?)\s+FROM\s+(?<t>\w+)\s+(?:AS\s+)?\k<a>\b(?<joins>[^;]*?)\s+WHERE\s", Options | RegexOptions.Singleline);
        private static readonly Regex Join = new Regex(@"\G\s*(?:INNER\s+)?JOIN\s+(?<jt>\w+(?:\s+(?:AS\s+)?(?!ON\b)\w+)?)\s+ON\s+(?<on>.*?)(?=\s+(?:INNER\s+)?JOIN\s|\s*$)", Options | RegexOptions.Singleline);
        private static readonly Regex TableStatement = new Regex(@"\b(CREATE|ALTER)\s+TABLE\b[^;]*", Options);
        private static readonly Regex Types = new Regex(@"(""[^""]*"")|\b(UNIQUEIDENTIFIER|DATETIME2?|SMALLDATETIME|BIT|TINYINT|N?VARCHAR\s*\(\s*MAX\s*\)|NTEXT|NVARCHAR|VARBINARY\s*\(\s*MAX\s*\)|IMAGE|FLOAT)(?!\w)", Options);
        private static readonly Regex Word = new Regex(@"[A-Za-z_][A-Za-z0-9_]*", Options);
        private static readonly Regex StuffForXml = new Regex(@"\bSTUFF\s*\(\s*\(\s*SELECT\s+(?<sep>CHAR\s*\(\s*\d+\s*\)|\u0001\d+\u0002)\s*\+\s*(?<expr>.*?)\s+FROM\s+(?<from>.*?)(?:\s+ORDER\s+BY\s+(?<order>.*?))?\s+FOR\s+XML\s+PATH\s*\(\s*\u0001\d+\u0002\s*\)\s*,\s*TYPE\s*\)\s*\.value\s*\([^)]*\)\s*,\s*1\s*,\s*\d+\s*,\s*\u0001\d+\u0002\s*\)", Options | RegexOptions.Singleline);
        private static readonly Regex ConvertStyle120 = new Regex(@"\bCONVERT\s*\(\s*N?VARCHAR\s*(?:\(\s*\d+\s*\))?\s*,\s*(?<e>[\w.]+)\s*,\s*120\s*\)", Options);

        /// <summary>The statement in PostgreSQL.</summary>
        public static string Rewrite(string sql)
        {
            // EXEC('statement') -> statement
            sql = ExecLiteral.Replace(sql, m => m.Groups[1].Value.Replace("''", "'"));
            // String literals and -- comments are set aside while the statement is rewritten.
            var literals = new List<string>();
            string s = Literal.Replace(sql, m => { literals.Add(m.Value); return "\u0001" + (literals.Count - 1) + "\u0002"; });

            // STUFF((SELECT sep + x FROM ... ORDER BY o FOR XML PATH(''), TYPE).value(...), 1, n, '')
            // -> (SELECT string_agg(x, sep ORDER BY o) FROM ...): the rows' x joined by sep
            s = StuffForXml.Replace(s, m => "(SELECT string_agg(" + m.Groups["expr"].Value + ", " + Regex.Replace(m.Groups["sep"].Value, @"^CHAR\b", "CHR", Options)
                + (m.Groups["order"].Success ? " ORDER BY " + m.Groups["order"].Value : "") + ") FROM " + m.Groups["from"].Value + ")");
            // CONVERT(VARCHAR, d, 120) -> to_char(d, 'yyyy-mm-dd hh:mi:ss')
            s = ConvertStyle120.Replace(s, m => { literals.Add("'YYYY-MM-DD HH24:MI:SS'"); return "to_char(" + m.Groups["e"].Value + ", \u0001" + (literals.Count - 1) + "\u0002)"; });

            var unknown = NotRewritten.Match(s);
            if (unknown.Success)
                throw new NotSupportedException("SQL Server stand-in: T-SQL not rewritten: " + unknown.Value + " in: " + sql);

            // SET DATEFORMAT ymd: PostgreSQL reads 'yyyy-MM-dd HH:mm:ss' as it is.
            s = SetDateFormat.Replace(s, "");
            // [name] -> "name", folded as PostgreSQL folds unquoted names.
            s = Bracket.Replace(s, m => "\"" + m.Groups[1].Value.ToLowerInvariant() + "\"");
            // ISNULL(a, b) -> COALESCE(a, b)
            s = IsNull.Replace(s, "COALESCE(");
            // bit = 'true' / 'false' -> bit = 1 / 0
            s = BitLiteral.Replace(s, m =>
            {
                string text = literals[int.Parse(m.Groups[2].Value)].ToLowerInvariant();
                return text == "'true'" ? m.Groups[1].Value + " 1" : text == "'false'" ? m.Groups[1].Value + " 0" : m.Value;
            });
            // 'text' + x -> 'text' || x
            s = ConcatAfterLiteral.Replace(s, "\u0002$1||");
            s = ConcatBeforeLiteral.Replace(s, "||$1\u0001");
            // '' AS c in a part of a UNION -> NULL AS c: the column takes the other part's type, to which SQL Server converts the ''
            if (Union.IsMatch(s))
                s = EmptyColumn.Replace(s, m => literals[int.Parse(m.Groups[1].Value)] == "''" ? "NULL" : m.Value);
            // SELECT TOP n ... -> SELECT ... LIMIT n, at the end of that SELECT
            for (var m = Top.Match(s); m.Success; m = Top.Match(s))
            {
                string head = s.Substring(0, m.Index) + "SELECT " + m.Groups[1].Value;
                string rest = s.Substring(m.Index + m.Length);
                int end = ScopeEnd(rest, 0);
                s = head + rest.Substring(0, end).TrimEnd() + " LIMIT " + m.Groups[2].Value + " " + rest.Substring(end);
            }
            // OUTER APPLY (...) x -> LEFT JOIN LATERAL (...) x ON TRUE
            for (var m = OuterApply.Match(s); m.Success; m = OuterApply.Match(s))
            {
                int close = ScopeEnd(s, m.Index + m.Length);
                var alias = ApplyAlias.Match(s, close + 1);
                if (close >= s.Length || !alias.Success)
                    throw new NotSupportedException("SQL Server stand-in: OUTER APPLY without a closed, named subquery in: " + sql);
                int afterAlias = alias.Index + alias.Length;
                s = s.Substring(0, m.Index) + "LEFT JOIN LATERAL (" + s.Substring(m.Index + m.Length, afterAlias - m.Index - m.Length) + " ON TRUE" + s.Substring(afterAlias);
            }
            // UPDATE a SET a.c = v FROM T AS a [JOIN U u ON x] WHERE w -> UPDATE T AS a SET c = v [FROM U u] WHERE [(x) AND] (w)
            for (var m = UpdateFrom.Match(s); m.Success; m = UpdateFrom.Match(s))
            {
                string a = m.Groups["a"].Value;
                string set = Regex.Replace(m.Groups["set"].Value, @"(^|,)(\s*)" + a + @"\.(\w+\s*=)", "$1$2$3", Options);
                string rest = s.Substring(m.Index + m.Length);
                int end = ScopeEnd(rest, 0);
                string where = rest.Substring(0, end).TrimEnd();
                string joinText = m.Groups["joins"].Value;
                var tables = new List<string>();
                var conditions = new List<string>();
                int at = 0;
                for (var j = Join.Match(joinText, 0); j.Success && j.Length > 0; j = Join.Match(joinText, at))
                {
                    tables.Add(j.Groups["jt"].Value);
                    conditions.Add("(" + j.Groups["on"].Value + ")");
                    at = j.Index + j.Length;
                }
                if (joinText.Substring(at).Trim().Length > 0)
                    throw new NotSupportedException("SQL Server stand-in: UPDATE ... FROM with joins other than INNER JOIN in: " + sql);
                string update = "UPDATE " + m.Groups["t"].Value + " AS " + a + " SET " + set
                    + (tables.Count > 0 ? " FROM " + string.Join(", ", tables) + " WHERE " + string.Join(" AND ", conditions) + " AND (" + where + ")" : " WHERE " + where)
                    + " ";
                s = s.Substring(0, m.Index) + update + rest.Substring(end);
            }
            // T-SQL column types in CREATE/ALTER TABLE
            s = TableStatement.Replace(s, t => Types.Replace(t.Value, m =>
            {
                if (m.Groups[1].Success) return m.Value;
                string type = Regex.Replace(m.Groups[2].Value.ToUpperInvariant(), @"\s", "");
                switch (type)
                {
                    case "UNIQUEIDENTIFIER": return "uuid";
                    case "BIT":
                    case "TINYINT": return "smallint";
                    case "FLOAT": return "double precision";
                    case "NVARCHAR": return "varchar";
                    case "IMAGE":
                    case "VARBINARY(MAX)": return "bytea";
                    case "NTEXT":
                    case "VARCHAR(MAX)":
                    case "NVARCHAR(MAX)": return "text";
                    default: return "timestamp";
                }
            }));

            return LiteralMark.Replace(s, m => literals[int.Parse(m.Groups[1].Value)]);
        }

        /// <summary>Index of the ')' that closes the scope starting at i, or of the ';' ending it, or the end.</summary>
        private static int ScopeEnd(string s, int i)
        {
            int depth = 0;
            for (; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '(') depth++;
                else if (c == ')') { if (depth == 0) return i; depth--; }
                else if (c == ';' && depth == 0) return i;
            }
            return s.Length;
        }

        /// <summary>
        /// Each name as the statement spells it, keyed case-insensitively; an all-upper-case
        /// spelling (a keyword such as COUNT) gives way to any other.
        /// </summary>
        public static Dictionary<string, string> NameCase(string sql)
        {
            var names = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string s = Literal.Replace(sql, " ");
            foreach (Match m in Word.Matches(s))
            {
                if (!names.TryGetValue(m.Value, out var seen) || (seen == seen.ToUpperInvariant() && m.Value != m.Value.ToUpperInvariant()))
                    names[m.Value] = m.Value;
            }
            foreach (Match m in Bracket.Matches(s))
                names[m.Groups[1].Value] = m.Groups[1].Value;
            return names;
        }
    }
}
