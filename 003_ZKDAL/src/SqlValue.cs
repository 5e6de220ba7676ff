/*
 * Formats values for splicing into SQL text, with Text doubling each single quote (it's becomes
 * it''s) and Number passing through only a value that parses as a long.
 */
using System.Globalization;

namespace ZK_DAL
{
    // 拼接SQL语句时使用的值格式化
    internal static class SqlValue
    {
        // 字符串值：转义单引号
        public static string Text(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        // 整数值：不是整数时返回NULL
        public static string Number(string value)
        {
            long number;
            if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                // Re-emits the parsed long, so " 42 " becomes 42, while "4.5" or a value past the
                // range of long yields the bare literal NULL.
                return number.ToString(CultureInfo.InvariantCulture);
            }
            return "NULL";
        }
    }
}
