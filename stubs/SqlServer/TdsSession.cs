// SQL Server 替身（stubs/SqlServer）：一个客户端连接上的 TDS 对话：
// PRELOGIN（不支持加密）、LOGIN7、SQL 批、RPC sp_executesql、ATTENTION。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;

namespace SqlServer
{
    /// <summary>
    /// 一个 TDS 连接：读出整条消息，交给对应的处理，回一条表格结果消息
    /// </summary>
    internal sealed class TdsSession
    {
        private const byte SqlBatch = 0x01;
        private const byte Rpc = 0x03;
        private const byte Attention = 0x06;
        private const byte Login7 = 0x10;
        private const byte PreLogin = 0x12;
        private const byte TabularResult = 0x04;

        private readonly TcpClient m_Client;
        private readonly string m_ConnectionString;
        private NetworkStream m_Stream;
        private SqliteExecutor m_Executor;
        private int m_PacketSize = 4096;

        public TdsSession(TcpClient client, string connectionString)
        {
            m_Client = client;
            m_ConnectionString = connectionString;
        }

        /// <summary>
        /// 处理消息直到客户端断开
        /// </summary>
        public void Run()
        {
            try
            {
                using (m_Client)
                using (m_Executor = new SqliteExecutor(m_ConnectionString))
                {
                    m_Stream = m_Client.GetStream();
                    byte type;
                    byte[] message;
                    while (ReadMessage(out type, out message))
                    {
                        switch (type)
                        {
                            case PreLogin:
                                // The PRELOGIN request is not parsed, and every connection gets
                                // the same fixed answer, including encryption NOT_SUP; SQL Server
                                // reads the client's options and can negotiate TLS.
                                Send(PreLoginResponse());
                                break;
                            case Login7:
                                Send(LoginResponse(message));
                                break;
                            case SqlBatch:
                                Send(BatchResponse(message));
                                break;
                            case Rpc:
                                Send(RpcResponse(message));
                                break;
                            // The DONE with the attention bit is sent at once, with nothing to
                            // cancel, because each message is answered in full before the next one
                            // is read; SQL Server cancels the running request first.
                            case Attention:
                                TdsWriter attention = new TdsWriter();
                                attention.Done(TdsWriter.DoneToken, TdsWriter.DoneAttention, 0, 0);
                                Send(attention.ToArray());
                                break;
                            default:
                                TdsWriter error = new TdsWriter();
                                // Other message types, such as bulk load or transaction manager
                                // requests, always get this error in this stub, while SQL Server
                                // handles them.
                                error.Error(4002, string.Format(CultureInfo.InvariantCulture, "不支持的 TDS 消息类型 0x{0:X2}。", type));
                                error.Done(TdsWriter.DoneToken, TdsWriter.DoneError, 0, 0);
                                Send(error.ToArray());
                                break;
                        }
                    }
                }
            }
            catch (IOException)
            {
                // 客户端断开
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
        }

        #region 包

        /// <summary>
        /// 读一条消息：8 字节包头（类型、状态、高字节在前的长度……），直到状态带 EOM 的包
        /// </summary>
        private bool ReadMessage(out byte type, out byte[] message)
        {
            type = 0;
            message = null;
            MemoryStream data = new MemoryStream();
            byte[] header = new byte[8];
            while (true)
            {
                if (!ReadFully(header, 8))
                {
                    return false;
                }
                type = header[0];
                int length = (header[2] << 8) | header[3];
                byte[] body = new byte[length - 8];
                if (!ReadFully(body, body.Length))
                {
                    return false;
                }
                data.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0)
                {
                    message = data.ToArray();
                    return true;
                }
            }
        }

