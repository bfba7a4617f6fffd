/*
 * Converts between .NET values and database values that may be DBNull. SetParmValue turns null
 * into DBNull.Value for command parameters. Each getter maps null or DBNull to a fixed default (0,
 * null, DateTime.MinValue, false), or to null in the nullable variants, and otherwise converts
 * with Convert.
 */
using System;

namespace DSCommon
{
    /// <summary>
    /// 数据访问的辅助方法：参数取值与读取字段（均可处理 DBNull）
    /// </summary>
    internal static class DBHelper
    {
        /// <summary>
        /// 参数值：null 转为 DBNull.Value
        /// </summary>
        public static object SetParmValue(object value)
        {
            return value ?? DBNull.Value;
        }

        /// <summary>
        /// 是否为空值（null 或 DBNull）
        /// </summary>
        private static bool IsNull(object obj)
        {
            return obj == null || obj == DBNull.Value;
        }

        public static int GetInt(object obj)
        {
            // Convert.ToInt32 rounds fractional values to even, so 2.5 gives 2 and 3.5 gives 4;
            // text that is not a number throws FormatException.
            return IsNull(obj) ? 0 : Convert.ToInt32(obj);
        }

        public static int? GetNullableInt(object obj)
        {
            return IsNull(obj) ? (int?)null : Convert.ToInt32(obj);
        }

        public static long GetLong(object obj)
        {
            return IsNull(obj) ? 0L : Convert.ToInt64(obj);
        }

        public static string GetString(object obj)
        {
            return IsNull(obj) ? null : obj.ToString();
        }

        public static DateTime GetDateTime(object obj)
        {
            // A null field and a stored DateTime.MinValue both come back as MinValue; use
            // GetNullableDateTime when the two must be told apart.
            return IsNull(obj) ? DateTime.MinValue : Convert.ToDateTime(obj);
        }

        public static DateTime? GetNullableDateTime(object obj)
        {
            return IsNull(obj) ? (DateTime?)null : Convert.ToDateTime(obj);
        }

        public static decimal GetDecimal(object obj)
        {
            return IsNull(obj) ? 0m : Convert.ToDecimal(obj);
        }

        public static bool GetBool(object obj)
        {
            // The && short-circuits, so Convert.ToBoolean never sees null or DBNull; non-zero
            // numbers and the text "True" give true.
            return !IsNull(obj) && Convert.ToBoolean(obj);
        }
    }
}
