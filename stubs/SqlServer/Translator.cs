// Stand-in for SQL Server (not the real product): turns the T-SQL that the project sends into
// PostgreSQL, with @names bound as $1, $2, ... in order of first use.
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn;

public class Translated
{
    public string Sql;
    public List<string> ParameterNames = new();
}

public static class Translator
{
    private const char Mark = '\u0001';
    private const RegexOptions I = RegexOptions.IgnoreCase;

    /// <summary>Drops -- and /* */ comments, leaving string literals untouched.</summary>
    public static string StripComments(string sql)
    {
        var sb = new StringBuilder();
        for (int i = 0; i < sql.Length; i++)
        {
            char c = sql[i];
            if (c == '\'')
            {
                int j = EndOfString(sql, i);
                sb.Append(sql, i, j - i);
                i = j - 1;
            }
            else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
            {
                while (i < sql.Length && sql[i] != '\n') i++;
                sb.Append('\n');
            }
            else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
            {
                int j = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                i = j < 0 ? sql.Length : j + 1;
                sb.Append(' ');
            }
            else sb.Append(c);
        }
        return sb.ToString();
    }

    private static int EndOfString(string sql, int start)
    {
        int i = start + 1;
        while (i < sql.Length)
        {
            if (sql[i] == '\'')
            {
                if (i + 1 < sql.Length && sql[i + 1] == '\'') { i += 2; continue; }
                return i + 1;
            }
            i++;
        }
        // An unclosed quote runs to the end of the text here, whereas SQL Server rejects it as an
        // unclosed quotation mark.
        return sql.Length;
    }

    /// <summary>Splits a batch into statements on semicolons outside literals.</summary>
    public static List<string> Split(string batch)
    {
        var result = new List<string>();
        string sql = StripComments(batch);
        var sb = new StringBuilder();
        for (int i = 0; i < sql.Length; i++)
        {
            if (sql[i] == '\'')
            {
                int j = EndOfString(sql, i);
                sb.Append(sql, i, j - i);
                i = j - 1;
            }
            else if (sql[i] == ';')
            {
                if (sb.ToString().Trim().Length > 0) result.Add(sb.ToString());
                sb.Clear();
            }
            else sb.Append(sql[i]);
        }
        if (sb.ToString().Trim().Length > 0) result.Add(sb.ToString());
        return result;
    }

    /// <summary>Translates one statement from Split, whose comments are already gone.</summary>
    public static Translated Translate(string statement)
    {
        var result = new Translated();
        var literals = new List<string>();
        string sql = Mask(statement, literals, result.ParameterNames);

        sql = Regex.Replace(sql, @"\bdb_zk3\.", "", I);
        sql = Regex.Replace(sql, @"\bisnull\s*\(", "coalesce(", I);
        sql = Regex.Replace(sql, @"\bgetdate\s*\(\s*\)", "localtimestamp", I);
        // The seed and step are dropped, so serial starts at 1 and steps by 1, whereas SQL Server
        // honours the identity's seed and increment.
        sql = Regex.Replace(sql, @"\bint\s+identity\s*\(\s*\d+\s*,\s*\d+\s*\)", "serial", I);
        sql = Regex.Replace(sql, @"\b(n?varchar|varbinary)\s*\(\s*max\s*\)", m => m.Groups[1].Value.ToLowerInvariant() == "varbinary" ? "bytea" : "text", I);
        sql = Regex.Replace(sql, @"\bvarbinary\s*(\(\s*\d+\s*\))?", "bytea", I);
        sql = Regex.Replace(sql, @"\bnvarchar\b", "varchar", I);
        sql = Regex.Replace(sql, @"\bnchar\b", "char", I);
        sql = Regex.Replace(sql, @"\bdatetime\b", "timestamp(3)", I);
        sql = Regex.Replace(sql, @"\bbit\b", "boolean", I);
        sql = Regex.Replace(sql, @"\btinyint\b", "smallint", I);
        sql = RewriteCalls(sql, "convert", ConvertCall);
        sql = RewriteCalls(sql, "count", args => "count(" + string.Join(",", args) + ")::int");
        sql = CaseAliases(sql);
        sql = Regex.Replace(sql, @"\bas\s+" + Mark + @"(\d+)" + Mark, m =>
            "as \"" + literals[int.Parse(m.Groups[1].Value)].Trim('\'').Replace("\"", "") + "\"", I);
        sql = Regex.Replace(sql, Mark + @"(\d+)" + Mark, m => literals[int.Parse(m.Groups[1].Value)]);
        result.Sql = sql;
        return result;
    }

