/*
 * Defines three exception types for slide errors. Only SlideNotFoundException has a fixed message;
 * the other two take the caller's message.
 */
using System;

namespace Syvator.DigitalSlide
{
    /// <summary>
    /// 切片路径错误
    /// </summary>
    public class SlidePathException : Exception
    {
        public SlidePathException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// 切片不存在
    /// </summary>
    public class SlideNotFoundException : Exception
    {
        /// <summary>
        /// Slide's constructor throws this when the slide folder does not exist.
        /// </summary>
        public SlideNotFoundException()
            : base("Slide not found")
        {
        }
    }

    /// <summary>
    /// 打开切片失败
    /// </summary>
    public class OpenSlideFailedException : Exception
    {
        public OpenSlideFailedException(string message)
            : base(message)
        {
        }
    }
}
