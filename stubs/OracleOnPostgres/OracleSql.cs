// Stands in for the Oracle SQL dialect: rewrites what PostgreSQL 15 + orafce can't take of the Oracle SQL the project sends.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace OracleOnPostgres
{
    /// <summary>
    /// Bare SYSDATE and SYSTIMESTAMP, DECODE, TO_DATE (to orafce's, which keeps the time), SEQ.NEXTVAL, aliased columns in UPDATE SET and INSERT lists, MINUS, TABLE(f(x)), DELETE without FROM, ROWNUM (in the select list and in
    /// "WHERE/AND ROWNUM &lt;= N" filters, which become LIMIT N) and sub-queries in FROM without an alias.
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
            Process(root, true, ref alias);
            StringBuilder sb = new StringBuilder();
            Write(root, sb);
            return sb.ToString();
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
                    int e = s.IndexOf("*/", j + 1, StringComparison.Ordinal);
                    j = e < 0 ? s.Length : e + 2;
                }
                else if (c == '\'' || c == '"')
                {
                    while (j < s.Length && !(s[j] == c && (j + 1 >= s.Length || s[j + 1] != c))) j += s[j] == c ? 2 : 1;
                    j = Math.Min(j + 1, s.Length);
                }
                else if (IsWordChar(c) || ((c == ':' || c == '@') && j < s.Length && (char.IsLetter(s[j]) || s[j] == '_')))
                    while (j < s.Length && IsWordChar(s[j])) j++;
                else if (j < s.Length && new[] { "<=", ">=", "<>", "!=", "||", ":=", "=>" }.Contains(s.Substring(i, 2)))
                    j++;
                t.Add(s.Substring(i, j - i));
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
        private static string Low(List<object> items, int i) { return i < 0 ? null : (items[i] as string)?.ToLowerInvariant(); }

        /// <summary>DECODE(x, s1, r1, ..., d) becomes CASE WHEN x IS NOT DISTINCT FROM s1 THEN r1 ... ELSE d END.</summary>
        private static void Decode(List<object> items, int i, Node call)
        {
            List<Node> args = new List<Node> { new Node() };
            foreach (object o in call.Items)
            {
                if (o as string == ",") args.Add(new Node());
                else args[args.Count - 1].Items.Add(o);
            }
            List<object> result = new List<object> { "case" };
            for (int k = 1; k + 1 < args.Count; k += 2)
                result.AddRange(new object[] { " when ", args[0], " is not distinct from ", args[k], " then ", args[k + 1] });
            if (args.Count % 2 == 0)
                result.AddRange(new object[] { " else ", args[args.Count - 1] });
            result.Add(" end");
            items[i] = "";
            call.Items.Clear();
            call.Items.AddRange(result);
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
                if (s == "sysdate" && call == null)
                    items[i] = "localtimestamp(0)";
                else if (s == "systimestamp")
                    items[i] = "localtimestamp";
                else if (s == "decode" && call != null)
                    Decode(items, i, call);
                else if (s.EndsWith(".nextval") || s.EndsWith(".currval"))
                    items[i] = s.Substring(s.Length - 7) + "('" + s.Substring(0, s.Length - 8) + "')";
                else if (s == "to_date" && call != null)
                    items[i] = "oracle.to_date";
                else if (s == "minus")
                    items[i] = "except";
                else if (s == "table" && call != null && new[] { "from", "join", "," }.Contains(Low(items, Prev(items, i))))
                    items[i] = "rows from";
                else if (s == "delete" && top && Prev(items, i) < 0 && Low(items, Next(items, i)) != "from")
                    items[i] = (string)items[i] + " from";
            }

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
                        int name = Next(items, k), alias2 = Next(items, name);
                        if (alias2 >= 0 && items[alias2] is string && Low(items, alias2) != "select" && Low(items, alias2) != "values"
                            && Next(items, alias2) >= 0 && items[Next(items, alias2)] is Node)
                            items.RemoveAt(alias2);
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
                int n1;
                if (Low(items, k) != "rownum" || !(Low(items, p) == "where" || Low(items, p) == "and") || num < 0
                    || !new[] { "<=", "<", "=" }.Contains(Low(items, op)) || !int.TryParse(Low(items, num), out n1))
                    continue;
                int value = Low(items, op) == "<" ? n1 - 1 : n1;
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
                    items.Insert(i + 1, " oop_" + (++alias));
            }
        }
    }
}
