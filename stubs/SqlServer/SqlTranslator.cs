// SQL Server 替身（stubs/SqlServer）：把项目发出的 T-SQL 改写成 SQLite 能执行的语句。
// 只改写项目用到的形式：TOP n、@@IDENTITY、表结构里的 IDENTITY 列与 SQLite 不认的类型写法。
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServer
{
    /// <summary>
    /// T-SQL 到 SQLite 的改写
    /// </summary>
    internal static class SqlTranslator
    {
        private static readonly Regex s_Top = new Regex(@"\bSELECT(\s+DISTINCT)?\s+TOP\s*(?:\(\s*(?<n>\d+)\s*\)|(?<n>\d+))", RegexOptions.IgnoreCase);
        private static readonly Regex s_Identity = new Regex(@"@@IDENTITY\b", RegexOptions.IgnoreCase);
        private static readonly Regex s_Parameter = new Regex(@"(?<!@)@[A-Za-z_#$][\w#$]*");
        private static readonly Regex s_CreateTable = new Regex(@"^CREATE\s+TABLE\s+(?<name>(\[[^\]]+\]|[\w.]+)(\.(\[[^\]]+\]|\w+))?)\s*\(", RegexOptions.IgnoreCase);
        private static readonly Regex s_CreateIndex = new Regex(@"^CREATE\s+(UNIQUE\s+)?((NON)?CLUSTERED\s+)?INDEX\s+", RegexOptions.IgnoreCase);
        private static readonly Regex s_Schema = new Regex(@"(\[dbo\]|\bdbo)\.", RegexOptions.IgnoreCase);
        private static readonly Regex s_Max = new Regex(@"\(\s*max\s*\)", RegexOptions.IgnoreCase);
        private static readonly Regex s_GetDate = new Regex(@"\bgetdate\s*\(\s*\)", RegexOptions.IgnoreCase);
        private static readonly Regex s_Clustered = new Regex(@"\b(NON)?CLUSTERED\b", RegexOptions.IgnoreCase);
        private static readonly Regex s_Collate = new Regex(@"\bCOLLATE\s+\w+", RegexOptions.IgnoreCase);
        private static readonly Regex s_Storage = new Regex(@"\bWITH\s*\([^)]*\)|\b(TEXTIMAGE_)?ON\s+(\[PRIMARY\]|PRIMARY\b)", RegexOptions.IgnoreCase);
        private static readonly Regex s_PrimaryKey = new Regex(@"\bPRIMARY\s+KEY\b", RegexOptions.IgnoreCase);
        private static readonly Regex s_FirstName = new Regex(@"^\s*(\[[^\]]+\]|""[^""]+""|\w+)");

        /// <summary>
        /// getdate() 的 SQLite 写法：与参数里的 datetime 同一文本格式
        /// </summary>
        private const string Now = "strftime('%Y-%m-%d %H:%M:%f','now','localtime')";

        #region 切分

        /// <summary>
        /// 把 T-SQL 文本切成语句：分号与单独一行的 GO 分隔；字符串、[标识符] 里的分号不算，注释去掉
        /// </summary>
        public static List<string> SplitStatements(string text)
        {
            List<string> list = new List<string>();
            StringBuilder current = new StringBuilder();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                char next = i + 1 < text.Length ? text[i + 1] : '\0';
                if (i == 0 || text[i - 1] == '\n')
                {
                    int eol = text.IndexOf('\n', i);
                    string line = eol < 0 ? text.Substring(i) : text.Substring(i, eol - i);
                    if (line.Trim().Equals("GO", StringComparison.OrdinalIgnoreCase))
                    {
                        Flush(list, current);
                        i = eol < 0 ? text.Length : eol + 1;
                        continue;
                    }
                }
                if (c == '\'' || c == '"' || c == '[')
                {
                    int end = SkipQuoted(text, i);
                    current.Append(text, i, end - i);
                    i = end;
                }
                else if (c == '-' && next == '-')
                {
                    while (i < text.Length && text[i] != '\n')
                    {
                        i++;
                    }
                }
                else if (c == '/' && next == '*')
                {
                    int end = text.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? text.Length : end + 2;
                    current.Append(' ');
                }
                else if (c == ';')
                {
                    Flush(list, current);
                    i++;
                }
                else
                {
                    current.Append(c);
                    i++;
                }
            }
            Flush(list, current);
            return list;
        }

        private static void Flush(List<string> list, StringBuilder current)
        {
            string statement = current.ToString().Trim();
            if (statement.Length > 0)
            {
                list.Add(statement);
            }
            current.Clear();
        }

        /// <summary>
        /// 跳过从 start 开始的 '…'、"…" 或 […]（成对的结束符算转义），返回其后的位置
        /// </summary>
        private static int SkipQuoted(string text, int start)
        {
            char close = text[start] == '[' ? ']' : text[start];
            int i = start + 1;
            while (i < text.Length)
            {
                if (text[i] == close)
                {
                    if (i + 1 < text.Length && text[i + 1] == close)
                    {
                        i += 2;
                        continue;
                    }
                    return i + 1;
                }
                i++;
            }
            return text.Length;
        }

        /// <summary>
        /// 只对字符串常量以外的部分做改写
        /// </summary>
        private static string MapCode(string sql, Func<string, string> map)
        {
            StringBuilder result = new StringBuilder();
            int start = 0;
            int i = 0;
            while (i < sql.Length)
            {
                if (sql[i] == '\'')
                {
                    result.Append(map(sql.Substring(start, i - start)));
                    int end = SkipQuoted(sql, i);
                    result.Append(sql, i, end - i);
                    start = i = end;
                }
                else
                {
                    i++;
                }
            }
            result.Append(map(sql.Substring(start)));
            return result.ToString();
        }

        #endregion

        #region 语句

        /// <summary>
        /// 第一个词（大写）
        /// </summary>
        public static string FirstWord(string statement)
        {
            Match m = Regex.Match(statement, @"^\s*(\w+)");
            return m.Success ? m.Groups[1].Value.ToUpperInvariant() : string.Empty;
        }

        /// <summary>
        /// 改写一条语句：SELECT TOP n 成为 LIMIT n，@@IDENTITY 成为 last_insert_rowid()
        /// </summary>
        public static string TranslateStatement(string statement)
        {
            string top = null;
            string sql = MapCode(statement, code =>
            {
                code = s_Identity.Replace(code, "last_insert_rowid()");
                if (top == null)
                {
                    code = s_Top.Replace(code, m =>
                    {
                        top = m.Groups["n"].Value;
                        return "SELECT" + m.Groups[1].Value;
                    }, 1);
                }
                return code;
            });
            // Only the first SELECT TOP loses its TOP, and LIMIT is appended to the end of the
            // whole statement. In SQL Server, TOP limits the SELECT it appears in, so a TOP inside
            // a subquery limits the outer result here instead.
            return top == null ? sql : sql.TrimEnd() + " LIMIT " + top;
        }

        /// <summary>
        /// 语句里（字符串常量以外）用到的参数名，按出现顺序不重复
        /// </summary>
        public static List<string> FindParameters(string sql)
        {
            List<string> names = new List<string>();
            MapCode(sql, code =>
            {
                foreach (Match m in s_Parameter.Matches(code))
                {
                    if (!names.Contains(m.Value))
                    {
                        names.Add(m.Value);
                    }
                }
                return code;
            });
            return names;
        }

        /// <summary>
        /// sp_executesql 的参数声明（"@ID int,@Name nvarchar(256)"）里的参数名，按顺序
        /// </summary>
        public static List<string> DeclaredNames(string declaration)
        {
            List<string> names = new List<string>();
            if (declaration != null)
            {
                foreach (string item in SplitTopLevel(declaration))
                {
                    Match m = Regex.Match(item, @"^\s*(@[\w#$]+)");
                    if (m.Success)
                    {
                        names.Add(m.Groups[1].Value);
                    }
                }
            }
            return names;
        }

        #endregion

        #region 表结构

        /// <summary>
        /// 改写表结构脚本里的一条语句；SET、USE 返回 null（跳过）。
        /// CREATE TABLE/INDEX 加 IF NOT EXISTS（已有的表跳过），IDENTITY 列成为 INTEGER PRIMARY KEY AUTOINCREMENT
        /// </summary>
        public static string TranslateSchema(string statement)
        {
            string word = FirstWord(statement);
            if (word == "SET" || word == "USE")
            {
                return null;
            }
            string sql = MapCode(statement, code =>
            {
                code = s_Schema.Replace(code, string.Empty);
                code = s_Max.Replace(code, string.Empty);
                // getdate() becomes a local-time text value in the same format as datetime
                // parameters, not a SQL Server datetime value.
                code = s_GetDate.Replace(code, Now);
                // COLLATE clauses are dropped, so SQLite compares with its own default collation
                // instead of the named one.
                code = s_Collate.Replace(code, string.Empty);
                return code;
            });
            Match table = s_CreateTable.Match(sql);
            if (table.Success)
            {
                return TranslateCreateTable(sql, table);
            }
            Match index = s_CreateIndex.Match(sql);
            if (index.Success)
            {
                // The CLUSTERED/NONCLUSTERED choice is dropped. IF NOT EXISTS skips an index name
                // that already exists, where SQL Server reports an error.
                return "CREATE " + index.Groups[1].Value + "INDEX IF NOT EXISTS " + s_Storage.Replace(sql.Substring(index.Length), string.Empty);
            }
            return sql;
        }

        private static string TranslateCreateTable(string sql, Match table)
        {
            int open = table.Index + table.Length - 1;
            int close = MatchingParen(sql, open);
            List<string> items = SplitTopLevel(sql.Substring(open + 1, close - open - 1));

            string identity = null;
            foreach (string item in items)
            {
                if (Regex.IsMatch(item, @"\bIDENTITY\b", RegexOptions.IgnoreCase))
                {
                    identity = s_FirstName.Match(item).Groups[1].Value;
                }
            }

            List<string> result = new List<string>();
            foreach (string raw in items)
            {
                string item = s_Storage.Replace(s_Clustered.Replace(raw, string.Empty), string.Empty).Trim();
                string first = FirstWord(item);
                bool constraint = first == "CONSTRAINT" || first == "PRIMARY" || first == "UNIQUE" || first == "FOREIGN" || first == "CHECK";
                if (identity != null && !constraint && s_FirstName.Match(item).Groups[1].Value == identity)
                {
                    // SQLite 的自增列只能是 INTEGER PRIMARY KEY
                    result.Add(identity + " INTEGER PRIMARY KEY AUTOINCREMENT");
                    continue;
                }
                if (identity != null && s_PrimaryKey.IsMatch(item))
                {
                    Match keys = Regex.Match(item, @"PRIMARY\s+KEY\s*\((?<cols>[^)]*)\)", RegexOptions.IgnoreCase);
                    if (keys.Success && NameOnly(keys.Groups["cols"].Value) == NameOnly(identity))
                    {
                        // 主键就是自增列：上面已经声明
                        continue;
                    }
                    // A primary key that is not the identity column becomes UNIQUE. Unlike SQL
                    // Server's primary key, this does not force its columns to be NOT NULL.
                    item = s_PrimaryKey.Replace(item, "UNIQUE");
                }
                result.Add(item);
            }
            // An existing table is left as it is, with no error and no change to its columns,
            // whereas SQL Server's CREATE TABLE fails when the table exists.
            return "CREATE TABLE IF NOT EXISTS " + table.Groups["name"].Value + " (\n    " + string.Join(",\n    ", result) + "\n)";
        }

        private static string NameOnly(string column)
        {
            return Regex.Replace(column, @"\b(ASC|DESC)\b|[\[\]\s""]", string.Empty, RegexOptions.IgnoreCase).ToUpperInvariant();
        }

        private static int MatchingParen(string sql, int open)
        {
            int depth = 0;
            for (int i = open; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'' || c == '"' || c == '[')
                {
                    i = SkipQuoted(sql, i) - 1;
                }
                else if (c == '(')
                {
                    depth++;
                }
                else if (c == ')' && --depth == 0)
                {
                    return i;
                }
            }
            throw new FormatException("括号不成对: " + sql);
        }

        /// <summary>
        /// 按最外层的逗号切分（括号、字符串里的逗号不算）
        /// </summary>
        private static List<string> SplitTopLevel(string text)
        {
            List<string> items = new List<string>();
            int depth = 0;
            int start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\'' || c == '"' || c == '[')
                {
                    i = SkipQuoted(text, i) - 1;
                }
                else if (c == '(')
                {
                    depth++;
                }
                else if (c == ')')
                {
                    depth--;
                }
                else if (c == ',' && depth == 0)
                {
                    items.Add(text.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            if (text.Substring(start).Trim().Length > 0)
            {
                items.Add(text.Substring(start).Trim());
            }
            return items;
        }

        #endregion
    }
}
