// SQL Server 替身（stubs/SqlServer）：在 SQLite 上执行改写后的语句，
// 把结果整理成 TDS 的列类型与值（列类型取表结构声明的类型，表达式列按值推断）。
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
    /// <summary>
    /// 结果列在 TDS 里的类型
    /// </summary>
    internal enum ColumnKind
    {
        TinyInt,
        SmallInt,
        Int,
        BigInt,
        Bit,
        Real,
        Float,
        Decimal,
        DateTime,
        NVarChar,
        VarBinary
    }

    /// <summary>
    /// 结果集的一列
    /// </summary>
    internal sealed class ResultColumn
    {
        public string Name;
        public ColumnKind Kind;
        /// <summary>
        /// decimal 的小数位数
        /// </summary>
        public byte Scale;
        /// <summary>
        /// nvarchar(max)/varbinary(max)：值按 PLP 分块发送
        /// </summary>
        public bool Max;
    }

    /// <summary>
    /// 一条语句的结果：有结果集时 Columns 不为 null；否则 RowCount 为受影响的行数
    /// </summary>
    internal sealed class StatementResult
    {
        public List<ResultColumn> Columns;
        public List<object[]> Rows;
        public long RowCount;
        /// <summary>
        /// TDS 的 CurCmd：SELECT 0xC1、INSERT 0xC3、DELETE 0xC4、UPDATE 0xC5，其余 0
        /// </summary>
        public ushort Command;
    }

    /// <summary>
    /// 以 SQL Server 的错误号、级别报告的错误
    /// </summary>
    internal sealed class SqlServerException : Exception
    {
        public SqlServerException(int number, string message) : base(message)
        {
            Number = number;
        }

        public int Number { get; private set; }
    }

    /// <summary>
    /// 一个 TDS 连接对应的 SQLite 连接（@@IDENTITY 即本连接的 last_insert_rowid()）
    /// </summary>
    internal sealed class SqliteExecutor : IDisposable
    {
        private readonly SqliteConnection m_Connection;

        public SqliteExecutor(string connectionString)
        {
            m_Connection = new SqliteConnection(connectionString);
            m_Connection.Open();
        }

        public void Dispose()
        {
            m_Connection.Dispose();
        }

        /// <summary>
        /// 载入 T-SQL 表结构脚本：已有的表跳过
        /// </summary>
        public static void LoadSchema(string connectionString, string script)
        {
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {
                connection.Open();
                foreach (string statement in SqlTranslator.SplitStatements(script))
                {
                    string sql = SqlTranslator.TranslateSchema(statement);
                    if (sql == null)
                    {
                        continue;
                    }
                    using (SqliteCommand cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = sql;
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// 执行一条 T-SQL 语句；parameters 为 sp_executesql 传来的参数（名字不分大小写）
        /// </summary>
        public StatementResult Execute(string statement, IDictionary<string, object> parameters)
        {
            StatementResult result = new StatementResult();
            switch (SqlTranslator.FirstWord(statement))
            {
                case "SET":
                    // SET NOCOUNT 之类的会话选项：SQLite 没有，什么也不做
                    return result;
                case "SELECT":
                    result.Command = 0xC1;
                    break;
                case "INSERT":
                    result.Command = 0xC3;
                    break;
                case "DELETE":
                    result.Command = 0xC4;
                    break;
                case "UPDATE":
                    result.Command = 0xC5;
                    break;
            }

            string sql = SqlTranslator.TranslateStatement(statement);
            using (SqliteCommand cmd = m_Connection.CreateCommand())
            {
                cmd.CommandText = sql;
                foreach (string name in SqlTranslator.FindParameters(sql))
                {
                    object value;
                    if (parameters == null || !parameters.TryGetValue(name, out value))
                    {
                        throw new SqlServerException(137, "必须声明标量变量 \"" + name + "\"。");
                    }
                    cmd.Parameters.AddWithValue(name, ToSqlite(value));
                }
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.FieldCount == 0)
                    {
                        result.RowCount = reader.RecordsAffected;
                        return result;
                    }
                    ReadResultSet(reader, result);
                    return result;
                }
            }
        }

        /// <summary>
        /// 参数值的 SQLite 写法：bit 为 0/1，decimal 为浮点，datetime 为与 getdate() 同格式的文本
        /// </summary>
        private static object ToSqlite(object value)
        {
            if (value == null)
            {
                return DBNull.Value;
            }
            if (value is bool)
            {
                return (bool)value ? 1L : 0L;
            }
            if (value is decimal)
            {
                // Decimal parameters become double, so values with more significant digits than a
                // double holds lose precision, unlike SQL Server's exact decimal.
                return (double)(decimal)value;
            }
            if (value is float)
            {
                return (double)(float)value;
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            }
            return value;
        }

        #region 结果集

        private static void ReadResultSet(SqliteDataReader reader, StatementResult result)
        {
            int count = reader.FieldCount;
            List<object[]> raw = new List<object[]>();
            string[] declared = new string[count];
            while (reader.Read())
            {
                object[] row = new object[count];
                for (int i = 0; i < count; i++)
                {
                    row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                    if (raw.Count == 0)
                    {
                        declared[i] = reader.GetDataTypeName(i);
                    }
                }
                raw.Add(row);
            }
            if (raw.Count == 0)
            {
                for (int i = 0; i < count; i++)
                {
                    try
                    {
                        declared[i] = reader.GetDataTypeName(i);
                    }
                    catch (InvalidOperationException)
                    {
                        // 没有行时表达式列没有类型：按 int 发送
                    }
                }
            }

            result.Columns = new List<ResultColumn>();
            for (int i = 0; i < count; i++)
            {
                ResultColumn column = new ResultColumn();
                column.Name = reader.GetName(i);
                if (column.Name.Length > 128)
                {
                    column.Name = column.Name.Substring(0, 128);
                }
                // The reported type can depend on the returned values, since SQLite does not
                // enforce declared types. SQL Server always reports the column's declared type.
                column.Kind = KindOf(declared[i], raw, i);
                result.Columns.Add(column);
            }

            result.Rows = new List<object[]>();
            foreach (object[] row in raw)
            {
                for (int i = 0; i < count; i++)
                {
                    row[i] = Normalize(row[i], result.Columns[i].Kind);
                }
                result.Rows.Add(row);
            }
            result.RowCount = result.Rows.Count;

            for (int i = 0; i < count; i++)
            {
                Widen(result.Columns[i], result.Rows, i);
            }
        }

        /// <summary>
        /// 列类型：表结构里声明的类型；表达式列（SQLite 只给出存储类）按各行的值推断
        /// </summary>
        private static ColumnKind KindOf(string declared, List<object[]> rows, int index)
        {
            switch ((declared ?? string.Empty).Trim('[', ']', '"').ToLowerInvariant())
            {
                case "tinyint":
                    return ColumnKind.TinyInt;
                case "smallint":
                    return ColumnKind.SmallInt;
                case "int":
                    return ColumnKind.Int;
                case "bigint":
                    return ColumnKind.BigInt;
                case "bit":
                    return ColumnKind.Bit;
                case "real":
                    return declared == "REAL" ? Infer(rows, index) : ColumnKind.Real;
                case "float":
                case "double":
                    return ColumnKind.Float;
                case "decimal":
                case "numeric":
                case "money":
                case "smallmoney":
                    return ColumnKind.Decimal;
                case "datetime":
                case "smalldatetime":
                case "datetime2":
                case "date":
                    return ColumnKind.DateTime;
                case "char":
                case "varchar":
                case "nchar":
                case "nvarchar":
                case "ntext":
                case "uniqueidentifier":
                    return ColumnKind.NVarChar;
                case "binary":
                case "varbinary":
                case "image":
                    return ColumnKind.VarBinary;
                default:
                    // INTEGER、TEXT、BLOB 与没有声明类型的列
                    return Infer(rows, index);
            }
        }

        private static ColumnKind Infer(List<object[]> rows, int index)
        {
            // An expression column holding both integers and text is reported as nvarchar. In SQL
            // Server the expression's own type decides this, not the values in the rows.
            ColumnKind kind = ColumnKind.Int;
            foreach (object[] row in rows)
            {
                object value = row[index];
                if (value is byte[])
                {
                    return ColumnKind.VarBinary;
                }
                if (value is string)
                {
                    kind = ColumnKind.NVarChar;
                }
                else if (value is double && kind == ColumnKind.Int)
                {
                    kind = ColumnKind.Float;
                }
            }
            return kind;
        }

        /// <summary>
        /// 把 SQLite 的值（long、double、string、byte[]）转成列类型的 .NET 值
        /// </summary>
        private static object Normalize(object value, ColumnKind kind)
        {
            if (value == null)
            {
                return null;
            }
            CultureInfo invariant = CultureInfo.InvariantCulture;
            switch (kind)
            {
                case ColumnKind.TinyInt:
                case ColumnKind.SmallInt:
                case ColumnKind.Int:
                case ColumnKind.BigInt:
                    return Convert.ToInt64(value, invariant);
                case ColumnKind.Bit:
                    string text = value as string;
                    if (text != null)
                    {
                        return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
                    }
                    return Convert.ToDouble(value, invariant) != 0;
                case ColumnKind.Real:
                case ColumnKind.Float:
                    return Convert.ToDouble(value, invariant);
                case ColumnKind.Decimal:
                    return Convert.ToDecimal(value, invariant);
                case ColumnKind.DateTime:
                    if (value is string)
                    {
                        return DateTime.Parse((string)value, invariant);
                    }
                    throw new SqlServerException(241, "从字符串转换日期和/或时间时，转换失败。");
                case ColumnKind.NVarChar:
                    if (value is byte[])
                    {
                        return System.Text.Encoding.UTF8.GetString((byte[])value);
                    }
                    return Convert.ToString(value, invariant);
                default:
                    if (value is byte[])
                    {
                        return value;
                    }
                    return System.Text.Encoding.UTF8.GetBytes(Convert.ToString(value, invariant));
            }
        }

        /// <summary>
        /// 按实际的值放宽列类型：超出 int 的整数用 bigint，长文本、大二进制用 (max)，decimal 取最大的小数位数
        /// </summary>
        private static void Widen(ResultColumn column, List<object[]> rows, int index)
        {
            foreach (object[] row in rows)
            {
                object value = row[index];
                if (value == null)
                {
                    continue;
                }
                switch (column.Kind)
                {
                    case ColumnKind.TinyInt:
                    case ColumnKind.SmallInt:
                    case ColumnKind.Int:
                        long number = (long)value;
                        long min = column.Kind == ColumnKind.TinyInt ? 0 : column.Kind == ColumnKind.SmallInt ? short.MinValue : int.MinValue;
                        long max = column.Kind == ColumnKind.TinyInt ? byte.MaxValue : column.Kind == ColumnKind.SmallInt ? short.MaxValue : int.MaxValue;
                        if (number < min || number > max)
                        {
                            // An int column holding a value beyond int range is reported as
                            // bigint. SQL Server would already have rejected such a value on
                            // insert with an overflow error.
                            column.Kind = ColumnKind.BigInt;
                        }
                        break;
                    case ColumnKind.Decimal:
                        byte scale = (byte)((decimal.GetBits((decimal)value)[3] >> 16) & 0xFF);
                        column.Scale = Math.Max(column.Scale, scale);
                        break;
                    case ColumnKind.NVarChar:
                        column.Max |= ((string)value).Length > 4000;
                        break;
                    case ColumnKind.VarBinary:
                        column.Max |= ((byte[])value).Length > 8000;
                        break;
                }
            }
        }

        #endregion
    }
}
