namespace Syvator.Utils {
    using System;

    /// <summary>
    /// Html Helper class
    /// </summary>
    public class HtmlHelper {
        /// <summary>
        /// 字符串转换为整数，转换失败返回默认值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static int StrToInt(string value, int defaultValue) {
            int result;
            // Null, empty, out-of-range or non-numeric input returns defaultValue.
            return int.TryParse(value, out result) ? result : defaultValue;
        }
    }
}