        private bool ReadFully(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = m_Stream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        /// <summary>
        /// 按协商的包大小把回应切成表格结果包
        /// </summary>
        private void Send(byte[] payload)
        {
            int room = m_PacketSize - 8;
            int offset = 0;
            byte packetId = 1;
            do
            {
                int count = Math.Min(room, payload.Length - offset);
                bool last = offset + count == payload.Length;
                byte[] packet = new byte[count + 8];
                packet[0] = TabularResult;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((count + 8) >> 8);
                packet[3] = (byte)(count + 8);
                // The SPID field holds the same value for every connection here, while SQL Server
                // writes each session's own id.
                packet[5] = 0x34;
                packet[6] = packetId++;
                Buffer.BlockCopy(payload, offset, packet, 8, count);
                m_Stream.Write(packet, 0, packet.Length);
                offset += count;
            }
            while (offset < payload.Length);
        }

        #endregion

        #region 登录

        /// <summary>
        /// PRELOGIN 回应：版本 11.0，加密 NOT_SUP，实例 OK，无 MARS
        /// </summary>
        private static byte[] PreLoginResponse()
        {
            byte[][] options =
            {
                new byte[] { 11, 0, 0, 0, 0, 0 }, // VERSION
                new byte[] { 2 },                 // ENCRYPTION: NOT_SUP
                new byte[] { 0 },                 // INSTOPT
                new byte[0],                      // THREADID
                new byte[] { 0 }                  // MARS
            };
            MemoryStream data = new MemoryStream();
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                data.WriteByte((byte)i);
                data.WriteByte((byte)(offset >> 8));
                data.WriteByte((byte)offset);
                data.WriteByte((byte)(options[i].Length >> 8));
                data.WriteByte((byte)options[i].Length);
                offset += options[i].Length;
            }
            data.WriteByte(0xFF);
            foreach (byte[] option in options)
            {
                data.Write(option, 0, option.Length);
            }
            return data.ToArray();
        }

        /// <summary>
        /// LOGIN7：不验证用户与密码；回数据库、排序规则、包大小的 ENVCHANGE 与 LOGINACK
        /// </summary>
        private byte[] LoginResponse(byte[] message)
        {
            // User name and password are never read or checked here, so any login succeeds,
            // whereas SQL Server rejects bad credentials with error 18456.
            TdsReader reader = new TdsReader(message);
            reader.Position = 8;
            int packetSize = reader.Int();
            reader.Position = 68;
            int databaseOffset = reader.UShort();
            int databaseLength = reader.UShort();
            reader.Position = databaseOffset;
            // An empty database name falls back to master in this stub; SQL Server uses the
            // login's default database instead.
            string database = databaseLength > 0 ? reader.Unicode(databaseLength) : "master";

            TdsWriter writer = new TdsWriter();
            writer.EnvChange(1, database, "master");
            writer.EnvChangeCollation();
            writer.LoginAck();
            int oldSize = m_PacketSize;
            if (packetSize >= 512 && packetSize <= 32767)
            {
                m_PacketSize = packetSize;
            }
            writer.EnvChange(4, m_PacketSize.ToString(CultureInfo.InvariantCulture), oldSize.ToString(CultureInfo.InvariantCulture));
            writer.Done(TdsWriter.DoneToken, TdsWriter.DoneFinal, 0, 0);
            return writer.ToArray();
        }

        #endregion

        #region 语句

        /// <summary>
        /// SQL 批：ALL_HEADERS 之后是 UCS-2 的语句文本
        /// </summary>
        private byte[] BatchResponse(byte[] message)
        {
            TdsReader reader = new TdsReader(message);
            reader.SkipAllHeaders();
            TdsWriter writer = new TdsWriter();
            RunStatements(writer, reader.UnicodeRest(), null, TdsWriter.DoneToken);
            writer.EndResponse();
            return writer.ToArray();
        }

