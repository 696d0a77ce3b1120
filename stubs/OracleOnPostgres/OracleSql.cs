// Stands in for the Oracle SQL dialect: rewrites what PostgreSQL 15 + orafce can't take of the Oracle SQL the project sends.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace OracleOnPostgres
{
    /// <summary>
    /// Bare SYSDATE and SYSTIMESTAMP, DECODE, FF (fractional seconds, six digits) of a TO_CHAR or TO_TIMESTAMP format, TO_DATE and SUBSTR (to orafce's, which keep the time and take negative positions and lengths), [OWNER.]SEQ.NEXTVAL, (+) outer joins,
    /// ORDER BY in a one-row aggregate query, full-width commas and brackets, nested comments, DAY/MONTH/YEAR... as bare aliases, START WITH/CONNECT BY PRIOR, aliased columns in UPDATE SET and INSERT lists, MINUS, @NAME markers right after an operator (PostgreSQL reads "=@" as one), TABLE(f(x)), DELETE without FROM, ROWNUM (in the select list and in
    /// "WHERE/AND ROWNUM &lt;= N" filters, which become LIMIT N), sub-queries in FROM without an alias, FOR UPDATE WAIT N (a plain FOR UPDATE)
    /// and anonymous blocks BEGIN s1; s2; ... END; of plain statements (their statements, run one after another);
    /// STRING_AGG, which Oracle has not, is refused as Oracle refuses it.
    /// </summary>
    public static class OracleSql
    {
        private static readonly HashSet<string> AfterFrom = new HashSet<string>
        {
            "where", "group", "order", "having", "union", "minus", "except", "intersect", "connect", "start", "left", "right",
            "inner", "full", "cross", "join", "on", "limit", "for", "fetch", "offset", "window", "natural", "outer", ",", ";"
        };

        private sealed class Node { public readonly List<object> Items = new List<object>(); }

        public static string Rewrite(string sql)
        {
            if (string.IsNullOrEmpty(sql)) return sql;
            int pos = 0, alias = 0;
            Node root = Parse(Tokenize(sql), ref pos);
            StringBuilder sb = new StringBuilder();
            foreach (Node statement in Block(root))
            {
                Process(statement, true, ref alias);
                Write(statement, sb);
                if (statement != root) sb.Append(";\n");
            }
            return sb.ToString();
        }

        /// <summary>The statements of BEGIN s1; s2; ... END; (each one a node of its own), else the one statement.</summary>
        private static List<Node> Block(Node root)
        {
            List<object> items = root.Items;
            int begin = Next(items, -1), end = Prev(items, items.Count);
            if (Low(items, end) == ";") end = Prev(items, end);
            if (Low(items, begin) != "begin" || Low(items, end) != "end" || begin >= end) return new List<Node> { root };
            List<Node> statements = new List<Node> { new Node() };
            for (int i = begin + 1; i < end; i++)
            {
                if (Low(items, i) == ";") statements.Add(new Node());
                else statements[statements.Count - 1].Items.Add(items[i]);
            }
            return statements.Where(n => n.Items.Any(IsSig)).ToList();
        }

        private static List<string> Tokenize(string s)
        {
            List<string> t = new List<string>();
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                int j = i + 1;
                if (char.IsWhiteSpace(c))
                {
                    while (j < s.Length && char.IsWhiteSpace(s[j])) j++;
                    t.Add(new string(s.Substring(i, j - i).Select(ch => ch < 128 ? ch : ' ').ToArray()));
                    i = j;
                    continue;
                }
                if (c == '-' && j < s.Length && s[j] == '-')
                    while (j < s.Length && s[j] != '\n') j++;
                else if (c == '/' && j < s.Length && s[j] == '*')
                {
                    // Oracle's comments don't nest: a "/*" inside one is text (PostgreSQL would open a second comment).
                    int e = s.IndexOf("*/", j + 1, StringComparison.Ordinal);
                    j = e < 0 ? s.Length : e + 2;
                    t.Add("/*" + s.Substring(i + 2, j - i - 2).Replace("/*", "/ *"));
                    i = j;
                    continue;
                }
                else if ("\uff08\uff09\uff0c".IndexOf(c) >= 0)
                    c = "(),"["\uff08\uff09\uff0c".IndexOf(c)];
                else if (c == '\'' || c == '"')
                {
                    while (j < s.Length && !(s[j] == c && (j + 1 >= s.Length || s[j + 1] != c))) j += s[j] == c ? 2 : 1;
                    j = Math.Min(j + 1, s.Length);
                }
                else if (IsWordChar(c) || ((c == ':' || c == '@') && j < s.Length && (char.IsLetter(s[j]) || s[j] == '_')))
                    while (j < s.Length && IsWordChar(s[j])) j++;
                else if (j < s.Length && new[] { "<=", ">=", "<>", "!=", "||", ":=", "=>" }.Contains(s.Substring(i, 2)))
                    j++;
                t.Add(j == i + 1 ? c.ToString() : s.Substring(i, j - i));
                i = j;
            }
            return t;
        }

        private static bool IsWordChar(char c) { return char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#' || c == '.'; }

        private static Node Parse(List<string> tokens, ref int pos)
        {
            Node n = new Node();
            while (pos < tokens.Count)
            {
                string tok = tokens[pos++];
                if (tok == ")") return n;
                n.Items.Add(tok == "(" ? (object)Parse(tokens, ref pos) : tok);
            }
            return n;
        }

        private static void Write(Node n, StringBuilder sb)
        {
            foreach (object o in n.Items)
            {
                Node child = o as Node;
                if (child == null) { sb.Append((string)o); continue; }
                sb.Append('(');
                Write(child, sb);
                sb.Append(')');
            }
        }

        private static bool IsSig(object o)
        {
            string s = o as string;
            return s == null || !(s.Trim().Length == 0 || s.StartsWith("--") || s.StartsWith("/*"));
        }

        private static string Unqualified(string s) { return s.Substring(s.LastIndexOf('.') + 1); }

        private static int Next(List<object> items, int i) { for (i++; i < items.Count; i++) if (IsSig(items[i])) return i; return -1; }
        private static int Prev(List<object> items, int i) { for (i--; i >= 0; i--) if (IsSig(items[i])) return i; return -1; }
        private static string Low(List<object> items, int i) { return i < 0 || i >= items.Count ? null : (items[i] as string)?.ToLowerInvariant(); }

        /// <summary>DECODE(x, s1, r1, ..., d) becomes CASE WHEN x IS NOT DISTINCT FROM s1 THEN r1 ... ELSE d END (a search value '' is Oracle's NULL).</summary>
        private static void Decode(List<object> items, int i, Node call)
        {
            List<Node> args = new List<Node> { new Node() };
            foreach (object o in call.Items)
            {
                if (o as string == ",") args.Add(new Node());
                else args[args.Count - 1].Items.Add(o);
            }
            List<object> result = new List<object> { "case" };
            // Only a search value that is exactly '' becomes null. A result or default of '' stays
            // an empty string in PostgreSQL, where Oracle reads it as NULL.
            for (int k = 1; k + 1 < args.Count; k += 2)
                result.AddRange(new object[] { " when ", args[0], " is not distinct from ", args[k].Items.Where(IsSig).SequenceEqual(new[] { "''" }) ? (object)"null" : args[k], " then ", args[k + 1] });
            if (args.Count % 2 == 0)
                result.AddRange(new object[] { " else ", args[args.Count - 1] });
            result.Add(" end");
            items[i] = "";
            call.Items.Clear();
            call.Items.AddRange(result);
        }

        private static readonly HashSet<string> SetOps = new HashSet<string> { "union", "except", "intersect" };
        private static readonly HashSet<string> WhereEnd = new HashSet<string> { "group", "order", "having", "union", "except", "intersect", "connect", "start", "for" };

        private static bool IsMarker(object o)
        {
            Node m = o as Node;
            return m != null && m.Items.Count(IsSig) == 1 && m.Items.First(IsSig) as string == "+";
        }

        /// <summary>Drops the (+) markers of a condition (not inside its sub-queries); the tables their columns name.</summary>
        private static void StripMarkers(List<object> items, HashSet<string> outer)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (IsMarker(items[i]))
                {
                    string column = Prev(items, i) < 0 ? null : items[Prev(items, i)] as string;
                    if (column != null && column.Contains("."))
                        outer.Add(column.Substring(0, column.LastIndexOf('.')).ToLowerInvariant());
                    items.RemoveAt(i--);
                }
                else if (items[i] is Node && Low(((Node)items[i]).Items, Next(((Node)items[i]).Items, -1)) != "select")
                    StripMarkers(((Node)items[i]).Items, outer);
            }
        }

        /// <summary>
        /// FROM a x, b y WHERE x.k = y.k(+) AND ... becomes FROM a x LEFT JOIN b y ON x.k = y.k WHERE 1=1 AND ...: the tables
        /// a condition's (+) names are left-joined on those conditions after the others, which are cross-joined.
        /// </summary>
        private static void OuterJoins(List<object> items)
        {
            for (int f = 0; f < items.Count; f++)
            {
                if (Low(items, f) != "from") continue;
                int w = f + 1;
                while (w < items.Count && Low(items, w) != "where" && !SetOps.Contains(Low(items, w)) && Low(items, w) != "join") w++;
                if (Low(items, w) != "where") continue;
                int e = w + 1;
                while (e < items.Count && !WhereEnd.Contains(Low(items, e))) e++;

                // The conditions joined by AND (the AND of BETWEEN stays in its condition); any OR leaves the query as it is.
                List<List<object>> conds = new List<List<object>> { new List<object>() };
                bool between = false;
                for (int i = w + 1; i < e; i++)
                {
                    string t = Low(items, i);
                    if (t == "or") { conds = null; break; }
                    if (t == "and" && !between) { conds.Add(new List<object>()); continue; }
                    if (t == "between") between = true;
                    else if (t == "and") between = false;
                    conds[conds.Count - 1].Add(items[i]);
                }
                if (conds == null) continue;
                Dictionary<string, List<List<object>>> on = new Dictionary<string, List<List<object>>>();
                List<object> where = new List<object>();
                foreach (List<object> c in conds)
                {
                    HashSet<string> outer = new HashSet<string>();
                    StripMarkers(c, outer);
                    if (outer.Count != 1)
                    {
                        where.AddRange(where.Count == 0 ? c : new object[] { " and " }.Concat(c));
                        continue;
                    }
                    if (!on.ContainsKey(outer.First())) on[outer.First()] = new List<List<object>>();
                    on[outer.First()].Add(c);
                }
                if (on.Count == 0) continue;

                // The FROM list's tables, each under its alias (or its name).
                List<List<object>> tables = new List<List<object>> { new List<object>() };
                for (int i = f + 1; i < w; i++)
                {
                    if (Low(items, i) == ",") tables.Add(new List<object>());
                    else tables[tables.Count - 1].Add(items[i]);
                }
                List<object> inner = new List<object>(), joined = new List<object>();
                foreach (List<object> t in tables)
                {
                    int last = Prev(t, t.Count);
                    string name = last < 0 ? null : Unqualified(Low(t, last) ?? "");
                    if (name == null || !on.ContainsKey(name))
                    {
                        inner.AddRange(inner.Count == 0 ? t : new object[] { " cross join " }.Concat(t));
                        continue;
                    }
                    joined.Add(" left join ");
                    joined.AddRange(t);
                    joined.Add(" on ");
                    for (int k = 0; k < on[name].Count; k++)
                        joined.AddRange(k == 0 ? on[name][k] : new object[] { " and " }.Concat(on[name][k]));
                    joined.Add(" ");
                    on.Remove(name);
                }
                if (on.Count > 0 || inner.Count == 0) continue;
                if (where.Count == 0) where.Add(" 1=1 ");
                items.RemoveRange(f + 1, e - f - 1);
                items.InsertRange(f + 1, new object[] { " " }.Concat(inner).Concat(joined).Concat(new object[] { " where " }).Concat(where).Concat(new object[] { " " }));
            }
        }

        private static int Keyword(List<object> items, string first, string second, int from)
        {
            for (int i = Math.Max(from, 0); i < items.Count; i++)
                if (Low(items, i) == first && Low(items, Next(items, i)) == second) return i;
            return -1;
        }

        /// <summary>SYS_CONNECT_BY_PATH(x, sep) in the select list becomes column oop_pathN of the recursion, which builds it.</summary>
        private static void Paths(List<object> items, int from, int to, string alias, List<object> start, List<object> step)
        {
            for (int i = from; i < to && i < items.Count; i++)
            {
                Node call = items[i] as Node;
                if (call != null && Low(call.Items, Next(call.Items, -1)) != "select")
                    Paths(call.Items, 0, call.Items.Count, alias, start, step);
                if (Low(items, i) != "sys_connect_by_path" || !(items[Next(items, i)] is Node)) continue;
                call = (Node)items[Next(items, i)];
                int comma = call.Items.IndexOf(",");
                Node x = new Node(), sep = new Node();
                x.Items.AddRange(call.Items.Take(comma));
                sep.Items.AddRange(call.Items.Skip(comma + 1));
                string column = "oop_path" + (start.Count / 6 + 1);
                start.AddRange(new object[] { ", ", sep, " || ", x, " as " + column });
                start.Add("");
                step.AddRange(new object[] { ", oop_h." + column + " || ", sep, " || ", x, "", "" });
                items.RemoveAt(Next(items, i));
                items[i] = alias + "." + column;
            }
        }

        /// <summary>
        /// SELECT ... FROM t a [WHERE w] START WITH s CONNECT BY PRIOR a.x = a.y: the rows of a recursive query over t (the rows s
        /// picks, then those whose y is a found row's x), filtered by w.
        /// </summary>
        private static void ConnectBy(List<object> items)
        {
            int st = Keyword(items, "start", "with", 0), cb = Keyword(items, "connect", "by", 0);
            int from = items.FindIndex(o => (o as string)?.ToLowerInvariant() == "from");
            if (st < 0 || cb < 0 || from < 0) return;
            int end = Math.Max(st, cb);
            while (end < items.Count && Low(items, end) != "order" && Low(items, end) != "group" && !SetOps.Contains(Low(items, end))) end++;
            int where = items.FindIndex(from, o => (o as string)?.ToLowerInvariant() == "where");
            int tableEnd = where >= 0 && where < Math.Min(st, cb) ? where : Math.Min(st, cb);
            List<object> table = items.GetRange(from + 1, tableEnd - from - 1).Where(IsSig).ToList();
            if (table.Count < 1 || table.Count > 2 || !(table[0] is string)) return;
            string alias = (string)table[table.Count - 1];
            List<object> s = items.GetRange(Next(items, Next(items, st)), (st < cb ? cb : end) - Next(items, Next(items, st)));
            List<object> c = items.GetRange(Next(items, Next(items, cb)), (cb < st ? st : end) - Next(items, Next(items, cb)));
            for (int i = 0; i < c.Count; i++)
            {
                string t = Low(c, i);
                if (t == "prior")
                {
                    int col = Next(c, i);
                    c[col] = "oop_h." + Unqualified((string)c[col]);
                    c[i] = "";
                }
                else if (t != null && IsSig(c[i]) && char.IsLetter(t[0]) && !t.Contains(".") && !new[] { "and", "or", "not", "is", "null" }.Contains(t))
                    c[i] = alias + "." + c[i];
            }
            List<object> start = new List<object>(), step = new List<object>();
            Paths(items, 0, from, alias, start, step);
            from = items.FindIndex(o => (o as string)?.ToLowerInvariant() == "from");
            Node inner = new Node(), cte = new Node();
            inner.Items.AddRange(new object[] { "select " + alias + ".*" });
            inner.Items.AddRange(start);
            inner.Items.AddRange(new object[] { " from ", table[0], " " + alias + " where " });
            inner.Items.AddRange(s);
            inner.Items.Add(" union all select " + alias + ".*");
            inner.Items.AddRange(step);
            inner.Items.AddRange(new object[] { " from ", table[0], " " + alias + " join oop_h on " });
            inner.Items.AddRange(c);
            // The UNION ALL recursion has no cycle check, so rows that link in a loop repeat
            // without end, where Oracle stops with an error. LEVEL and NOCYCLE are not rewritten.
            cte.Items.AddRange(new object[] { "with recursive oop_h as ", inner, " select * from oop_h" });
            List<object> replaced = new List<object> { " ", cte, " " + alias + " " };
            int whereAt = items.FindIndex(from, o => (o as string)?.ToLowerInvariant() == "where");
            st = Keyword(items, "start", "with", from);
            cb = Keyword(items, "connect", "by", from);
            end = Math.Max(st, cb);
            while (end < items.Count && Low(items, end) != "order" && Low(items, end) != "group" && !SetOps.Contains(Low(items, end))) end++;
            if (whereAt >= 0 && whereAt < Math.Min(st, cb))
                replaced.AddRange(items.GetRange(whereAt, Math.Min(st, cb) - whereAt));
            replaced.Add(" ");
            items.RemoveRange(from + 1, end - from - 1);
            items.InsertRange(from + 1, replaced);
        }

        /// <summary>An aggregate query without GROUP BY gives one row: its ORDER BY (on columns PostgreSQL refuses there) goes.</summary>
        private static void OrderOfOneRow(List<object> items)
        {
            int select = Next(items, -1), from = items.FindIndex(o => (o as string)?.ToLowerInvariant() == "from");
            if (Low(items, select) != "select" || from < 0) return;
            bool aggregate = false;
            for (int i = select + 1; i < from; i++)
                if (new[] { "count", "sum", "max", "min", "avg" }.Contains(Low(items, i)) && items[Next(items, i)] is Node && Low(items, Next(items, Next(items, i))) != "over")
                    aggregate = true;
            for (int i = 0; i < items.Count; i++)
                if ((Low(items, i) == "group" && Low(items, Next(items, i)) == "by") || SetOps.Contains(Low(items, i)))
                    return;
            int order = items.FindIndex(o => (o as string)?.ToLowerInvariant() == "order");
            if (aggregate && order > from && Low(items, Next(items, order)) == "by")
                items.RemoveRange(order, items.Count - order);
        }

        private static void Process(Node n, bool top, ref int alias)
        {
            List<object> items = n.Items;
            foreach (object o in items)
                if (o is Node) Process((Node)o, false, ref alias);

            for (int i = 0; i < items.Count; i++)
            {
                string s = Low(items, i);
                if (s == null) continue;
                Node call = Next(items, i) >= 0 ? items[Next(items, i)] as Node : null;
                // SYSDATE and SYSTIMESTAMP become the session's local time without a time zone,
                // where Oracle gives the database server's clock (SYSTIMESTAMP with its zone).
                // OWNER.SEQ.NEXTVAL below also loses its owner, and the sequence is looked up
                // through PostgreSQL's search path.
                if (s == "sysdate" && call == null)
                    items[i] = "localtimestamp(0)";
                else if (s == "systimestamp")
                    items[i] = "localtimestamp";
                else if (s == "decode" && call != null)
                    Decode(items, i, call);
                else if (s.EndsWith(".nextval") || s.EndsWith(".currval"))
                    items[i] = s.Substring(s.Length - 7) + "('" + Unqualified(s.Substring(0, s.Length - 8)) + "')";
                else if ((s == "to_date" || s == "substr") && call != null)
                    items[i] = "oracle." + s;
                else if ((s == "to_char" || s == "to_timestamp") && call != null)
                {
                    for (int k = call.Items.IndexOf(",") + 1; k > 0 && k < call.Items.Count; k++)
                        if (call.Items[k] is string && ((string)call.Items[k]).StartsWith("'"))
                            call.Items[k] = Regex.Replace((string)call.Items[k], "ff(?![1-9])", "FF6", RegexOptions.IgnoreCase);
                }
                else if (s == "string_agg" && call != null)
                    throw new ArgumentException("ORA-00904: \"STRING_AGG\": invalid identifier");
                else if (s == "minus")
                    items[i] = "except";
                else if (s.Length > 1 && s[0] == '@' && char.IsLetter(s[1]))
                    items[i] = " " + items[i];
                else if (new[] { "day", "month", "year", "hour", "minute", "second" }.Contains(s) && Prev(items, i) >= 0
                    && (items[Prev(items, i)] is Node || !new[] { "select", ",", "as", "distinct", "interval" }.Contains(Low(items, Prev(items, i))))
                    && new[] { ",", "from", null }.Contains(Low(items, Next(items, i))) && Low(items, Prev(items, Prev(items, i))) != "interval")
                    items[i] = "as " + items[i];
                else if (s == "table" && call != null && new[] { "from", "join", "," }.Contains(Low(items, Prev(items, i))))
                    items[i] = "rows from";
                else if (s == "wait" && Low(items, Prev(items, i)) == "update" && Low(items, Prev(items, Prev(items, i))) == "for" && Next(items, i) >= 0)
                {
                    // WAIT N is dropped along with its number, so the lock is waited for without
                    // end, where Oracle gives up with an error after N seconds.
                    items[Next(items, i)] = "";
                    items[i] = "";
                }
                else if (s == "delete" && top && Prev(items, i) < 0 && Low(items, Next(items, i)) != "from")
                    items[i] = (string)items[i] + " from";
            }

            ConnectBy(items);
            OuterJoins(items);
            OrderOfOneRow(items);

            // UPDATE t x SET x.a = ... (also MERGE's UPDATE SET) and INSERT [INTO t x] (x.a, x.b): the columns without alias.
            int first = Next(items, -1);
            for (int j = 0; j < items.Count; j++)
            {
                string w = Low(items, j);
                if (w == "set" && (Low(items, first) == "update" || Low(items, Prev(items, j)) == "update"))
                {
                    for (int i = Next(items, j); i >= 0 && Low(items, i) != "where" && Low(items, i) != "when"; i = Next(items, i))
                    {
                        string prev = Low(items, Prev(items, i));
                        if ((prev == "set" || prev == ",") && Low(items, Next(items, i)) == "=")
                            items[i] = Unqualified((string)items[i]);
                    }
                }
                else if (w == "insert")
                {
                    int k = Next(items, j);
                    if (Low(items, k) == "into")
                    {
                        int name = Next(items, k), tableAlias = Next(items, name);
                        if (tableAlias >= 0 && items[tableAlias] is string && Low(items, tableAlias) != "select" && Low(items, tableAlias) != "values"
                            && Next(items, tableAlias) >= 0 && items[Next(items, tableAlias)] is Node)
                            items.RemoveAt(tableAlias);
                        k = Next(items, name);
                    }
                    Node cols = k >= 0 ? items[k] as Node : null;
                    if (cols != null)
                        for (int i = 0; i < cols.Items.Count; i++)
                            if (cols.Items[i] is string && IsSig(cols.Items[i]))
                                cols.Items[i] = Unqualified((string)cols.Items[i]);
                }
            }

            // WHERE/AND ROWNUM <= N (or < N, = 1): dropped from the filter, the query gets LIMIT N.
            int limit = -1;
            for (int k = 0; k < items.Count; k++)
            {
                int p = Prev(items, k), op = Next(items, k), num = op < 0 ? -1 : Next(items, op);
                int bound;
                if (Low(items, k) != "rownum" || !(Low(items, p) == "where" || Low(items, p) == "and") || num < 0
                    || !new[] { "<=", "<", "=" }.Contains(Low(items, op)) || !int.TryParse(Low(items, num), out bound))
                    continue;
                // Unlike Oracle, ROWNUM = N with N above 1 yields N rows instead of none. The
                // LIMIT also cuts after ORDER BY, where Oracle numbers rows before sorting.
                int value = Low(items, op) == "<" ? bound - 1 : bound;
                limit = limit < 0 ? value : Math.Min(limit, value);
                items.RemoveRange(k, num - k + 1);
                int after = k < items.Count && !IsSig(items[k]) ? Next(items, k) : (k < items.Count ? k : -1);
                if (Low(items, p) == "and")
                    items.RemoveAt(p);
                else if (Low(items, after) == "and")
                    items.RemoveAt(after);
                else
                    items.RemoveAt(p);
                k = -1;
            }
            if (limit >= 0)
                items.Add(" limit " + limit);

            for (int i = 0; i < items.Count; i++)
            {
                if (Low(items, i) == "rownum")
                {
                    string next = Low(items, Next(items, i));
                    items[i] = next == "," || next == "from" ? "row_number() over () as rownum" : "row_number() over ()";
                }
                Node child = items[i] as Node;
                if (child == null) continue;
                string head = Low(child.Items, Next(child.Items, -1));
                string before = Low(items, Prev(items, i));
                int following = Next(items, i);
                if ((head == "select" || head == "with") && (before == "from" || before == "join")
                    && (following < 0 || items[following] is string && AfterFrom.Contains(Low(items, following))))
                    items.Insert(i + 1, " oop_" + (++alias) + " ");
            }
        }
    }
}
