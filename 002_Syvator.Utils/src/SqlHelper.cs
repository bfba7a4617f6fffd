/*
 * Wraps ADO.NET calls against one SQL Server database whose connection string is read lazily from
 * the DSStore connectionStrings entry and can be replaced in code. Every helper goes through
 * PrepareCommand, which opens the connection when needed, creates a command of the given type and
 * attaches the parameters. ExecuteNonQuery and the string-based ExecuteScalar open and dispose
 * their own connection. The ExecuteScalar overload that takes a connection leaves it open for the
 * caller. ExecuteReader hands its connection to the returned reader, which closes it when the
 * reader is closed.
 */
namespace Syvator.Utils {
    using System;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// Sql Helper class
    /// </summary>
    public class SqlHelper {
        /// <summary>
        /// Null means not yet loaded; after the first read it holds the configured value, or an
        /// empty string if the entry is missing, and the configuration is not read again.
        /// </summary>
        private static string m_ConnectionStringDSStore;

        /// <summary>
        /// 幻灯片库的连接字符串：默认取配置文件 connectionStrings 的 DSStore，可由程序替换
        /// </summary>
        public static string ConnectionStringDSStore {
            get {
                if (m_ConnectionStringDSStore == null) {
                    ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["DSStore"];
                    m_ConnectionStringDSStore = settings != null ? settings.ConnectionString : string.Empty;
                }
                return m_ConnectionStringDSStore;
            }
            // Assigning null makes the next get reload the value from configuration.
            set { m_ConnectionStringDSStore = value; }
        }

        /// <summary>
        /// Doubles single quotes for text that is concatenated into SQL, e.g. O'Brien becomes
        /// O''Brien; null and empty input are returned unchanged.
        /// </summary>
        public static string SafeParameter(string value) {
            if (string.IsNullOrEmpty(value)) {
                return value;
            }
            return value.Replace("'", "''");
        }

        /// <summary>
        /// 在幻灯片库执行 SQL，返回受影响的行数
        /// </summary>
        public static int ExecuteNonQuery(string sql, params SqlParameter[] parameters) {
            using (SqlConnection connection = new SqlConnection(ConnectionStringDSStore)) {
                SqlCommand cmd = PrepareCommand(connection, CommandType.Text, sql, parameters);
                int rows = cmd.ExecuteNonQuery();
                // Detaching the parameters lets the same SqlParameter objects be added to another
                // command; a parameter already in one collection cannot be added to a second one.
                cmd.Parameters.Clear();
                return rows;
            }
        }

        /// <summary>
        /// 在幻灯片库执行 SQL，返回第一行第一列
        /// </summary>
        public static object ExecuteScalar(string sql, params SqlParameter[] parameters) {
            using (SqlConnection connection = new SqlConnection(ConnectionStringDSStore)) {
                // The connection is disposed as soon as the scalar value has been read.
                return ExecuteScalar(connection, CommandType.Text, sql, parameters);
            }
        }

        /// <summary>
        /// 在给定的连接上执行命令，返回第一行第一列
        /// </summary>
        public static object ExecuteScalar(SqlConnection connection, CommandType cmdType, string cmdText, params SqlParameter[] parameters) {
            // PrepareCommand opens the connection if it is closed and nothing here closes it, so
            // the caller owns the connection.
            SqlCommand cmd = PrepareCommand(connection, cmdType, cmdText, parameters);
            object val = cmd.ExecuteScalar();
            cmd.Parameters.Clear();
            return val;
        }

        /// <summary>
        /// 在幻灯片库执行查询，返回 SqlDataReader（关闭读取器即关闭连接）
        /// </summary>
        public static SqlDataReader ExecuteReader(string sql, params SqlParameter[] parameters) {
            return ExecuteReader(ConnectionStringDSStore, CommandType.Text, sql, parameters);
        }

        /// <summary>
        /// 以给定的连接字符串执行查询，返回 SqlDataReader（关闭读取器即关闭连接）
        /// </summary>
        public static SqlDataReader ExecuteReader(string connectionString, CommandType cmdType, string cmdText, params SqlParameter[] parameters) {
            // No using block, because the reader must keep the connection open;
            // CommandBehavior.CloseConnection closes it when the reader is closed, and the catch
            // below closes it if anything fails before the reader is returned.
            SqlConnection connection = new SqlConnection(connectionString);
            try {
                SqlCommand cmd = PrepareCommand(connection, cmdType, cmdText, parameters);
                SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                cmd.Parameters.Clear();
                return reader;
            }
            catch {
                connection.Close();
                throw;
            }
        }

        /// <summary>
        /// 计数查询（select count）的结果是否大于 0
        /// </summary>
        public static bool Exists(string sql, params SqlParameter[] parameters) {
            object obj = ExecuteScalar(sql, parameters);
            // No rows (null) or a NULL value give false; a value that cannot be converted to Int32
            // throws.
            return obj != null && obj != DBNull.Value && Convert.ToInt32(obj) > 0;
        }

        /// <summary>
        /// Callers pass either a fresh connection or one they own; an already open connection is
        /// reused as is.
        /// </summary>
        private static SqlCommand PrepareCommand(SqlConnection connection, CommandType cmdType, string cmdText, SqlParameter[] parameters) {
            if (connection.State != ConnectionState.Open) {
                connection.Open();
            }
            SqlCommand cmd = new SqlCommand(cmdText, connection);
            cmd.CommandType = cmdType;
            if (parameters != null) {
                foreach (SqlParameter parm in parameters) {
                    cmd.Parameters.Add(parm);
                }
            }
            return cmd;
        }
    }
}