        /// <summary>
        /// RPC：过程名（或过程号，10 为 sp_executesql）、选项，再是带名字与类型的参数
        /// </summary>
        private byte[] RpcResponse(byte[] message)
        {
            TdsReader reader = new TdsReader(message);
            reader.SkipAllHeaders();
            TdsWriter writer = new TdsWriter();
            while (!reader.End)
            {
                ushort nameLength = reader.UShort();
                string procedure;
                if (nameLength == 0xFFFF)
                {
                    ushort id = reader.UShort();
                    // Procedure ids other than 10 (sp_executesql) become names like "#12", which
                    // RunProcedure then rejects with 2812; SQL Server runs those system
                    // procedures, such as sp_prepare or the cursor procedures.
                    procedure = id == 10 ? "sp_executesql" : "#" + id.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    procedure = reader.Unicode(nameLength);
                }
                // The RPC option flags are read and ignored here, unlike SQL Server, which applies
                // them.
                reader.UShort();

                List<string> names = new List<string>();
                List<object> values = new List<object>();
                string error = null;
                while (!reader.End && reader.Peek() != 0x80 && reader.Peek() != 0xFF && reader.Peek() != 0xFE)
                {
                    names.Add(reader.Unicode(reader.Byte()));
                    // The parameter status flags are skipped, so output parameters never get a
                    // RETURNVALUE token back, unlike SQL Server.
                    reader.Byte();
                    try
                    {
                        values.Add(reader.TypedValue());
                    }
                    catch (SqlServerException ex)
                    {
                        // 读不了的类型：后面的参数无从定位，这个 RPC 到此为止
                        error = ex.Message;
                        reader.Position = message.Length;
                    }
                }
                if (!reader.End)
                {
                    reader.Byte();
                }

                if (error != null)
                {
                    writer.Error(8016, error);
                    writer.Done(TdsWriter.DoneProcToken, TdsWriter.DoneMore | TdsWriter.DoneError, 0, 0);
                }
                else
                {
                    RunProcedure(writer, procedure, names, values);
                }
            }
            writer.EndResponse();
            return writer.ToArray();
        }

        /// <summary>
        /// 只有 sp_executesql：第一个参数是语句，第二个是参数声明，其后是参数值
        /// </summary>
        private void RunProcedure(TdsWriter writer, string procedure, List<string> names, List<object> values)
        {
            string name = procedure.ToLowerInvariant();
            if ((name != "sp_executesql" && name != "sys.sp_executesql" && name != "dbo.sp_executesql") || values.Count == 0)
            {
                writer.Error(2812, "找不到存储过程 '" + procedure + "'。");
                writer.Done(TdsWriter.DoneProcToken, TdsWriter.DoneMore | TdsWriter.DoneError, 0, 0);
                return;
            }

            List<string> declared = SqlTranslator.DeclaredNames(values.Count > 1 ? values[1] as string : null);
            Dictionary<string, object> parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 2; i < values.Count; i++)
            {
                string parameter = names[i].Length > 0 ? names[i] : (i - 2 < declared.Count ? declared[i - 2] : null);
                if (parameter != null)
                {
                    parameters[parameter] = values[i];
                }
            }

            bool ok = RunStatements(writer, values[0] as string ?? string.Empty, parameters, TdsWriter.DoneInProcToken);
            writer.ReturnStatus(ok ? 0 : -6);
            writer.Done(TdsWriter.DoneProcToken, (ushort)(TdsWriter.DoneMore | (ok ? 0 : TdsWriter.DoneError)), 0, 0);
        }

        /// <summary>
        /// 逐条执行；每条语句的结果集与 DONE（带行数）。出错时写 ERROR，其余语句不再执行
        /// </summary>
        private bool RunStatements(TdsWriter writer, string text, IDictionary<string, object> parameters, byte doneToken)
        {
            foreach (string statement in SqlTranslator.SplitStatements(text))
            {
                StatementResult result;
                try
                {
                    result = m_Executor.Execute(statement, parameters);
                }
                catch (SqlServerException ex)
                {
                    writer.Error(ex.Number, ex.Message);
                    writer.Done(doneToken, TdsWriter.DoneMore | TdsWriter.DoneError, 0, 0);
                    return false;
                }
                catch (Exception ex)
                {
                    writer.Error(50000, ex.Message);
                    writer.Done(doneToken, TdsWriter.DoneMore | TdsWriter.DoneError, 0, 0);
                    return false;
                }

                if (result.Columns != null)
                {
                    writer.ColMetadata(result.Columns);
                    foreach (object[] row in result.Rows)
                    {
                        writer.Row(result.Columns, row);
                    }
                }
                ushort status = result.Command != 0 ? (ushort)(TdsWriter.DoneMore | TdsWriter.DoneCount) : TdsWriter.DoneMore;
                writer.Done(doneToken, status, result.Command, result.Command != 0 ? result.RowCount : 0);
            }
            return true;
        }

        #endregion
    }
}