    /// <summary>
    /// Replaces string literals and 0x... literals with marks, removes [ ] quoting and the N of
    /// N'...', turns @@IDENTITY into lastval() and each @name into $n.
    /// </summary>
    private static string Mask(string sql, List<string> literals, List<string> parameters)
    {
        var sb = new StringBuilder();
        for (int i = 0; i < sql.Length; i++)
        {
            char c = sql[i];
            if (c == '\'')
            {
                int j = EndOfString(sql, i);
                if (sb.Length > 0 && (sb[^1] == 'N' || sb[^1] == 'n') && (sb.Length == 1 || !IsWord(sb[^2])))
                    sb.Length--;
                sb.Append(Mark).Append(literals.Count).Append(Mark);
                literals.Add(sql.Substring(i, j - i));
                i = j - 1;
            }
            else if (c == '[' || c == ']') { }
            else if (c == '0' && i + 1 < sql.Length && (sql[i + 1] == 'x' || sql[i + 1] == 'X') && (sb.Length == 0 || !IsWord(sb[^1])))
            {
                int j = i + 2;
                while (j < sql.Length && Uri.IsHexDigit(sql[j])) j++;
                sb.Append(Mark).Append(literals.Count).Append(Mark);
                literals.Add("'\\x" + sql.Substring(i + 2, j - i - 2) + "'::bytea");
                i = j - 1;
            }
            else if (c == '@' && i + 1 < sql.Length && sql[i + 1] == '@')
            {
                var m = Regex.Match(sql.Substring(i), @"^@@identity\b", I);
                // Any @@ variable other than @@IDENTITY throws here, whereas SQL Server has many
                // such functions.
                if (!m.Success) throw new NotSupportedException("Unsupported: " + sql.Substring(i, Math.Min(20, sql.Length - i)));
                sb.Append("lastval()");
                i += m.Length - 1;
            }
            else if (c == '@')
            {
                int j = i + 1;
                while (j < sql.Length && IsWord(sql[j])) j++;
                string name = sql.Substring(i, j - i).ToLowerInvariant();
                int index = parameters.IndexOf(name);
                if (index < 0) { parameters.Add(name); index = parameters.Count - 1; }
                sb.Append('$').Append(index + 1);
                i = j - 1;
            }
            else sb.Append(c);
        }
        return sb.ToString();
    }

    private static bool IsWord(char c) => char.IsLetterOrDigit(c) || c == '_';

    /// <summary>Rewrites each call name(args), innermost first.</summary>
    private static string RewriteCalls(string sql, string name, Func<List<string>, string> rewrite)
    {
        var pattern = new Regex(@"(?<![\w\.])" + name + @"\s*\(", I);
        int from = sql.Length;
        while (true)
        {
            Match m = null;
            foreach (Match x in pattern.Matches(sql)) if (x.Index < from) m = x;
            if (m == null) return sql;
            int open = m.Index + m.Length - 1;
            int close = MatchingParen(sql, open);
            var args = SplitTopLevel(sql.Substring(open + 1, close - open - 1));
            string replacement = rewrite(args);
            sql = sql.Substring(0, m.Index) + replacement + sql.Substring(close + 1);
            from = m.Index;
        }
    }

    private static int MatchingParen(string sql, int open)
    {
        int depth = 0;
        for (int i = open; i < sql.Length; i++)
        {
            if (sql[i] == '(') depth++;
            else if (sql[i] == ')' && --depth == 0) return i;
        }
        throw new FormatException("Unbalanced parentheses");
    }

    private static List<string> SplitTopLevel(string s)
    {
        var parts = new List<string>();
        int depth = 0, start = 0;
        for (int i = 0; i < s.Length; i++)
        {
            if (s[i] == '(') depth++;
            else if (s[i] == ')') depth--;
            else if (s[i] == ',' && depth == 0) { parts.Add(s.Substring(start, i - start)); start = i + 1; }
        }
        parts.Add(s.Substring(start));
        return parts;
    }

    /// <summary>convert(type, x[, style]): styles 120 (yyyy-mm-dd hh:mi:ss) and 112 (yyyymmdd).</summary>
    private static string ConvertCall(List<string> args)
    {
        string type = args[0].Trim();
        string expr = args[1].Trim();
        if (args.Count < 3) return "cast(" + expr + " as " + type + ")";
        var len = Regex.Match(type, @"\(\s*(\d+)\s*\)");
        string format = args[2].Trim() switch
        {
            "120" => "YYYY-MM-DD HH24:MI:SS",
            "112" => "YYYYMMDD",
            _ => throw new NotSupportedException("convert style " + args[2])
        };
        string text = "to_char(" + expr + ", '" + format + "')";
        return len.Success ? "left(" + text + ", " + len.Groups[1].Value + ")" : text;
    }

    /// <summary>A select-list item "alias = case ... end" becomes "case ... end as alias".</summary>
    private static string CaseAliases(string sql)
    {
        var pattern = new Regex(@"(?<=(^|,|\bselect)\s*)(?<alias>\w+)\s*=\s*(?=case\b)", I);
        while (true)
        {
            var m = pattern.Match(sql);
            if (!m.Success) return sql;
            int start = m.Index + m.Length;
            int depth = 0, end = -1;
            foreach (Match w in Regex.Matches(sql.Substring(start), @"\b(case|end)\b", I))
            {
                depth += w.Value.Equals("case", StringComparison.OrdinalIgnoreCase) ? 1 : -1;
                if (depth == 0) { end = start + w.Index + w.Length; break; }
            }
            if (end < 0) return sql;
            sql = sql.Substring(0, m.Index) + sql.Substring(start, end - start) + " as " + m.Groups["alias"].Value + sql.Substring(end);
        }
    }
}
