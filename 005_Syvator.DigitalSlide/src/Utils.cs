/*
 * Finds the pixel size of a JPEG file by walking its segment markers instead of decoding it
 * through GDI+, and resizes GDI+ images. A big-endian reader pulls the two-byte segment lengths
 * and the frame-header dimensions. The fit-within-bounds resize overload picks a factor and passes
 * it to the fixed-factor overload. Every method is static and shares no state.
 */
using System;
using System.IO;
using System.Drawing;

namespace Syvator.DigitalSlide
{
    /// <summary>
    /// 工具类, 集合了几个C++底层工具
    /// </summary>
    internal class Utils
    {
        #region 处理 JPEG 相关的
        /// <summary>
        /// 获取jpg图片的尺寸, 这是为了解决GDI+无法识别加密文件断言跳转的问题
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static Size GetJpegImageSize(string filename)
        {
            /*
             * 起始标记 'FF D8' - SOI 图像开始位置
             * 结尾标记 'FF D9' - EOI 图像结束位置
             * 每个分段都属于其后面的数据
             */
            FileStream fs = null;
            BinaryReader rdr = null;
            byte marker;         //总,表示段起始位置
            ushort height, width; //宽,高
            int length;           //分段数据的长度

            try
            {
                //打开文件
                /*
                 * 使用GDI+可能会出现AccessViolation的异常.
                 * 原因是:jpg不仅是扩展名,是就算扩展名是jpg的文件也不一定是Jpeg的图像格式
                 * .Net就通过文件头判断文件的类型(AssertException)
                */
                fs = File.OpenRead(filename);
                rdr = new BinaryReader(fs);
                //开始循环读取文件
                while (true)
                {
                    #region 循环读取文件
                    //读取第一个字节
                    marker = rdr.ReadByte();
                    // Each segment must begin with 0xFF; any other byte there throws. If the file
                    // ends before a frame header appears, ReadByte throws EndOfStreamException.
                    if (marker == 0xff)
                    {
                        //如果是 0xff 说明是分段标记,读下一个
                        //读取分类
                        marker = rdr.ReadByte();
                    }
                    else
                    {
                        throw new ApplicationException("Unexpected value in file " + filename);
                    }

                    switch (marker)
                    {
                        // Restart markers, SOI and EOI stand alone with no length field, so the
                        // loop goes straight on to the next marker.
                        case 0xd0:
                        case 0xd1:
                        case 0xd2:
                        case 0xd3:
                        case 0xd4:
                        case 0xd5:
                        case 0xd6:
                        case 0xd7:
                        case 0xd8:
                        case 0xd9:
                            //无数据的标记位(重启标记、开始标记、结束标记)
                            continue;
                        // These are the start-of-frame markers. After the 2-byte length and the
                        // 1-byte precision come height and then width, both big-endian. The method
                        // returns as soon as the first frame header is read.
                        case 0xc0:
                        case 0xc1:
                        case 0xc2:
                        case 0xc3:
                        case 0xc5:
                        case 0xc6:
                        case 0xc7:
                        case 0xc9:
                        case 0xca:
                        case 0xcb:
                        case 0xcd:
                        case 0xce:
                        case 0xcf:
                            //帧头分段 宽高所在的分段
                            //读[段长度]
                            ReadBEUshort(rdr);
                            //读[数据精度] = 1个字节
                            rdr.ReadByte();
                            //继续...
                            height = ReadBEUshort(rdr);
                            width = ReadBEUshort(rdr);
                            return new Size(width, height);
                        // 0xC4, 0xC8 and 0xCC fall in the 0xC0–0xCF range but are not frame
                        // headers, so they fall through to default. The default case skips length
                        // minus 2 bytes, because the length counts its own two bytes. A length of
                        // 0x0043 (67) skips 65 bytes and lands on the next 0xFF.
                        case 0xc4:
                        case 0xc8:
                        case 0xcc:
                            //霍夫曼表、JPG扩展与算术编码表不是帧头，同其他分段一样跳过
                        default:
                            //0xff
                            if (marker == 0xff)
                            {
                                // A second 0xFF is a fill byte. Stepping back one byte lets the
                                // next iteration read it as a segment prefix.
                                fs.Position -= 1;
                                continue;
                            }
                            //其他分段 - 跳到下一个分段上
                            //读取分段的长度
                            length = ReadBEUshort(rdr);
                            //跳到下一个段的开始位置
                            fs.Position += length - 2;
                            break;
                    } //switch (marker)
                    #endregion
                } //while (true)
            }
            finally
            {
                // The reader and the stream are closed whether a size was returned or an exception
                // was thrown.
                if (rdr != null)
                {
                    rdr.Close();
                }
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }

        //从流中读取一个大头顺序的无符号短整型
        //BE = big-edian 大头
        //LE = little-edian 小头
        private static ushort ReadBEUshort(BinaryReader rdr)
        {
            // The high byte is read first and shifted left by eight. For example, bytes 0x02 0x80
            // give 0x0280, which is 640.
            ushort i;
            // 读取高位
            i = rdr.ReadByte();
            i <<= 8;   //左移8位 == 移到高位
            //读取低位
            ushort j = rdr.ReadByte();
            //合并低位和高位
            return (ushort)(i | j);
        }

        #endregion

        #region 处理 Image 缩放相关的
        /// <summary>
        /// 改变图片的大小
        /// 图片可用于出WSI用的TilesImage专用方法
        /// </summary>
        /// <param name="srcImage"></param>
        /// <param name="scale"></param>
        public static Bitmap ScaleImage(Image srcImage, float scale)
        {
            // Both dimensions are truncated. For example, 1000×750 at a scale of 0.3 gives
            // 300×225.
            int destWidth = (int)(srcImage.Width * scale);
            int destHeight = (int)(srcImage.Height * scale);
            // The caller owns the new bitmap. If a tiny scale truncates a side to 0, the Bitmap
            // constructor throws ArgumentException.
            Bitmap destImage = new Bitmap(destWidth, destHeight);
            using (Graphics graphics = Graphics.FromImage(destImage))
            {
                Rectangle destRect = new Rectangle(0, 0, destWidth, destHeight);
                graphics.DrawImage(srcImage, destRect);
            }
            return destImage;
        }

        public static Image ScaleImage(Image srcImage, int maxWidth, int maxHeight)
        {
            // A maximum of zero or less leaves that axis unconstrained at a factor of 1.
            float scaleWidth = 1.0f;
            float scaleHeight = 1.0f;
            if (maxWidth > 0)
            {
                scaleWidth = maxWidth * 1.0f / srcImage.Width;
            }
            if (maxHeight > 0)
            {
                scaleHeight = maxHeight * 1.0f / srcImage.Height;
            }
            // The image is only ever shrunk. When it already fits, the same instance comes back
            // rather than a copy, so the caller must not dispose it twice.
            if (scaleWidth >= 1 && scaleHeight >= 1)
            {
                return srcImage;
            }
            else
            {
                // The smaller factor keeps the aspect ratio. For example, 2000×1000 with a maximum
                // of 500×500 gives factors of 0.25 and 0.5, and 0.25 yields 500×250.
                return ScaleImage(srcImage, System.Math.Min(scaleWidth, scaleHeight));
            }
        }
        #endregion
    } //class
}
