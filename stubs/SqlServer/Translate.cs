// Stand-in for Microsoft SQL Server: speaks the part of TDS 7.4 that Mono's System.Data.SqlClient uses and runs the statements on SQLite.
// This file: splitting a T-SQL batch into statements and rewriting the T-SQL constructs the program uses into SQLite SQL.
// Every rewrite works on the text OUTSIDE string literals: literals are first swapped for placeholders, then put back.
using System.Text;
using System.Text.RegularExpressions;

static class Translate
{
    const RegexOptions CI = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
    const char Mark = '\u0001';

    // Replaces each '...' literal (with '' escapes) by \u0001<index>\u0001, and drops -- comments.
    static string Mask(string sql, List<string> lits) =>
        Regex.Replace(sql, "'(?:[^']|'')*'?|--[^\n]*", m =>
        {
            if (m.Value.StartsWith("--")) return "";
            lits.Add(m.Value);
            return Mark + (lits.Count - 1).ToString() + Mark;
        });

    static string Unmask(string s, List<string> lits) =>
        Regex.Replace(s, Mark + "(\\d+)" + Mark, m => lits[int.Parse(m.Groups[1].Value)]);

    // Splits a batch into statements on ';' outside literals.
    public static List<string> Split(string batch)
    {
        var lits = new List<string>();
        return Mask(batch, lits).Split(';').Select(p => Unmask(p, lits).Trim()).Where(p => p.Length > 0).ToList();
    }

    // Splits a script on lines that are just GO.
    public static List<string> SplitGo(string script) =>
        Regex.Split(script, @"^\s*GO\s*;?\s*$", CI | RegexOptions.Multiline).Where(b => b.Trim().Length > 0).ToList();

    // Translates one T-SQL statement into SQLite SQL.
    public static string ToSqlite(string sql)
    {
        var lits = new List<string>();
        string s = Mask(sql, lits);
        s = Regex.Replace(s, @"\[([^\]]*)\]", "\"$1\"");                       // [col] -> "col"
        s = Regex.Replace(s, @"\bnvarchar\s*\(\s*max\s*\)", "ntext", CI);     // nvarchar(max) -> ntext
        if (Regex.IsMatch(s, @"^\s*create\s+table\b", CI)) s = CreateTable(s);
        s = Regex.Replace(s, @"\bdefault\s+getdate\s*\(\s*\)", "default (datetime('now','localtime'))", CI);
        s = Regex.Replace(s, @"\bgetdate\s*\(\s*\)", "datetime('now','localtime')", CI);
        s = Regex.Replace(s, @"\bisnull\s*\(", "ifnull(", CI);
        s = Functions(s);
        s = Top(s);
        return Unmask(s, lits);
    }

    // CREATE TABLE: identity columns, and case-insensitive text as SQL Server's default collation.
    static string CreateTable(string s)
    {
        s = Regex.Replace(s, @"\bint\s+identity\s*\(\s*1\s*,\s*1\s*\)(\s+primary\s+key)?", "integer primary key autoincrement", CI);
        return Regex.Replace(s, @"\bnvarchar\s*\(\s*\d+\s*\)|\bntext\b", "$0 collate nocase", CI);
    }

    // DATEDIFF(unit, a, b) and CONVERT(type, x[, style]), with balanced-parenthesis argument parsing.
    static string Functions(string s)
    {
        var re = new Regex(@"\b(datediff|convert)\s*\(", CI);
        int from = 0;
        Match m;
        while ((m = re.Match(s, from)).Success)
        {
            int open = m.Index + m.Length - 1, close = Close(s, open);
            if (close < 0) break;
            var args = Args(s.Substring(open + 1, close - open - 1));
            string rep = null;
            if (m.Groups[1].Value.Equals("datediff", StringComparison.OrdinalIgnoreCase) && args.Count == 3)
            {
                string a = Functions(args[1]), b = Functions(args[2]);
                // Only the day unit is rewritten. Any other DATEDIFF unit is left as written,
                // which SQLite cannot run, unlike SQL Server, which accepts other date parts.
                if (Regex.IsMatch(args[0], @"^\s*(d|day)\s*$", CI))
                    rep = $"cast(julianday(date({b})) - julianday(date({a})) as integer)";
            }
            else if (m.Groups[1].Value.Equals("convert", StringComparison.OrdinalIgnoreCase) && args.Count == 3 && args[2].Trim() == "23")
                rep = $"substr({Functions(args[1])},1,10)";    // style 23: yyyy-mm-dd
            // CONVERT is rewritten only with style 23. Other styles and two-argument CONVERT pass
            // through untranslated, unlike SQL Server.
            if (rep == null) { from = open + 1; continue; }
            s = s.Substring(0, m.Index) + rep + s.Substring(close + 1);
            from = m.Index + rep.Length;
        }
        return s;
    }

    static int Close(string s, int open)
    {
        int depth = 0;
        for (int i = open; i < s.Length; i++)
        {
            if (s[i] == '(') depth++;
            else if (s[i] == ')' && --depth == 0) return i;
        }
        return -1;
    }

    static List<string> Args(string inner)
    {
        var res = new List<string>();
        int depth = 0, start = 0;
        for (int i = 0; i < inner.Length; i++)
        {
            if (inner[i] == '(') depth++;
            else if (inner[i] == ')') depth--;
            else if (inner[i] == ',' && depth == 0) { res.Add(inner.Substring(start, i - start)); start = i + 1; }
        }
        res.Add(inner.Substring(start));
        return res;
    }

    // select top N ... -> select ... limit N, at the end of that select (statement or subquery).
    static string Top(string s)
    {
        var re = new Regex(@"\bselect\s+top\s+(\d+)", CI);
        Match m;
        while ((m = re.Match(s)).Success)
        {
            string n = m.Groups[1].Value;
            int depth = 0, end = s.Length;
            for (int i = m.Index + m.Length; i < s.Length; i++)
            {
                if (s[i] == '(') depth++;
                else if (s[i] == ')' && --depth < 0) { end = i; break; }
            }
            string body = s.Substring(m.Index + m.Length, end - m.Index - m.Length).TrimEnd();
            s = s.Substring(0, m.Index) + "select" + body + " limit " + n + s.Substring(end);
        }
        return s;
    }
}
