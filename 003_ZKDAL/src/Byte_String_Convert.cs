/*
 * Converts between byte arrays and text in four ways: hex digits, Base64 over UTF-8, and strings
 * of '0'/'1' characters, either for a whole array or for a fixed two-byte fault word. Every method
 * works only on its argument, and no state is shared, so the helpers can be called in any order.
 */
using System;
using System.Linq;
using System.Text;

namespace ZK_DAL
{
    /// <summary>
    /// Byte和String转换
    /// </summary>
    public class Byte_String_Convert
    {

        /// <summary>
        /// Each byte becomes exactly two uppercase hex digits, with no separator, so the output
        /// length is twice the array length; a null array yields an empty string rather than an
        /// exception.
        /// </summary>
        public static string ToHexString (byte[] bytes) // 0xae00cf => "AE00CF "
        {
            string hexString = string.Empty;
            if (bytes != null)
            {
                StringBuilder strB = new StringBuilder();

                for (int i = 0; i < bytes.Length; i++)
                {
                    strB.Append(bytes[i].ToString("X2"));
                }
                hexString = strB.ToString();
            }
            return hexString;
        }
        public static Byte[] HexToByte(string hexString) // "AE00CF" => 0xae00cf
        {
            // The output length is half the input length, rounded down, so for an odd-length
            // string like "AE0" the last digit is dropped and the result is {0xAE}; a null string
            // or a non-hex pair makes this throw.
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            return returnBytes;
        }

        /// <summary>
        /// base64编码,utf8编码
        /// </summary>
        /// <param name="code"> 要编码的字符串</param>
        /// <returns>返回的是编码后的字符串</returns>
        public string EncodeBase64ByUtf8(string code)
        {
            string encode = "";
            // GetBytes runs before the try block, so a null argument throws here instead of
            // reaching the fallback that returns the input unchanged.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(code);
            try
            {
                encode = Convert.ToBase64String(bytes);
            }
            catch
            {
                encode = code;
            }
            return encode;
        }
        /// <summary>
        /// base64解码,utf8编码
        /// </summary>
        /// <param name="code"> 要解码的字符串</param>
        /// <returns>返回的是解码后的字符串</returns>
        public string DecodeBase64Utf8(string code)
        {
            string decode = "";
            try
            {
                // Input that is not valid Base64, including null, is caught and returned
                // unchanged, so a caller cannot tell a decoded result from text that was passed
                // through as it was.
                byte[] bytes = Convert.FromBase64String(code);
                decode = Encoding.UTF8.GetString(bytes);
            }
            catch
            {
                decode = code;
            }
            return decode;
        }

        /// <summary>
        /// byte转换为string
        /// </summary>
        /// <param name="_value"></param>
        /// <returns></returns>
        public static string ByteConvertString(byte[] _value)
        {
            if (_value == null)
                return "";
            string str = "";
            foreach (byte b in _value)
            {
                // Bits 7 down to 1 are written in the loop and bit 0 after it, so each byte gives
                // eight characters, most significant bit first; for example, 0xA5 gives
                // "10100101", and two bytes give 16 characters.
                for (int i = 7; i > 0; i--)
                {
                    str += b >> i & 1;
                }
                str += b & 1;
            }
            return str;
        }

        /// <summary>
        /// 分割二级故障
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string Byte2ConvertString(byte[] value)
        {
            if (value == null)
                return "";
            // Only value[0] and value[1] are read, so an array shorter than two bytes throws
            // IndexOutOfRangeException. Shifting a byte right by 7 already leaves 0 or 1, so this
            // line needs no mask.
            int b1_1 = value[0] >> 7;   //二级故障
            int b1_2 = value[0] >> 6 & 1;   //电压过低
            int b1_3 = value[0] >> 5 & 1;   //欠压
            int b1_4 = value[0] >> 4 & 1;   //过压
            int b1_5 = value[0] >> 3 & 1;   //过载
            int b1_6 = value[0] >> 2 & 1;   //短路
            int b1_7 = value[0] >> 1 & 1;   //断路
            int b1_8 = value[0] & 1;        //对地泄露
            int b2_1 = value[1] >> 7 & 1;   //欠电压自动关机
            int b2_2 = value[1] >> 6 & 1;   //过载自动关机
            int b2_3 = value[1] >> 5 & 1;   //短路自动关机
            int b2_4 = value[1] >> 4 & 1;   //断路自动关机
            int b2_5 = value[1] >> 3 & 1;   //对地泄露自动关机
            int b2_6 = value[1] >> 2 & 1;   //温度过高
            int b2_7 = value[1] >> 1 & 1;   //拉弧
            int b2_8 = value[1] & 1;        //有功
            // Calling ToString on the first term turns every + into string concatenation; without
            // it, the sixteen ints would be added together as numbers. The result matches
            // ByteConvertString on the first two bytes, so {0x80, 0x01} gives "1000000000000001".
            return (b1_1.ToString() +
                b1_2 + b1_3 +
                b1_4 + b1_5 +
                b1_6 + b1_7 +
                b1_8 + b2_1 +
                b2_2 + b2_3 +
                b2_4 + b2_5 +
                b2_6 + b2_7 + b2_8);
        }
    }
}
