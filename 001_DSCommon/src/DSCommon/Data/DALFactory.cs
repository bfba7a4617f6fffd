/*
 * Picks the Access (OleDb) or SQL Server data access classes for slides and slide categories
 * according to DbType. DbType is resolved once, on first read, from the appSettings key "DbType"
 * unless a caller sets it first. ConnectionString and both Create methods branch on that same
 * value, so DbType must be settled before the connection string is read or written, or the wrong
 * helper's string is used.
 */
using System;
using System.Configuration;
using Syvator.Utils;

namespace DSCommon
{
    /// <summary>
    /// 数据访问层工厂：按数据库类型创建 Slide 与 SlideCategory 的数据访问类
    /// </summary>
    public static class DALFactory
    {
        /// <summary>
        /// Unknown means "not resolved yet"; assigning Unknown through the setter makes the next
        /// read consult the config file again.
        /// </summary>
        private static DbType m_DbType = DbType.Unknown;

        /// <summary>
        /// 幻灯片库的数据库类型；未指定时读取配置文件 appSettings 的 DbType（默认 SqlServer）
        /// </summary>
        public static DbType DbType
        {
            get
            {
                if (m_DbType == DbType.Unknown)
                {
                    string value = ConfigurationManager.AppSettings["DbType"];
                    // The parse ignores case, so "access" matches Access; a blank or missing key
                    // gives SqlServer, and a name that matches no member makes Enum.Parse throw
                    // ArgumentException.
                    m_DbType = string.IsNullOrEmpty(value) ? DbType.SqlServer : (DbType)Enum.Parse(typeof(DbType), value, true);
                }
                return m_DbType;
            }
            set { m_DbType = value; }
        }

        /// <summary>
        /// 幻灯片库的连接字符串（当前数据库类型的）
        /// </summary>
        public static string ConnectionString
        {
            get { return DbType == DbType.Access ? OleDbHelper.ConnectionStringDSStore : SqlHelper.ConnectionStringDSStore; }
            set
            {
                // Every type other than Access, not only SqlServer, reads and writes SqlHelper's
                // connection string.
                if (DbType == DbType.Access)
                    OleDbHelper.ConnectionStringDSStore = value;
                else
                    SqlHelper.ConnectionStringDSStore = value;
            }
        }

        internal static ISlide CreateSlide()
        {
            if (DbType == DbType.Access)
                return new OleSlide();
            else
                return new SqlSlide();
        }

        internal static ISlideCategory CreateSlideCategory()
        {
            if (DbType == DbType.Access)
                return new OleSlideCategory();
            else
                return new SqlSlideCategory();
        }
    }
}
