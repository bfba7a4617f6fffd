// SQL Server 替身（stubs/SqlServer）：读取客户端发来的 TDS 消息体（LOGIN7、SQL 批、RPC 参数的类型与值）。
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace SqlServer
{
    /// <summary>
    /// 按 TDS 的小端格式读取一条消息
    /// </summary>
    internal sealed class TdsReader
    {
        private readonly byte[] m_Data;
        private int m_Position;

        public TdsReader(byte[] data)
        {
            m_Data = data;
        }

        public bool End
        {
            get { return m_Position >= m_Data.Length; }
        }

        public int Position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        public byte Peek()
        {
            return m_Data[m_Position];
        }

        public byte Byte()
        {
            Need(1);
            return m_Data[m_Position++];
        }

        public ushort UShort()
        {
            Need(2);
            ushort value = BitConverter.ToUInt16(m_Data, m_Position);
            m_Position += 2;
            return value;
        }

        public int Int()
        {
            Need(4);
            int value = BitConverter.ToInt32(m_Data, m_Position);
            m_Position += 4;
            return value;
        }

        public uint UInt()
        {
            return unchecked((uint)Int());
        }

        public long Long()
        {
            Need(8);
            long value = BitConverter.ToInt64(m_Data, m_Position);
            m_Position += 8;
            return value;
        }

        public byte[] Bytes(int count)
        {
            Need(count);
            byte[] value = new byte[count];
            Buffer.BlockCopy(m_Data, m_Position, value, 0, count);
            m_Position += count;
            return value;
        }

        /// <summary>
        /// count 个 UCS-2 字符
        /// </summary>
        public string Unicode(int count)
        {
            return Encoding.Unicode.GetString(Bytes(count * 2));
        }

        /// <summary>
        /// 余下的全部字节作为 UCS-2 文本（SQL 批的语句）
        /// </summary>
        public string UnicodeRest()
        {
            return Unicode((m_Data.Length - m_Position) / 2);
        }

        /// <summary>
        /// 跳过 TDS 7.2 起 SQL 批与 RPC 开头的 ALL_HEADERS
        /// </summary>
        public void SkipAllHeaders()
        {
            // The ALL_HEADERS block, including any transaction descriptor, is skipped unread in
            // this stub, so headers have no effect here, whereas SQL Server reads and applies
            // them.
            int total = Int();
            m_Position += total - 4;
        }

        private void Need(int count)
        {
            if (count < 0 || m_Position + count > m_Data.Length)
            {
                throw new InvalidDataException("TDS 消息不完整");
            }
        }

        #region 参数的类型与值

        /// <summary>
        /// 读取 RPC 参数的 TYPE_INFO 与值；NULL 返回 null
        /// </summary>
        public object TypedValue()
        {
            byte type = Byte();
            switch (type)
            {
                case 0x30: // INT1
                    return Byte();
                case 0x34: // INT2
                    return (short)UShort();
                case 0x38: // INT4
                    return Int();
                case 0x7F: // INT8
                    return Long();
                case 0x32: // BIT
                    return Byte() != 0;
                case 0x3B: // FLT4
                    return BitConverter.ToSingle(Bytes(4), 0);
                case 0x3E: // FLT8
                    return BitConverter.ToDouble(Bytes(8), 0);
                case 0x3D: // DATETIME
                    return ToDateTime(8);
                case 0x3A: // DATETIM4
                    return ToDateTime(4);
                case 0x26: // INTN
                    Byte();
                    switch (Byte())
                    {
                        case 0:
                            return null;
                        case 1:
                            return Byte();
                        case 2:
                            return (short)UShort();
                        case 4:
                            return Int();
                        default:
                            return Long();
                    }
                case 0x68: // BITN
                    Byte();
                    return Byte() == 0 ? null : (object)(Byte() != 0);
                case 0x6D: // FLTN
                    Byte();
                    switch (Byte())
                    {
                        case 0:
                            return null;
                        case 4:
                            return BitConverter.ToSingle(Bytes(4), 0);
                        default:
                            return BitConverter.ToDouble(Bytes(8), 0);
                    }
                case 0x6F: // DATETIMN
                    Byte();
                    int length = Byte();
                    return length == 0 ? null : (object)ToDateTime(length);
                case 0x6A: // DECIMALN
                case 0x6C: // NUMERICN
                    Byte();
                    Byte();
                    byte scale = Byte();
                    int size = Byte();
                    return size == 0 ? null : (object)ToDecimal(size, scale);
                case 0x6E: // MONEYN
                    Byte();
                    switch (Byte())
                    {
                        case 0:
                            return null;
                        case 4:
                            return Int() / 10000m;
                        default:
                            long high = Int();
                            return ((high << 32) | UInt()) / 10000m;
                    }
                case 0xE7: // NVARCHAR
                case 0xEF: // NCHAR
                    {
                        ushort max = UShort();
                        Bytes(5);
                        byte[] data = max == 0xFFFF ? Plp() : ShortLengthBytes();
                        return data == null ? null : Encoding.Unicode.GetString(data);
                    }
                case 0xA7: // BIGVARCHR
                case 0xAF: // BIGCHAR
                    {
                        ushort max = UShort();
                        Encoding encoding = CollationEncoding(Bytes(5));
                        byte[] data = max == 0xFFFF ? Plp() : ShortLengthBytes();
                        return data == null ? null : encoding.GetString(data);
                    }
                case 0xA5: // BIGVARBIN
                case 0xAD: // BIGBINARY
                    {
                        ushort max = UShort();
                        return max == 0xFFFF ? Plp() : ShortLengthBytes();
                    }
                case 0x63: // NTEXT
                case 0x23: // TEXT
                case 0x22: // IMAGE
                    {
                        Int();
                        Encoding encoding = null;
                        if (type != 0x22)
                        {
                            byte[] collation = Bytes(5);
                            encoding = type == 0x63 ? Encoding.Unicode : CollationEncoding(collation);
                        }
                        int count = Int();
                        if (count == -1)
                        {
                            return null;
                        }
                        byte[] data = Bytes(count);
                        return encoding == null ? (object)data : encoding.GetString(data);
                    }
                default:
                    // Parameter types not handled above, such as uniqueidentifier or datetime2,
                    // are rejected with error 8016 in this stub, whereas SQL Server accepts them
                    // as RPC parameters.
                    throw new SqlServerException(8016, string.Format(CultureInfo.InvariantCulture, "不支持的参数类型 0x{0:X2}。", type));
            }
        }

        private byte[] ShortLengthBytes()
        {
            ushort length = UShort();
            return length == 0xFFFF ? null : Bytes(length);
        }

        /// <summary>
        /// PLP（(max) 类型）：总长度，再是以 0 长度结束的分块
        /// </summary>
        private byte[] Plp()
        {
            ulong total = unchecked((ulong)Long());
            if (total == ulong.MaxValue)
            {
                return null;
            }
            MemoryStream data = new MemoryStream();
            while (true)
            {
                int chunk = Int();
                if (chunk == 0)
                {
                    break;
                }
                data.Write(Bytes(chunk), 0, chunk);
            }
            return data.ToArray();
        }

        /// <summary>
        /// datetime（8 字节：1900-01-01 起的天数、1/300 秒）与 smalldatetime（4 字节：天数、分钟）
        /// </summary>
        private DateTime ToDateTime(int length)
        {
            DateTime origin = new DateTime(1900, 1, 1);
            if (length == 4)
            {
                int days = UShort();
                return origin.AddDays(days).AddMinutes(UShort());
            }
            int day = Int();
            uint ticks = UInt();
            return origin.AddDays(day).AddMilliseconds(Math.Round(ticks * 10.0 / 3.0));
        }

        private decimal ToDecimal(int size, byte scale)
        {
            bool positive = Byte() == 1;
            byte[] magnitude = new byte[16];
            Buffer.BlockCopy(Bytes(size - 1), 0, magnitude, 0, size - 1);
            if (BitConverter.ToInt32(magnitude, 12) != 0)
            {
                // Magnitudes that need more than 96 bits are rejected because a .NET decimal holds
                // only 96 bits; SQL Server itself accepts decimal values up to 38 digits.
                throw new SqlServerException(8115, "将 numeric 转换为数据类型 decimal 时出现算术溢出错误。");
            }
            return new decimal(BitConverter.ToInt32(magnitude, 0), BitConverter.ToInt32(magnitude, 4), BitConverter.ToInt32(magnitude, 8), !positive, scale);
        }

        /// <summary>
        /// varchar 的编码：排序规则的 LCID 对应的 ANSI 代码页
        /// </summary>
        private static Encoding CollationEncoding(byte[] collation)
        {
            int lcid = collation[0] | (collation[1] << 8) | ((collation[2] & 0x0F) << 16);
            // Only LCID 0x0804 and Windows collations (sort id 0) map to a code page here; other
            // sort ids, and LCIDs the platform does not know, fall back to 1252, whereas SQL
            // Server takes the code page of a SQL collation from its sort order.
            int codePage = 1252;
            if (lcid == 0x0804)
            {
                codePage = 936;
            }
            else if (collation[4] == 0)
            {
                try
                {
                    codePage = new CultureInfo(lcid).TextInfo.ANSICodePage;
                }
                catch (CultureNotFoundException)
                {
                }
            }
            return Encoding.GetEncoding(codePage);
        }

        #endregion
    }
}
