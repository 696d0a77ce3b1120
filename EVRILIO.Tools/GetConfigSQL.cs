/*
 * Loads SQL templates from an XML configuration file, plus any files it includes, into a shared
 * static dictionary keyed by slash-joined element paths. It then turns one template into final SQL
 * by replacing #name# placeholders with values from a caller dictionary. The three public entry
 * points share the lookup and key-expansion step but use different parsers: GetSQL parses
 * comparison fragments, GetSQLNew parses <if>…<endif> blocks, and GetSQLComp escapes values first,
 * then runs the block parser followed by the fragment parser. Dropping a condition leaves stray
 * AND/OR words, empty parentheses or a bare WHERE, so repeated regex passes remove them until none
 * match. The dictionary is loaded lazily under a lock whenever it is null or empty.
 */
using System;
using System.Xml;
using System.Text;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using EVRILIO.Caching;
using System.IO;
namespace EVRILIO.Tools
{
    /// <summary>
    /// Stateless apart from the static configuration dictionary and the compiled regexes, so every
    /// member is static and callers never create instances.
    /// </summary>
    public class GetConfigSQL
    {
        /// <summary>
        /// reg0 through reg11 are used by PreventSQLInfuse. IgnoreCase makes the keyword patterns
        /// match any casing, and they match anywhere in the value, including inside longer words.
        /// </summary>
        static Regex reg0 = new Regex("'", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        static Regex reg1 = new Regex("<", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        static Regex reg2 = new Regex(">", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        static Regex reg3 = new Regex("select", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        static Regex reg4 = new Regex("execute", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        static Regex reg5 = new Regex("where", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        static Regex reg6 = new Regex("insert", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        static Regex reg7 = new Regex("delete", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        static Regex reg8 = new Regex("update", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        static Regex reg9 = new Regex("drop", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        static Regex reg10 = new Regex("create", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        static Regex reg11 = new Regex("truncate", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        static Regex reg12 = new Regex("--", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Counts non-overlapping occurrences of subString without a loop. It appends one character
        /// after each occurrence and returns how much longer the string became. Returns 0 when
        /// either argument is null or empty.
        /// </summary>
        static int GetSubStringCount(string oldString, string subString)
        {
            int subSCount = 0;
            if (string.IsNullOrEmpty(oldString) || string.IsNullOrEmpty(subString))
                return subSCount;

            string newstring = oldString.Replace(subString, subString + "@");

            // Worked example: "a'b'c" (length 5) becomes "a'@b'@c" (length 7), so the count is 2.
            subSCount = newstring.Length - oldString.Length;

            return subSCount;
        }
        #region"抽取参数集合"
        /// <summary>
        /// Matches one comparison fragment: an optional operand of word characters, dots, #, quotes
        /// or %, then one or more of =, &lt;, &gt; or IN/LIKE followed by whitespace, then an
        /// operand that may also contain parentheses. For example, it captures "a.name = '#NAME#'"
        /// or "t.id IN (#IDS#)" together with the whitespace around it.
        /// </summary>
        static Regex cRegex抽取参数集合 = new Regex(@"[\s]*[\w.\#\#'%]*[\s]*((=|<|>)|((IN|LIKE)\s+))+[\s]*[\(\w.\#\#'%\)]*[\s]*", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        #endregion "抽取参数集合"
        #region "参数正则表达式"
        /// <summary>
        /// A placeholder is one or more word characters between two # signs, e.g. "#USER_ID#".
        /// Dictionary keys must match it exactly, including the # signs.
        /// </summary>
        static Regex cRegex参数 = new Regex(@"\#[\w]+\#", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        #endregion "参数正则表达式"
        #region "空括号正则表达式"
        /// <summary>
        /// A whitespace character followed by parentheses that hold only whitespace. This is what
        /// is left after every condition inside a group has been removed.
        /// </summary>
        static Regex cRegex双括号 = new Regex(@"\s\([\s]*\)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        #endregion "空括号正则表达式"
        #region WHERE后ANDOR条件
        /// <summary>
        /// WHERE directly followed by AND/OR. The single non-word character after the connective is
        /// part of the match, so it is replaced as well.
        /// </summary>
        static Regex cRegexWhere后ANDOR = new Regex(@"where[\s]*(or|and)[\W]", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        #endregion WHERE后ANDOR条件
        #region ANDOR在行结束
        /// <summary>
        /// An AND/OR left at the very end of the text after trailing conditions were dropped.
        /// </summary>
        static Regex cRegexANDOR行结束 = new Regex(@"[\W](or|and)[\s]*$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        #endregion ANDOR行结束
        #region ANDOR在括号内开始
        /// <summary>
        /// An opening parenthesis whose first word is AND/OR; it is rewritten to just "(".
        /// </summary>
        static Regex cRegex括号后ANDOR = new Regex(@"\([\s]*(or|and)[\W]", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        #endregion ANDOR在括号内开始
        #region ANDOR在括号内结束
        /// <summary>
        /// An AND/OR directly before a closing parenthesis; it is rewritten to just ")".
        /// </summary>
        static Regex cRegexANDOR后括号 = new Regex(@"[\W](or|and)[\s]*\)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        #endregion ANDOR在括号内结束
        #region ANDOR成对
        /// <summary>
        /// Two adjacent connectives ("or and", "and or", "or or") are collapsed into " or ", so a
        /// pair that contains OR always survives as OR.
        /// </summary>
        static Regex cRegex成对条件 = new Regex(@"[\W]((or[\s]*and)|(and[\s]*or)|(or[\s]*or))[\W]", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        #endregion ANDOR成对
        #region ANDAND成对
        /// <summary>
        /// Two adjacent ANDs, left where a condition between them was removed, are collapsed into
        /// one " and ".
        /// </summary>
        static Regex cRegex成对条件AND = new Regex(@"[\W]and[\s]*and[\W]", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        #endregion ANDAND成对
        #region order by前ANDOR
        /// <summary>
        /// An AND/OR left directly before ORDER BY is dropped by rewriting the match to " order by
        /// ".
        /// </summary>
        static Regex cRegexOrderby = new Regex(@"[\W](and|or)[\s]*(order[\s]*by)[\W]", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        #endregion order by前ANDOR
        #region group by前ANDOR
        /// <summary>
        /// Same as the ORDER BY rule, but for GROUP BY.
        /// </summary>
        static Regex cRegexGroupby = new Regex(@"[\W](and|or)[\s]*(group[\s]*by)[\W]", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        #endregion group by前ANDOR
        #region 匹配任何空白字符
        /// <summary>
        /// Each whitespace character, line breaks included, is turned into one space when config
        /// text is stored. Runs of whitespace are not merged.
        /// </summary>
        static Regex cRegex任何空白字符 = new Regex(@"\s", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        #endregion 匹配任何空白字符
        #region 匹配条件参数SQL字段
        /// <summary>
        /// Matches an &lt;if …&lt;endif&gt; block. Between the two markers the text may not contain
        /// '&lt;', except for runs of "&lt;=" or "&lt; " at a single spot, so a comparison such as
        /// "a &lt;= #X#" fits inside a block.
        /// </summary>
        static Regex cRegex条件参数 = new Regex(@"\<if[^\<]*(\<=)*(\<\s)*[^\<]*\<endif\>", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        #endregion 匹配条件参数SQL字段
        #region 匹配条件参数SQL字段标识符
        /// <summary>
        /// The bare &lt;if&gt; and &lt;endif&gt; markers. Once blocks have been kept or removed,
        /// these are stripped so the surviving blocks become plain SQL.
        /// </summary>
        static Regex cRegex匹配条件标识符 = new Regex(@"\<(if|endif)\>", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        #endregion 匹配条件参数SQL字段标识符
        #region 匹配条件参数SQL里面IF内容
        /// <summary>
        /// [.] inside a character class is a literal dot, so this matches "&lt;if", then any number
        /// of dots, then "&gt;".
        /// </summary>
        static Regex cRegex匹配IF条件里面内容 = new Regex(@"\<if[.]*\>", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        #endregion 匹配条件参数SQL里面IF内容
        #region 匹配带百分号条件的查询
        /// <summary>
        /// LIKE followed by an opening quote and a leading %. This identifies fragments whose
        /// wildcard may be dropped depending on the value.
        /// </summary>
        static Regex cRegex匹配带百分号Like的条件 = new Regex(@"like[\s]*\'%", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        #endregion 匹配带百分号条件的查询
        /// <summary>
        /// Maps paths such as "Root/Module/Query" to the normalized text of that element. It is
        /// public and shared across threads; GetGlobalConfigInfo rebuilds it whenever it is null or
        /// has no entries.
        /// </summary>
        public static IDictionary<string, string> dicDMSConfig = null;

        /// <summary>
        /// Config files are resolved under the "config" subfolder of this base directory.
        /// </summary>
        static string sConfigPath = System.AppDomain.CurrentDomain.BaseDirectory;

        static bool blEncrypted = false; //是否加密

        /// <summary>
        /// Makes the lazy load and every lookup one critical section, including the write that
        /// turns a null entry into "".
        /// </summary>
        private static readonly object oConfigLock = new object();

        /// <summary>
        /// An unknown sXPath yields a null template. The first ToUpper call in the parser then
        /// throws, and the exception reaches the caller.
        /// </summary>
        public static string GetSQL(string sXPath, IDictionary<string, string> dicKeyValue)
        {
            string sSql = GetGlobalConfigInfo(sXPath);

            try
            {
                // Worked example: for {"ID":"5"} the copy holds "ID"→"5" and "#ID#"→"5". If the
                // caller also passes "#ID#"→"7", the alias is skipped and "#ID#" keeps "7"
                // whatever the enumeration order.
                IDictionary<string, string> dic = new Dictionary<string, string>();
                IEnumerator<KeyValuePair<string, string>> ee = dicKeyValue.GetEnumerator();

                while (ee.MoveNext())
                {
                    string key = ee.Current.Key;
                    dic[key] = dicKeyValue[key];
                    // 不带 # 的键同时作为 #KEY# 供语句取值（带 # 的同名键优先）
                    if (!key.StartsWith("#") && !dicKeyValue.ContainsKey("#" + key + "#")) dic["#" + key + "#"] = dic[key];
                }

                // Values are inserted verbatim. Only GetSQLComp escapes them first.
                sSql = SqlParserQueryParameter(sSql, dic);

                return sSql;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Derives a cache key from the current call stack and appends sSql to the entry stored
        /// under it, using ";" between statements. Any failure while building the key or talking to
        /// the cache is swallowed, so the call never throws.
        /// </summary>
        private static void WriteSQLIntoCache(string sSql)
        {
            try
            {
                // The stack text starts with this method's own frame, and each following frame
                // begins after a '\r'.
                string Current = new StackTrace().ToString();
                string[] Stacks = Current.Split('\r');
                string sSPName = string.Empty;

                // Walks frames from the top while they contain the namespace marker and stops at
                // the first one that does not. sSPName therefore ends as the outermost frame of
                // that unbroken run.
                for (int i = 0; i < Stacks.Length; i++)
                {
                    if (Stacks[i].ToString().Contains("EVRILIO"))
                    {
                        sSPName = Stacks[i].ToString();
                    }
                    else
                    {
                        break;
                    }
                }


                // If either marker is missing, IndexOf returns -1 and Substring throws. The empty
                // catch then skips caching.
                int nIndex = sSPName.IndexOf("VELTALIX");

                int nIndex2 = sSPName.IndexOf("(");

                // Keeps the text from the second marker up to the parameter list. For example, a
                // frame "   at M.Svc.Load(String id)", with the marker at "M", gives "M.Svc.Load".
                sSPName = sSPName.Substring(nIndex, nIndex2 - nIndex);

                string DMSSQlCache = string.Empty;

                CacheClient cacheClient = new CacheClient();

                // Get returning null means no entry exists yet, so Set creates one; otherwise
                // Update replaces it with the longer string.
                object Cachedobj = cacheClient.Get(sSPName);

                bool Result;

                if (Cachedobj == null)
                {
                    DMSSQlCache = sSql;

                    Result = cacheClient.Set(sSPName, DMSSQlCache);
                }
                else
                {
                    // Avoids a leading ";" when the stored entry is empty.
                    if (Cachedobj.ToString() != "")
                        DMSSQlCache = Cachedobj.ToString() + ";" + sSql;
                    else
                        DMSSQlCache = sSql;

                    Result = cacheClient.Update(sSPName, DMSSQlCache);
                }

            }
            catch (Exception)
            { }
        }


        /// <summary>
        /// 从配置中获取sXPath结点的SQL，
        /// 用字典中的值替换SQL里的#参数#，返回最终SQL，解析新的条件匹配规则
        /// </summary>
        /// <param name="sXPath"></param>
        /// <param name="dicKeyValue"></param>
        /// <returns></returns>
        public static string GetSQLNew(string sXPath, IDictionary<string, string> dicKeyValue)
        {
            // Identical to GetSQL apart from the parser. The template must mark optional
            // conditions with <if>…<endif> blocks.
            string sSql = GetGlobalConfigInfo(sXPath);

            try
            {
                IDictionary<string, string> dic = new Dictionary<string, string>();
                IEnumerator<KeyValuePair<string, string>> ee = dicKeyValue.GetEnumerator();

                while (ee.MoveNext())
                {
                    string key = ee.Current.Key;
                    dic[key] = dicKeyValue[key];
                    // 不带 # 的键同时作为 #KEY# 供语句取值（带 # 的同名键优先）
                    if (!key.StartsWith("#") && !dicKeyValue.ContainsKey("#" + key + "#")) dic["#" + key + "#"] = dic[key];
                }

                // Blocks are resolved first, and any remaining placeholders are then filled by
                // SQLReplaceParameterNotCondition.
                sSql = SqlParserQueryParameterNew(sSql, dic);

                return sSql;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 从配置中获取sXPath结点的SQL，
        /// 用经过防注入处理的字典值替换SQL里的#参数#，返回最终SQL，解析新的条件匹配规则
        /// </summary>
        /// <param name="sXPath"></param>
        /// <param name="dicKeyValue"></param>
        /// <returns></returns>
        public static string GetSQLComp(string sXPath, IDictionary<string, string> dicKeyValue)
        {
            // Shares the lookup and alias rules with GetSQL.
            string sSql = GetGlobalConfigInfo(sXPath);

            try
            {
                IDictionary<string, string> dic = new Dictionary<string, string>();
                IEnumerator<KeyValuePair<string, string>> ee = dicKeyValue.GetEnumerator();

                while (ee.MoveNext())
                {
                    string key = ee.Current.Key;
                    // Escaping is applied before the alias is created, so "KEY" and "#KEY#" carry
                    // the same escaped value.
                    dic[key] = PreventSQLInfuse(dicKeyValue[key]);
                    // 不带 # 的键同时作为 #KEY# 供语句取值（带 # 的同名键优先）
                    if (!key.StartsWith("#") && !dicKeyValue.ContainsKey("#" + key + "#")) dic["#" + key + "#"] = dic[key];
                }

                // Runs the block parser and then the fragment parser over the result, so a
                // template may use both styles.
                sSql = SqlParserQueryParameterComp(sSql, dic);

                return sSql;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        #region 解析主子的sql
        /// <summary>
        /// Lenient substitution: each placeholder is replaced by its value, or by an empty string
        /// when the key is absent. String.Replace changes every copy of the placeholder at once, so
        /// a later match of the same name finds nothing left to replace.
        /// </summary>
        private static string SqlParserUpdateParameter(string sSql, IDictionary<string, string> sKeyValue)
        {
            try
            {
                Match rMatch参数;
                MatchCollection rMatchCollection参数 = cRegex参数.Matches(sSql);

                // With no placeholders, the text is returned untouched and nothing is logged.
                if (rMatchCollection参数.Count == 0) { return sSql; }

                Debug.WriteLine("解析前的sql：" + sSql);

                for (int i = 0; i < rMatchCollection参数.Count; i++)
                {
                    rMatch参数 = rMatchCollection参数[i];
                    string eachParam = rMatch参数.ToString();

                    // A missing key only removes the placeholder. The surrounding condition stays
                    // in place, unlike in SQLReplaceParams.
                    if (!sKeyValue.ContainsKey(eachParam))
                    {
                        sSql = sSql.Replace(eachParam, "");
                        Debug.WriteLine("参数：" + eachParam + "          无赋值");
                    }
                    else
                    {
                        Debug.WriteLine("参数：" + eachParam + "          值：" + sKeyValue[eachParam]);
                        sSql = sSql.Replace(eachParam, sKeyValue[eachParam]);
                    }
                }
                Debug.WriteLine("解析后的sql：" + sSql);

                return sSql;

            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Strict substitution for the SET/VALUES part of a write statement: every placeholder must
        /// have a key, otherwise an exception naming it is thrown. An empty string is still
        /// accepted as a value.
        /// </summary>
        private static string SqlParserUpdateParameterBeforeWhere(string sSql, IDictionary<string, string> sKeyValue)
        {
            try
            {
                Match rMatch参数;
                MatchCollection rMatchCollection参数 = cRegex参数.Matches(sSql);

                if (rMatchCollection参数.Count == 0) { return sSql; }

                Debug.WriteLine("解析前的sql：" + sSql);

                for (int i = 0; i < rMatchCollection参数.Count; i++)
                {
                    rMatch参数 = rMatchCollection参数[i];
                    string eachParam = rMatch参数.ToString();

                    if (!sKeyValue.ContainsKey(eachParam))
                    {
                        throw new Exception("请包括 KEY值：" + eachParam);
                    }
                    else
                    {
                        Debug.WriteLine("参数：" + eachParam + "          值：" + sKeyValue[eachParam]);
                        sSql = sSql.Replace(eachParam, sKeyValue[eachParam]);
                    }
                }
                Debug.WriteLine("解析后的sql：" + sSql);

                return sSql;

            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        /// <summary>
        /// Resolves placeholders inside comparison fragments. A fragment with one placeholder, or
        /// with two, is removed from the statement when any of its values is missing or empty, and
        /// filled in otherwise. Fragments with more placeholders are left alone here and are filled
        /// later by SqlParserUpdateParameter.
        /// </summary>
        private static string SQLReplaceParams(string sSql, IDictionary<string, string> sKeyValue)
        {
            try
            {
                // Only fragments containing '#' are collected, and trimmed, because only those
                // depend on caller values.
                MatchCollection rMatchCollection抽取参数集合 = cRegex抽取参数集合.Matches(sSql);
                IList<string> strParamList = new List<string>();

                for (int i = 0; i < rMatchCollection抽取参数集合.Count; i++)
                {
                    if (rMatchCollection抽取参数集合[i].ToString().IndexOf("#") != -1)
                    {
                        strParamList.Add(rMatchCollection抽取参数集合[i].ToString().Trim());
                    }
                }

                // The test uses all fragments, not just the collected ones. If fragments exist but
                // none hold a placeholder, the text comes back unchanged and the caller's later
                // SqlParserUpdateParameter pass fills the remaining placeholders.
                if (rMatchCollection抽取参数集合.Count == 0)
                {
                    sSql = SqlParserUpdateParameter(sSql, sKeyValue);
                    return sSql;
                }

                // Removing a fragment by its text removes every identical copy of it, and leaves
                // behind connectors that the caller's cleanup loops remove.
                for (int i = 0; i < strParamList.Count; i++)
                {
                    string paramValue = strParamList[i];
                    MatchCollection rMatchCollection参数 = cRegex参数.Matches(paramValue);
                    if (rMatchCollection参数.Count == 1)
                    {
                        if (!sKeyValue.ContainsKey(rMatchCollection参数[0].ToString()))
                        {
                            sSql = sSql.Replace(paramValue, "");
                            Debug.WriteLine("参数：" + paramValue + "          无赋值");
                        }
                        else if (sKeyValue[rMatchCollection参数[0].ToString()] == "")
                        {
                            sSql = sSql.Replace(paramValue, "");
                            Debug.WriteLine("参数：" + paramValue + "          值：\"\"");
                        }
                        else
                        {
                            // Worked example for "name like '%#N#%'": the value "abc?" keeps the
                            // leading wildcard and gives "name like '%abc%'". The value "abc"
                            // drops the first '%' of the fragment and gives "name like 'abc%'".
                            // Every '?' in the value is removed.
                            MatchCollection rMatchCollection匹配带百分号Like的条件 = cRegex匹配带百分号Like的条件.Matches(paramValue);
                            //判断匹配是否包含带百分号的Like查询条件
                            if (rMatchCollection匹配带百分号Like的条件.Count >= 1)
                            {
                                //判断是否参数结尾是否带问号
                                if (sKeyValue[rMatchCollection参数[0].ToString()].Contains('?'))
                                {
                                    sSql = sSql.Replace(rMatchCollection参数[0].ToString(), sKeyValue[rMatchCollection参数[0].ToString()].Replace("?", ""));
                                }
                                else
                                {
                                    // Rebuilds the fragment without its first '%', which for this
                                    // pattern is the one right after the quote, and swaps it into
                                    // the statement before the value is inserted.
                                    StringBuilder sTempString = new StringBuilder();

                                    int nIndex = paramValue.IndexOf('%');
                                    sTempString.Append(paramValue.Substring(0, nIndex));
                                    sTempString.Append(paramValue.Substring(nIndex + 1));

                                    sSql = sSql.Replace(paramValue, sTempString.ToString());
                                    sSql = sSql.Replace(rMatchCollection参数[0].ToString(), sKeyValue[rMatchCollection参数[0].ToString()]);
                                }
                            }
                            else
                            {
                                sSql = sSql.Replace(rMatchCollection参数[0].ToString(), sKeyValue[rMatchCollection参数[0].ToString()]);
                            }
                        }
                    }
                    else if (rMatchCollection参数.Count == 2)
                    {
                        // Both placeholders must be present and non-empty, otherwise the whole
                        // fragment is dropped.
                        if (!sKeyValue.ContainsKey(rMatchCollection参数[0].ToString()) || !sKeyValue.ContainsKey(rMatchCollection参数[1].ToString()) || sKeyValue[rMatchCollection参数[0].ToString()] == "" || sKeyValue[rMatchCollection参数[1].ToString()] == "")
                        {
                            sSql = sSql.Replace(paramValue, "");
                            Debug.WriteLine("参数：" + paramValue + "          值：\"\"");
                        }
                        else
                        {
                            sSql = sSql.Replace(rMatchCollection参数[0].ToString(), sKeyValue[rMatchCollection参数[0].ToString()]);
                            Debug.WriteLine("参数：" + rMatchCollection参数[0].ToString() + "          值：" + sKeyValue[rMatchCollection参数[0].ToString()]);
                            sSql = sSql.Replace(rMatchCollection参数[1].ToString(), sKeyValue[rMatchCollection参数[1].ToString()]);
                            Debug.WriteLine("参数：" + rMatchCollection参数[1].ToString() + "          值：" + sKeyValue[rMatchCollection参数[1].ToString()]);
                        }
                    }
                }
                return sSql;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Main pipeline behind GetSQL. It substitutes by statement kind, then cleans up connectors
        /// and empty groups, adds "1 = 1" after a dangling WHERE, fills the remaining placeholders
        /// leniently, and cleans up once more.
        /// </summary>
        private static string SqlParserQueryParameter(string sSql, IDictionary<string, string> sKeyValue)
        {
            try
            {
                // A keyword counts only when followed by a space, so for example "UPDATE\t" does
                // not select the write path. Any other text takes the fragment path.
                string strUpperSQL = sSql.ToUpper();
                if (strUpperSQL.Contains("INSERT ") || strUpperSQL.Contains("UPDATE ") || strUpperSQL.Contains("DELETE "))
                {
                    // Splits at the first WHERE. Placeholders before it are required (strict), and
                    // those after it are optional (lenient).
                    int nIndex = sSql.ToUpper().IndexOf("WHERE");
                    if (nIndex != -1)
                    {
                        // The length nIndex - 1 also drops the character just before WHERE; the
                        // rejoin below puts back a single space.
                        string sqlInsertANDUpdate = sSql.Substring(0, nIndex - 1);
                        string sqlDelete = sSql.Substring(nIndex);

                        sqlInsertANDUpdate = SqlParserUpdateParameterBeforeWhere(sqlInsertANDUpdate, sKeyValue);
                        sqlDelete = SqlParserUpdateParameter(sqlDelete, sKeyValue);

                        sSql = sqlInsertANDUpdate + " " + sqlDelete;
                    }
                    else
                    {
                        sSql = SqlParserUpdateParameter(sSql, sKeyValue);
                    }
                }
                else
                {
                    // Query statements drop whole conditions whose values are missing or empty.
                    sSql = SQLReplaceParams(sSql, sKeyValue);
                }

                bool blResult = true;
                bool blResult1 = true;
                bool blResult2 = true;
                bool blResult3 = true;
                bool blResult4 = true;
                // Each flag is read before its own replacement runs. A pass in which all five
                // report no match has changed nothing, so leaving the loop means the text is a
                // fixed point of all five rules. Worked example: "where a = #A# and b = #B#" with
                // only B=5 becomes "where  and b = 5", then " WHERE b = 5".
                while (blResult || blResult1 || blResult2 || blResult3 || blResult4)//删除空的括号
                {
                    blResult = cRegex双括号.IsMatch(sSql);
                    sSql = cRegex双括号.Replace(sSql, "");
                    blResult1 = cRegexWhere后ANDOR.IsMatch(sSql);
                    sSql = cRegexWhere后ANDOR.Replace(sSql, " WHERE ");
                    blResult2 = cRegexANDOR行结束.IsMatch(sSql);
                    sSql = cRegexANDOR行结束.Replace(sSql, " ");
                    blResult3 = cRegex括号后ANDOR.IsMatch(sSql);
                    sSql = cRegex括号后ANDOR.Replace(sSql, "(");
                    blResult4 = cRegexANDOR后括号.IsMatch(sSql);
                    sSql = cRegexANDOR后括号.Replace(sSql, ")");
                }

                blResult = true;
                blResult1 = true;
                blResult2 = true;
                blResult3 = true;
                // Collapses connector pairs left where a middle condition was removed, and
                // connectors before ORDER BY or GROUP BY.
                while (blResult || blResult1 || blResult2 || blResult3)	//删除成对的AND/OR
                {
                    blResult = cRegex成对条件.IsMatch(sSql);
                    sSql = cRegex成对条件.Replace(sSql, " or ");

                    blResult1 = cRegex成对条件AND.IsMatch(sSql);
                    sSql = cRegex成对条件AND.Replace(sSql, " and ");

                    blResult2 = cRegexOrderby.IsMatch(sSql);//处理ORDER BY之前的AND OR
                    sSql = cRegexOrderby.Replace(sSql, " order by ");

                    blResult3 = cRegexGroupby.IsMatch(sSql);//处理GROUP BY之前的AND OR
                    sSql = cRegexGroupby.Replace(sSql, " group by ");
                }

                // LastIndexOf and Length are both taken on the trimmed text, so the test is true
                // only when that text ends in WHERE. Appending " 1 = 1 " keeps the statement valid
                // when every condition was dropped.
                int lastIndex = sSql.Trim().ToUpper().LastIndexOf("WHERE");
                if (lastIndex == sSql.Trim().Length - 5)
                {
                    sSql += " 1 = 1 ";
                }

                // Fills placeholders outside comparison fragments, such as those in the select
                // list, or in fragments with more than two placeholders. Unknown ones become empty
                // strings.
                sSql = SqlParserUpdateParameter(sSql, sKeyValue);

                blResult = true;
                blResult1 = true;
                blResult2 = true;
                blResult3 = true;
                blResult4 = true;
                // Runs after the last substitution because that pass can create new adjacent or
                // trailing connectors.
                while (blResult || blResult1 || blResult2 || blResult3 || blResult4)	//删除成对的AND/OR
                {
                    blResult = cRegex成对条件.IsMatch(sSql);
                    sSql = cRegex成对条件.Replace(sSql, " or ");

                    blResult1 = cRegex成对条件AND.IsMatch(sSql);
                    sSql = cRegex成对条件AND.Replace(sSql, " and ");

                    blResult2 = cRegexANDOR行结束.IsMatch(sSql);
                    sSql = cRegexANDOR行结束.Replace(sSql, " ");

                    blResult3 = cRegexOrderby.IsMatch(sSql);//处理ORDER BY之前的AND OR
                    sSql = cRegexOrderby.Replace(sSql, " order by ");

                    blResult4 = cRegexGroupby.IsMatch(sSql);//处理GROUP BY之前的AND OR
                    sSql = cRegexGroupby.Replace(sSql, " group by ");
                }

                Debug.WriteLine("解析后的sql：" + sSql);
                return sSql;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 转换SQL要转换的参数，同时考虑参数类型
        /// </summary>
        /// <param name="sSql"></param>
        /// <param name="sKeyValue"></param>
        /// <returns></returns>
        private static string SQLReplaceParameterNotCondition(string sSql, IDictionary<string, string> sKeyValue)
        {
            try
            {
                // For UPDATE, INSERT or MERGE every placeholder is required. Other statements get
                // the bare-WHERE fix and then lenient substitution.
                string strUpperSQL = sSql.ToUpper();

                MatchCollection rMatchCollection抽取参数 = cRegex参数.Matches(sSql);

                if (rMatchCollection抽取参数.Count == 0) { return sSql; }

                // The returned text skips the "1 = 1" step, since write statements are assumed to
                // keep their conditions.
                if (strUpperSQL.Contains("UPDATE ") || strUpperSQL.Contains("INSERT ") || strUpperSQL.Contains("MERGE "))
                {
                    for (int i = 0; i < rMatchCollection抽取参数.Count; i++)
                    {
                        string each = rMatchCollection抽取参数[i].ToString();

                        if (!sKeyValue.ContainsKey(each))
                        {
                            throw new Exception("请包括 KEY值：" + each);
                        }

                        sSql = sSql.Replace(each, sKeyValue[each]);
                    }
                    return sSql;
                }

                // The same trailing-WHERE test as in SqlParserQueryParameter, done before
                // substitution because empty values are not removed here.
                int lastIndex = sSql.Trim().ToUpper().LastIndexOf("WHERE");
                if (lastIndex == sSql.Trim().Length - 5)
                {
                    sSql += " 1 = 1 ";
                }

                for (int i = 0; i < rMatchCollection抽取参数.Count; i++)
                {
                    string each = rMatchCollection抽取参数[i].ToString();

                    if (!sKeyValue.ContainsKey(each))
                    {
                        sSql = sSql.Replace(each, "");
                    }
                    else
                        sSql = sSql.Replace(each, sKeyValue[each]);
                }

                return sSql;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Resolves &lt;if&gt;…&lt;endif&gt; blocks. A block whose placeholders are all present and
        /// non-empty is kept with its values filled in; otherwise the whole block is removed.
        /// Blocks without placeholders are always kept. The markers are then stripped and
        /// connectors tidied, and the remaining placeholders go to SQLReplaceParameterNotCondition.
        /// </summary>
        private static string SqlParserQueryParameterNew(string sSql, IDictionary<string, string> sKeyValue)
        {
            IList<string> strParamList = new List<string>();

            try
            {
                // Worked example: "where 1=1 <if> and a = '#A#' <endif>" with A="x" keeps " and a
                // = 'x' " after the markers are removed. With A missing or "", the block
                // disappears.
                MatchCollection rMatchCollection抽取参数集合 = cRegex条件参数.Matches(sSql);

                if (rMatchCollection抽取参数集合.Count != 0)
                {
                    for (int i = 0; i < rMatchCollection抽取参数集合.Count; i++)
                    {
                        if (rMatchCollection抽取参数集合[i].ToString().IndexOf("#") != -1)
                        {
                            strParamList.Add(rMatchCollection抽取参数集合[i].ToString().Trim());
                        }
                    }

                    for (int i = 0; i < strParamList.Count; i++)
                    {
                        string paramValue = strParamList[i];
                        MatchCollection rMatchCollection参数 = cRegex参数.Matches(paramValue);

                        // Only the first two placeholders of a block are examined. A block with
                        // three or more is neither removed nor filled here.
                        if (rMatchCollection参数.Count == 1)
                        {
                            if (!sKeyValue.ContainsKey(rMatchCollection参数[0].ToString()))
                            {
                                sSql = sSql.Replace(paramValue, "");
                            }
                            else if (sKeyValue[rMatchCollection参数[0].ToString()] == "")
                            {
                                sSql = sSql.Replace(paramValue, "");
                            }
                            else
                            {
                                sSql = sSql.Replace(rMatchCollection参数[0].ToString(), sKeyValue[rMatchCollection参数[0].ToString()]);
                            }
                        }
                        else if (rMatchCollection参数.Count == 2)
                        {
                            if (!sKeyValue.ContainsKey(rMatchCollection参数[0].ToString()) || !sKeyValue.ContainsKey(rMatchCollection参数[1].ToString()) || sKeyValue[rMatchCollection参数[0].ToString()] == "" || sKeyValue[rMatchCollection参数[1].ToString()] == "")
                            {
                                sSql = sSql.Replace(paramValue, "");
                            }
                            else
                            {
                                sSql = sSql.Replace(rMatchCollection参数[0].ToString(), sKeyValue[rMatchCollection参数[0].ToString()]);
                                sSql = sSql.Replace(rMatchCollection参数[1].ToString(), sKeyValue[rMatchCollection参数[1].ToString()]);
                            }
                        }
                    }
                }

                bool blResult = true;
                bool blResult1 = true;
                bool blResult2 = true;
                bool blResult3 = true;
                bool blResult4 = true;
                bool blResult5 = true;
                // Marker removal is part of the same fixed-point loop, so connectors exposed by
                // removing <if> or <endif> are tidied in the same run.
                while (blResult || blResult1 || blResult2 || blResult3 || blResult4 || blResult5)//删除空的括号
                {
                    blResult = cRegex双括号.IsMatch(sSql);
                    sSql = cRegex双括号.Replace(sSql, "");
                    blResult1 = cRegexWhere后ANDOR.IsMatch(sSql);
                    sSql = cRegexWhere后ANDOR.Replace(sSql, " WHERE ");
                    blResult2 = cRegexANDOR行结束.IsMatch(sSql);
                    sSql = cRegexANDOR行结束.Replace(sSql, " ");
                    blResult3 = cRegex括号后ANDOR.IsMatch(sSql);
                    sSql = cRegex括号后ANDOR.Replace(sSql, "(");
                    blResult4 = cRegexANDOR后括号.IsMatch(sSql);
                    sSql = cRegexANDOR后括号.Replace(sSql, ")");
                    blResult5 = cRegex匹配条件标识符.IsMatch(sSql);
                    sSql = cRegex匹配条件标识符.Replace(sSql, "");
                }

                blResult = true;
                blResult1 = true;
                blResult2 = true;
                blResult3 = true;
                while (blResult || blResult1 || blResult2 || blResult3)	//删除成对的AND/OR
                {
                    blResult = cRegex成对条件.IsMatch(sSql);
                    sSql = cRegex成对条件.Replace(sSql, " or ");

                    blResult1 = cRegex成对条件AND.IsMatch(sSql);
                    sSql = cRegex成对条件AND.Replace(sSql, " and ");

                    blResult2 = cRegexOrderby.IsMatch(sSql);//处理ORDER BY之前的AND OR
                    sSql = cRegexOrderby.Replace(sSql, " order by ");

                    blResult3 = cRegexGroupby.IsMatch(sSql);//处理GROUP BY之前的AND OR
                    sSql = cRegexGroupby.Replace(sSql, " group by ");
                }

                // Fills placeholders outside blocks. For write statements a missing key throws
                // here.
                sSql = SQLReplaceParameterNotCondition(sSql, sKeyValue);

                blResult = true;
                blResult1 = true;
                blResult2 = true;
                blResult3 = true;
                blResult4 = true;
                while (blResult || blResult1 || blResult2 || blResult3 || blResult4)	//删除成对的AND/OR
                {
                    blResult = cRegex成对条件.IsMatch(sSql);
                    sSql = cRegex成对条件.Replace(sSql, " or ");

                    blResult1 = cRegex成对条件AND.IsMatch(sSql);
                    sSql = cRegex成对条件AND.Replace(sSql, " and ");

                    blResult2 = cRegexANDOR行结束.IsMatch(sSql);
                    sSql = cRegexANDOR行结束.Replace(sSql, " ");

                    blResult3 = cRegexOrderby.IsMatch(sSql);//处理ORDER BY之前的AND OR
                    sSql = cRegexOrderby.Replace(sSql, " order by ");

                    blResult4 = cRegexGroupby.IsMatch(sSql);//处理GROUP BY之前的AND OR
                    sSql = cRegexGroupby.Replace(sSql, " group by ");
                }

                return sSql;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same block handling as SqlParserQueryParameterNew, with the LIKE-wildcard rule from
        /// SQLReplaceParams added. The result is then passed through SqlParserQueryParameter, so
        /// placeholders outside blocks follow GetSQL's rules.
        /// </summary>
        private static string SqlParserQueryParameterComp(string sSql, IDictionary<string, string> sKeyValue)
        {
            IList<string> strParamList = new List<string>();

            try
            {
                MatchCollection rMatchCollection抽取参数集合 = cRegex条件参数.Matches(sSql);

                if (rMatchCollection抽取参数集合.Count != 0)
                {
                    for (int i = 0; i < rMatchCollection抽取参数集合.Count; i++)
                    {
                        if (rMatchCollection抽取参数集合[i].ToString().IndexOf("#") != -1)
                        {
                            strParamList.Add(rMatchCollection抽取参数集合[i].ToString().Trim());
                        }
                    }

                    for (int i = 0; i < strParamList.Count; i++)
                    {
                        string paramValue = strParamList[i];
                        MatchCollection rMatchCollection参数 = cRegex参数.Matches(paramValue);

                        if (rMatchCollection参数.Count == 1)
                        {
                            if (!sKeyValue.ContainsKey(rMatchCollection参数[0].ToString()))
                            {
                                sSql = sSql.Replace(paramValue, "");
                            }
                            else if (sKeyValue[rMatchCollection参数[0].ToString()] == "")
                            {
                                sSql = sSql.Replace(paramValue, "");
                            }
                            else
                            {
                                // The LIKE test looks at the whole block text. If the value has no
                                // '?', the first '%' in the block is removed.
                                MatchCollection rMatchCollection匹配带百分号Like的条件 = cRegex匹配带百分号Like的条件.Matches(paramValue);

                                //判断匹配是否包含带百分号的Like查询条件
                                if (rMatchCollection匹配带百分号Like的条件.Count >= 1)
                                {
                                    //判断是否参数结尾是否带问号
                                    if (sKeyValue[rMatchCollection参数[0].ToString()].Contains('?'))
                                    {
                                        sSql = sSql.Replace(rMatchCollection参数[0].ToString(), sKeyValue[rMatchCollection参数[0].ToString()].Replace("?", ""));
                                    }
                                    else
                                    {
                                        StringBuilder sTempString = new StringBuilder();

                                        int nIndex = paramValue.IndexOf('%');
                                        sTempString.Append(paramValue.Substring(0, nIndex));
                                        sTempString.Append(paramValue.Substring(nIndex + 1));

                                        sSql = sSql.Replace(paramValue, sTempString.ToString());
                                        sSql = sSql.Replace(rMatchCollection参数[0].ToString(), sKeyValue[rMatchCollection参数[0].ToString()]);
                                    }
                                }
                                else
                                {
                                    sSql = sSql.Replace(rMatchCollection参数[0].ToString(), sKeyValue[rMatchCollection参数[0].ToString()]);
                                }

                            }
                        }
                        else if (rMatchCollection参数.Count == 2)
                        {
                            if (!sKeyValue.ContainsKey(rMatchCollection参数[0].ToString()) || !sKeyValue.ContainsKey(rMatchCollection参数[1].ToString()) || sKeyValue[rMatchCollection参数[0].ToString()] == "" || sKeyValue[rMatchCollection参数[1].ToString()] == "")
                            {
                                sSql = sSql.Replace(paramValue, "");
                            }
                            else
                            {
                                sSql = sSql.Replace(rMatchCollection参数[0].ToString(), sKeyValue[rMatchCollection参数[0].ToString()]);
                                sSql = sSql.Replace(rMatchCollection参数[1].ToString(), sKeyValue[rMatchCollection参数[1].ToString()]);
                            }
                        }
                    }
                }

                bool blResult = true;
                bool blResult1 = true;
                bool blResult2 = true;
                bool blResult3 = true;
                bool blResult4 = true;
                bool blResult5 = true;
                while (blResult || blResult1 || blResult2 || blResult3 || blResult4 || blResult5)//删除空的括号
                {
                    blResult = cRegex双括号.IsMatch(sSql);
                    sSql = cRegex双括号.Replace(sSql, "");
                    blResult1 = cRegexWhere后ANDOR.IsMatch(sSql);
                    sSql = cRegexWhere后ANDOR.Replace(sSql, " WHERE ");
                    blResult2 = cRegexANDOR行结束.IsMatch(sSql);
                    sSql = cRegexANDOR行结束.Replace(sSql, " ");
                    blResult3 = cRegex括号后ANDOR.IsMatch(sSql);
                    sSql = cRegex括号后ANDOR.Replace(sSql, "(");
                    blResult4 = cRegexANDOR后括号.IsMatch(sSql);
                    sSql = cRegexANDOR后括号.Replace(sSql, ")");
                    blResult5 = cRegex匹配条件标识符.IsMatch(sSql);
                    sSql = cRegex匹配条件标识符.Replace(sSql, "");
                }

                blResult = true;
                blResult1 = true;
                blResult2 = true;
                blResult3 = true;
                while (blResult || blResult1 || blResult2 || blResult3)	//删除成对的AND/OR
                {
                    blResult = cRegex成对条件.IsMatch(sSql);
                    sSql = cRegex成对条件.Replace(sSql, " or ");

                    blResult1 = cRegex成对条件AND.IsMatch(sSql);
                    sSql = cRegex成对条件AND.Replace(sSql, " and ");

                    blResult2 = cRegexOrderby.IsMatch(sSql);//处理ORDER BY之前的AND OR
                    sSql = cRegexOrderby.Replace(sSql, " order by ");

                    blResult3 = cRegexGroupby.IsMatch(sSql);//处理GROUP BY之前的AND OR
                    sSql = cRegexGroupby.Replace(sSql, " group by ");
                }
                // Values reaching this second parser were already escaped in GetSQLComp and are
                // not escaped again.
                sSql = SqlParserQueryParameter(sSql, sKeyValue);
                return sSql;
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        #region 公共方法

        /// <summary>
        /// Returns the stored text for an exact path match, "" for an element without text, and
        /// null for an unknown path. An exception while loading propagates out and releases the
        /// lock.
        /// </summary>
        private static string GetGlobalConfigInfo(string sXPath)
        {
            lock (oConfigLock)
            {
                // Building into a local dictionary and assigning it only at the end means a failed
                // load leaves the previous dictionary unchanged, and readers never see a
                // half-filled one.
                if (dicDMSConfig == null || dicDMSConfig.Count == 0)
                {
                    IDictionary<string, string> dicLoaded = new Dictionary<string, string>();

                    // With XmlResolver set to null, external resources referenced by the document
                    // are not fetched while loading.
                    XmlDataDocument xDoc = new XmlDataDocument();
                    xDoc.XmlResolver = null;
                    xDoc.Load(Path.Combine(sConfigPath, @"config\VELTALIX.TEC.config"));

                    string SQLConfigXPath = xDoc.DocumentElement.Name;

                    for (int i = 0; i < xDoc.DocumentElement.ChildNodes.Count; i++)
                    {
                        XmlFileAllNodes(xDoc.DocumentElement.ChildNodes[i], SQLConfigXPath, dicLoaded);
                    }

                    dicDMSConfig = dicLoaded;
                }

                // Keys are case-sensitive and have no leading slash, e.g. "Root/Module/Query".
                if (dicDMSConfig.ContainsKey(sXPath))
                {
                    if (dicDMSConfig[sXPath] == null)
                    {
                        dicDMSConfig[sXPath] = "";
                    }
                    return dicDMSConfig[sXPath];
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Recursively stores node values by path. An element extends the path with its name. A
        /// node without an attribute collection, such as text, CDATA or a comment, writes its value
        /// under its parent's path, so the last such child wins. Duplicate element paths also
        /// overwrite, so the last one encountered wins.
        /// </summary>
        private static void XmlFileAllNodes(XmlNode xn, string sXMLPath, IDictionary<string, string> dicDMSConfig)
        {

            // For an element whose only child is its SQL text, this branch is what stores the text
            // under the element's path.
            if (xn.Attributes == null)
            {
                if (blEncrypted && !string.IsNullOrEmpty(xn.Value))
                {
                    try
                    {
                        dicDMSConfig[sXMLPath] = xn.Value;
                    }
                    catch (Exception)
                    {
                        dicDMSConfig[sXMLPath] = xn.Value;
                    }
                }
                else
                {
                    dicDMSConfig[sXMLPath] = xn.Value;
                }
            }
            else
            {
                // Elements first store their own Value, which is null, so a path exists even when
                // the element has no text.
                sXMLPath = sXMLPath + "/" + xn.Name;

                if (blEncrypted && !string.IsNullOrEmpty(xn.Value))
                {
                    try
                    {
                        dicDMSConfig[sXMLPath] = xn.Value;
                    }
                    catch (Exception)
                    {
                        dicDMSConfig[sXMLPath] = xn.Value;
                    }
                }
                else
                {
                    dicDMSConfig[sXMLPath] = xn.Value;
                }

                // An element named INCLUDE (any case) with a URI attribute pulls in another file.
                // The included root starts a fresh path from its own name, so its keys share the
                // same dictionary and can overwrite keys from the main file.
                for (int i = 0; i < xn.Attributes.Count; i++)
                {
                    if (xn.Name.ToUpper().Trim() == "INCLUDE" && xn.Attributes[i].Name.ToUpper().Trim() == "URI")
                    {
                        string sIncludedFileName = xn.Attributes[i].Value;
                        string filePath = "file://";

                        // Strips the first seven characters, the length of the scheme prefix
                        // expected on the attribute value, without checking them. A shorter value
                        // makes Substring throw, and that aborts the whole load.
                        sIncludedFileName = sIncludedFileName.Substring(filePath.Length, sIncludedFileName.Length - filePath.Length);

                        XmlDataDocument IncludedFileXDoc = new XmlDataDocument();
                        IncludedFileXDoc.XmlResolver = null;

                        try
                        {
                            // The remaining name is resolved under the config subfolder of the
                            // base directory.
                            IncludedFileXDoc.Load(Path.Combine(sConfigPath, @"config\" + sIncludedFileName));
                        }
                        catch (System.Exception)
                        {
                            // A file that fails to load is skipped silently; loading continues
                            // with the next attribute.
                            continue;
                        }

                        if (IncludedFileXDoc != null)
                        {
                            string SQLConfigXPath = IncludedFileXDoc.DocumentElement.Name;

                            for (int j = 0; j < IncludedFileXDoc.DocumentElement.ChildNodes.Count; j++)
                            {
                                XmlFileAllNodes(IncludedFileXDoc.DocumentElement.ChildNodes[j], SQLConfigXPath, dicDMSConfig);
                            }

                        }
                    }
                }

            }

            // Normalizes whatever is now stored for this path. Element paths still hold null here,
            // while text nodes hold their value.
            string sTemp = dicDMSConfig[sXMLPath];
            if (sTemp != null)
            {
                sTemp = cRegex任何空白字符.Replace(sTemp, " ");
                // The parser has already decoded entities, so these handle text that still holds
                // entity spellings after parsing. Because &amp; is replaced last, stored
                // "&amp;lt;" becomes "&lt;" rather than "<".
                sTemp = sTemp.Replace("&lt;", "<");
                sTemp = sTemp.Replace("&gt;", ">");
                sTemp = sTemp.Replace("&amp;", "&");
                dicDMSConfig[sXMLPath] = sTemp;
            }


            // Children are walked after the node's own value is stored, so a child text node
            // overwrites the null written for its element.
            for (int i = 0; i < xn.ChildNodes.Count; i++)
            {
                XmlFileAllNodes(xn.ChildNodes[i], sXMLPath, dicDMSConfig);
            }

        }
        #endregion

        /// <summary>
        /// Escapes one caller value before it is placed into SQL. Null or empty values are returned
        /// as they are, and any exception makes the method return null.
        /// </summary>
        private static string PreventSQLInfuse(string sSql)
        {
            try
            {
                if (string.IsNullOrEmpty(sSql))
                    return sSql;

                string sTemp = sSql;
                string strUpperSQL = sSql.ToUpper();

                // The keyword rewrite runs only when the value contains both a quote and one of
                // the listed keywords followed by a space. Other values only go through the
                // quote-balancing step below.
                if ((strUpperSQL.IndexOf("SELECT ") >= 0 || strUpperSQL.IndexOf("UPDATE ") >= 0 || strUpperSQL.IndexOf("DELETE ") >= 0 || strUpperSQL.IndexOf("INSERT ") >= 0 || strUpperSQL.IndexOf("DROP ") >= 0 || strUpperSQL.IndexOf("CREATE ") >= 0 || strUpperSQL.IndexOf("EXECUTE ") >= 0 || strUpperSQL.IndexOf("TRUNCATE ") >= 0 || strUpperSQL.IndexOf("WHERE ") >= 0) && strUpperSQL.IndexOf("'") >= 0)
                {
                    // Doubles every quote first, then encodes angle brackets. Each keyword is then
                    // rewritten into a spelling where one letter is a numeric character reference,
                    // so the bare keyword no longer appears.
                    sTemp = reg0.Replace(sSql, "''");
                    sTemp = reg1.Replace(sTemp, "&lt;");
                    sTemp = reg2.Replace(sTemp, "&gt;");
                    sTemp = reg3.Replace(sTemp, "sel&#101;ct");
                    sTemp = reg4.Replace(sTemp, "&#101xecute");
                    sTemp = reg5.Replace(sTemp, "wh&#101;re");
                    sTemp = reg6.Replace(sTemp, "ins&#101;rt");
                    sTemp = reg7.Replace(sTemp, "del&#101;te");
                    sTemp = reg8.Replace(sTemp, "up&#100;ate");
                    sTemp = reg9.Replace(sTemp, "dro&#112;");
                    sTemp = reg10.Replace(sTemp, "cr&#101;ate");
                    sTemp = reg11.Replace(sTemp, "trunc&#097;te");
                }

                //确保每一个"'"都是出现两次
                int num = GetSubStringCount(sTemp, "'");

                // Worked example: "O'Brien" matches no keyword, so its single quote is counted as
                // 1, which is odd, and the last quote is doubled to give "O''Brien". "a'b'c" has
                // two quotes and stays unchanged.
                if (num % 2 == 1)
                {
                    // Replace with count 1 starting at the last quote doubles only that final
                    // quote.
                    int nLastIndex = sTemp.LastIndexOf("'");
                    sTemp = reg0.Replace(sTemp, "''", 1, nLastIndex);
                }

                return sTemp;
            }
            catch (Exception)
            {
                // A null return becomes the value stored for the key, and therefore the value used
                // when that placeholder is substituted.
                return null;
            }

        }

    }
}
