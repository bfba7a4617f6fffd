// SQL Server 替身（stubs/SqlServer）：写出服务器回给客户端的 TDS 7.4 令牌
// （LOGINACK、ENVCHANGE、COLMETADATA、ROW、DONE/DONEINPROC/DONEPROC、RETURNSTATUS、ERROR）。
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SqlServer
{
    /// <summary>
    /// 在内存里拼出一条回应消息的令牌流
    /// </summary>
    internal sealed class TdsWriter
    {
        public const byte DoneToken = 0xFD;
        public const byte DoneProcToken = 0xFE;
        public const byte DoneInProcToken = 0xFF;
        public const ushort DoneFinal = 0x00;
        public const ushort DoneMore = 0x01;
        public const ushort DoneError = 0x02;
        public const ushort DoneCount = 0x10;
        public const ushort DoneAttention = 0x20;

        /// <summary>
        /// 服务器的默认排序规则 Chinese_PRC_CI_AS（LCID 0x0804，代码页 936）
        /// </summary>
        public static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };

        private readonly MemoryStream m_Stream = new MemoryStream();
        private long m_LastDone = -1;

        public byte[] ToArray()
        {
            return m_Stream.ToArray();
        }

        public bool HasDone
        {
            get { return m_LastDone >= 0; }
        }

        #region 基本类型

        public void Byte(int value)
        {
            m_Stream.WriteByte((byte)value);
        }

        public void Bytes(byte[] value)
        {
            m_Stream.Write(value, 0, value.Length);
        }

        public void UShort(int value)
        {
            Bytes(BitConverter.GetBytes((ushort)value));
        }

        public void Int(int value)
        {
            Bytes(BitConverter.GetBytes(value));
        }

        public void Long(long value)
        {
            Bytes(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// B_VARCHAR：一个字节的字符数，再是 UCS-2 文本
        /// </summary>
        public void BVarChar(string value)
        {
            Byte(value.Length);
            Bytes(Encoding.Unicode.GetBytes(value));
        }

        /// <summary>
        /// US_VARCHAR：两个字节的字符数，再是 UCS-2 文本
        /// </summary>
        public void UsVarChar(string value)
        {
            UShort(value.Length);
            Bytes(Encoding.Unicode.GetBytes(value));
        }

        /// <summary>
        /// 带两字节长度的令牌
        /// </summary>
        private void Sized(byte token, Action<TdsWriter> body)
        {
            TdsWriter inner = new TdsWriter();
            body(inner);
            byte[] data = inner.ToArray();
            Byte(token);
            UShort(data.Length);
            Bytes(data);
        }

        #endregion

        #region 登录与状态令牌

        /// <summary>
        /// LOGINACK：TDS 7.4（按高字节在前写出），服务器名与版本
        /// </summary>
        public void LoginAck()
        {
            Sized(0xAD, w =>
            {
                w.Byte(1);
                w.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                // The server name and version sent here are fixed values, not those of a real
                // server instance.
                w.BVarChar("SqlServer stand-in (SQLite)");
                w.Bytes(new byte[] { 11, 0, 0, 0 });
            });
        }

        /// <summary>
        /// ENVCHANGE：1 数据库、4 包大小等文本值
        /// </summary>
        public void EnvChange(byte type, string newValue, string oldValue)
        {
            Sized(0xE3, w =>
            {
                w.Byte(type);
                w.BVarChar(newValue);
                w.BVarChar(oldValue);
            });
        }

        /// <summary>
        /// ENVCHANGE 7：排序规则（客户端用它编码 varchar 参数）
        /// </summary>
        public void EnvChangeCollation()
        {
            Sized(0xE3, w =>
            {
                w.Byte(7);
                w.Byte(Collation.Length);
                w.Bytes(Collation);
                w.Byte(0);
            });
        }

        public void Done(byte token, ushort status, ushort command, long count)
        {
            Byte(token);
            m_LastDone = m_Stream.Position;
            UShort(status);
            UShort(command);
            Long(count);
        }

        /// <summary>
        /// 消息里最后一个 DONE 去掉 DONE_MORE：它结束这条回应
        /// </summary>
        public void EndResponse()
        {
            if (m_LastDone < 0)
            {
                Done(DoneToken, DoneFinal, 0, 0);
                return;
            }
            byte[] buffer = m_Stream.GetBuffer();
            buffer[m_LastDone] = (byte)(buffer[m_LastDone] & ~DoneMore);
        }

        public void ReturnStatus(int value)
        {
            Byte(0x79);
            Int(value);
        }

        /// <summary>
        /// ERROR：级别 16 的语句错误
        /// </summary>
        public void Error(int number, string message)
        {
            Sized(0xAA, w =>
            {
                w.Int(number);
                w.Byte(1);
                w.Byte(16);
                w.UsVarChar(message);
                w.BVarChar("127.0.0.1");
                w.BVarChar(string.Empty);
                w.Int(1);
            });
        }

        #endregion

        #region 结果集

        /// <summary>
        /// COLMETADATA：每列的用户类型、标志（可为 NULL）、TYPE_INFO 与列名
        /// </summary>
        public void ColMetadata(List<ResultColumn> columns)
        {
            Byte(0x81);
            UShort(columns.Count);
            foreach (ResultColumn column in columns)
            {
                // User type 0 and only the nullable flag are written for every column, so all
                // columns look nullable and never identity or updatable, unlike SQL Server, which
                // sets these flags per column.
                Int(0);
                UShort(0x0001);
                switch (column.Kind)
                {
                    case ColumnKind.TinyInt:
                    case ColumnKind.SmallInt:
                    case ColumnKind.Int:
                    case ColumnKind.BigInt:
                        Byte(0x26);
                        Byte(IntSize(column.Kind));
                        break;
                    case ColumnKind.Bit:
                        Byte(0x68);
                        Byte(1);
                        break;
                    case ColumnKind.Real:
                        Byte(0x6D);
                        Byte(4);
                        break;
                    case ColumnKind.Float:
                        Byte(0x6D);
                        Byte(8);
                        break;
                    case ColumnKind.Decimal:
                        Byte(0x6A);
                        Byte(17);
                        // Precision is always reported as 38 here, whatever the column was
                        // declared with; SQL Server reports the declared precision.
                        Byte(38);
                        Byte(column.Scale);
                        break;
                    case ColumnKind.DateTime:
                        Byte(0x6F);
                        Byte(8);
                        break;
                    case ColumnKind.NVarChar:
                        Byte(0xE7);
                        UShort(column.Max ? 0xFFFF : 8000);
                        Bytes(Collation);
                        break;
                    default:
                        Byte(0xA5);
                        UShort(column.Max ? 0xFFFF : 8000);
                        // Every kind not listed above is described as varbinary in this stub.
                        break;
                }
                BVarChar(column.Name);
            }
        }

        /// <summary>
        /// ROW：按列类型写出一行的值
        /// </summary>
        public void Row(List<ResultColumn> columns, object[] values)
        {
            Byte(0xD1);
            for (int i = 0; i < columns.Count; i++)
            {
                ResultColumn column = columns[i];
                object value = values[i];
                switch (column.Kind)
                {
                    case ColumnKind.TinyInt:
                    case ColumnKind.SmallInt:
                    case ColumnKind.Int:
                    case ColumnKind.BigInt:
                        int size = IntSize(column.Kind);
                        Byte(value == null ? 0 : size);
                        if (value != null)
                        {
                            m_Stream.Write(BitConverter.GetBytes((long)value), 0, size);
                        }
                        break;
                    case ColumnKind.Bit:
                        Byte(value == null ? 0 : 1);
                        if (value != null)
                        {
                            Byte((bool)value ? 1 : 0);
                        }
                        break;
                    case ColumnKind.Real:
                        Byte(value == null ? 0 : 4);
                        if (value != null)
                        {
                            Bytes(BitConverter.GetBytes((float)(double)value));
                        }
                        break;
                    case ColumnKind.Float:
                        Byte(value == null ? 0 : 8);
                        if (value != null)
                        {
                            Bytes(BitConverter.GetBytes((double)value));
                        }
                        break;
                    case ColumnKind.Decimal:
                        Byte(value == null ? 0 : 17);
                        if (value != null)
                        {
                            WriteDecimal((decimal)value, column.Scale);
                        }
                        break;
                    case ColumnKind.DateTime:
                        Byte(value == null ? 0 : 8);
                        if (value != null)
                        {
                            WriteDateTime((DateTime)value);
                        }
                        break;
                    case ColumnKind.NVarChar:
                        WriteVarBytes(value == null ? null : Encoding.Unicode.GetBytes((string)value), column.Max);
                        break;
                    default:
                        WriteVarBytes((byte[])value, column.Max);
                        break;
                }
            }
        }

        private static int IntSize(ColumnKind kind)
        {
            switch (kind)
            {
                case ColumnKind.TinyInt:
                    return 1;
                case ColumnKind.SmallInt:
                    return 2;
                case ColumnKind.Int:
                    return 4;
                default:
                    return 8;
            }
        }

        /// <summary>
        /// 变长值：两字节长度（0xFFFF 为 NULL）；(max) 列用 PLP 分块
        /// </summary>
        private void WriteVarBytes(byte[] data, bool max)
        {
            if (!max)
            {
                UShort(data == null ? 0xFFFF : data.Length);
                if (data != null)
                {
                    Bytes(data);
                }
                return;
            }
            if (data == null)
            {
                Long(-1);
                return;
            }
            Long(data.Length);
            if (data.Length > 0)
            {
                Int(data.Length);
                Bytes(data);
            }
            Int(0);
        }

        /// <summary>
        /// decimal：符号字节，再是按小数位数放大后的 16 字节整数
        /// </summary>
        private void WriteDecimal(decimal value, byte scale)
        {
            decimal scaled = Math.Abs(decimal.Round(value, scale));
            for (int i = 0; i < scale; i++)
            {
                scaled *= 10;
            }
            int[] bits = decimal.GetBits(decimal.Truncate(scaled));
            Byte(value < 0 ? 0 : 1);
            Int(bits[0]);
            Int(bits[1]);
            Int(bits[2]);
            // The top four bytes of the magnitude are always written as zero, since a .NET decimal
            // holds only 96 bits.
            Int(0);
        }

        /// <summary>
        /// datetime：1900-01-01 起的天数与当天的 1/300 秒数
        /// </summary>
        private void WriteDateTime(DateTime value)
        {
            TimeSpan since = value - new DateTime(1900, 1, 1);
            int days = (int)Math.Floor(since.TotalDays);
            long ticks = (long)Math.Round((since - TimeSpan.FromDays(days)).TotalMilliseconds * 0.3);
            if (ticks >= 300L * 86400)
            {
                days++;
                ticks = 0;
            }
            Int(days);
            Int((int)ticks);
        }

        #endregion
    }
}
