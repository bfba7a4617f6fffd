/*
 * Runs SQL against the slide store over OleDb. Each call builds its command through
 * PrepareCommand, which opens the connection if needed and attaches the parameters, then runs it
 * and clears the parameters. Most methods open a connection from ConnectionStringDSStore and
 * dispose it before returning. ExecuteReader instead leaves the connection open inside the
 * returned reader, so the caller must close that reader. Exists builds on ExecuteScalar for count
 * queries.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.OleDb;

namespace DSCommon
{
    /// <summary>
    /// OleDb（Access）数据库访问的辅助类
    /// </summary>
    internal static class OleDbHelper
    {
        /// <summary>
        /// Null means configuration has not been read yet, so the first get caches the DSStore
        /// entry, and assigning null makes the next get read it again.
        /// </summary>
        private static string m_ConnectionStringDSStore;

        /// <summary>
        /// 幻灯片库的连接字符串：默认取配置文件 connectionStrings 的 DSStore，可由程序替换
        /// </summary>
        public static string ConnectionStringDSStore
        {
            get
            {
                if (m_ConnectionStringDSStore == null)
                {
                    ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["DSStore"];
                    // When the DSStore entry is missing, the empty string is cached, so later gets
                    // do not look at configuration again.
                    m_ConnectionStringDSStore = settings != null ? settings.ConnectionString : string.Empty;
                }
                return m_ConnectionStringDSStore;
            }
            set { m_ConnectionStringDSStore = value; }
        }

        /// <summary>
        /// 执行 SQL，返回受影响的行数
        /// </summary>
        public static int ExecuteNonQuery(string sql, params OleDbParameter[] parameters)
        {
            using (OleDbConnection conn = new OleDbConnection(ConnectionStringDSStore))
            {
                OleDbCommand cmd = PrepareCommand(conn, CommandType.Text, sql, parameters);
                int rows = cmd.ExecuteNonQuery();
                // Detaches the caller's parameters, because an OleDbParameter can sit in only one
                // parameter collection and could not be passed to another command otherwise.
                cmd.Parameters.Clear();
                return rows;
            }
        }

        /// <summary>
        /// 执行插入语句，返回新记录的自动编号（同一连接上的 @@IDENTITY）
        /// </summary>
        public static int ExecuteIdentity(string sql, params OleDbParameter[] parameters)
        {
            using (OleDbConnection conn = new OleDbConnection(ConnectionStringDSStore))
            {
                OleDbCommand cmd = PrepareCommand(conn, CommandType.Text, sql, parameters);
                cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();

                // Reuses the same command and still-open connection, because @@IDENTITY is scoped
                // to the connection and a fresh one would not see this insert.
                cmd.CommandText = "SELECT @@IDENTITY";
                return DBHelper.GetInt(cmd.ExecuteScalar());
            }
        }

        /// <summary>
        /// 执行 SQL，返回第一行第一列
        /// </summary>
        public static object ExecuteScalar(string sql, params OleDbParameter[] parameters)
        {
            using (OleDbConnection conn = new OleDbConnection(ConnectionStringDSStore))
            {
                // The overload opens the connection through PrepareCommand, and the using block
                // closes it after the scalar is read.
                return ExecuteScalar(conn, CommandType.Text, sql, parameters);
            }
        }

        /// <summary>
        /// 在给定的连接上执行命令，返回第一行第一列
        /// </summary>
        public static object ExecuteScalar(OleDbConnection conn, CommandType cmdType, string cmdText, params OleDbParameter[] parameters)
        {
            OleDbCommand cmd = PrepareCommand(conn, cmdType, cmdText, parameters);
            object val = cmd.ExecuteScalar();
            cmd.Parameters.Clear();
            return val;
        }

        /// <summary>
        /// 执行查询，返回 OleDbDataReader（关闭读取器即关闭连接）
        /// </summary>
        public static OleDbDataReader ExecuteReader(string sql, params OleDbParameter[] parameters)
        {
            return ExecuteReader(ConnectionStringDSStore, CommandType.Text, sql, parameters);
        }

        /// <summary>
        /// 以给定的连接字符串执行查询，返回 OleDbDataReader（关闭读取器即关闭连接）
        /// </summary>
        public static OleDbDataReader ExecuteReader(string connectionString, CommandType cmdType, string cmdText, params OleDbParameter[] parameters)
        {
            OleDbConnection conn = new OleDbConnection(connectionString);
            try
            {
                OleDbCommand cmd = PrepareCommand(conn, cmdType, cmdText, parameters);
                // There is no using block here, because disposing would close the connection
                // before the caller reads; CloseConnection makes closing the reader close the
                // connection.
                OleDbDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                cmd.Parameters.Clear();
                return reader;
            }
            catch
            {
                // No reader owns the connection after a failed open or execute, so it is closed
                // here before rethrowing.
                conn.Close();
                throw;
            }
        }

        /// <summary>
        /// 计数查询（select count）的结果是否大于 0
        /// </summary>
        public static bool Exists(string sql, params OleDbParameter[] parameters)
        {
            object obj = ExecuteScalar(sql, parameters);
            // A missing row or DBNull counts as false; a count of 3 gives true and 0 gives false.
            return obj != null && obj != DBNull.Value && Convert.ToInt32(obj) > 0;
        }

        private static OleDbCommand PrepareCommand(OleDbConnection conn, CommandType cmdType, string cmdText, OleDbParameter[] parameters)
        {
            // A connection that is already open is reused as is, and one opened here stays open
            // for the caller to close.
            if (conn.State != ConnectionState.Open)
                conn.Open();

            OleDbCommand cmd = new OleDbCommand(cmdText, conn);
            cmd.CommandType = cmdType;
            // An empty params list arrives as an empty array; null only comes from an explicit
            // null argument.
            if (parameters != null)
            {
                foreach (OleDbParameter parm in parameters)
                    cmd.Parameters.Add(parm);
            }
            return cmd;
        }
    }
}
