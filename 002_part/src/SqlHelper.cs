namespace Syvator.Utils {
    using System;

    /// <summary>
    /// Sql Helper class
    /// </summary>
    public class SqlHelper {
        public static string SafeParameter(string value) {
            if (string.IsNullOrEmpty(value)) {
                return value;
            }
            return value.Replace("'", "''");
        }
    }
}
