// SQL Server 替身（stubs/SqlServer）：本机没有 SQL Server，这个小服务在 127.0.0.1 上说 TDS 7.4，
// 把 SqlClient 发来的每条语句改写成 SQLite 能执行的形式，交给 Microsoft.Data.Sqlite 执行。
// 用法：dotnet SqlServer.dll --port <端口> --database <SQLite 文件> --schema <T-SQL 表结构脚本>
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
    /// <summary>
    /// 入口：读取参数，载入表结构，在 127.0.0.1 上监听，每个连接一个线程
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            int port = 0;
            string database = null;
            string schema = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port":
                        int.TryParse(args[i + 1], out port);
                        break;
                    case "--database":
                        database = args[i + 1];
                        break;
                    case "--schema":
                        schema = args[i + 1];
                        break;
                }
            }
            if (port <= 0 || database == null || schema == null)
            {
                Console.Error.WriteLine("用法: dotnet SqlServer.dll --port <端口> --database <SQLite 文件> --schema <T-SQL 文件>");
                return 2;
            }

            // varchar 参数按排序规则的代码页解码（936、1252 等）
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            string connectionString = new SqliteConnectionStringBuilder { DataSource = database }.ToString();
            try
            {
                SqliteExecutor.LoadSchema(connectionString, File.ReadAllText(schema));
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("载入表结构失败: " + ex.Message);
                return 1;
            }

            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening");
            Console.Out.Flush();

            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread thread = new Thread(() => new TdsSession(client, connectionString).Run());
                thread.IsBackground = true;
                thread.Start();
            }
        }
    }
}
