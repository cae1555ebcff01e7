/*
 * Parses both decimal strings into System.Numerics.BigInteger, computes exactly and prints the
 * result with invariant culture, so the output has no group separators or decimal point.
 */
using System.Globalization;

namespace Monster
{
    /// <summary>
    /// 大数运算，数值以十进制字符串表示（可带"-"），任意长度；除法向零取整
    /// 空串按0处理，小数部分舍去
    /// </summary>
    public static class BigInteger
    {
        public static string eAddition(string a, string b)
        {
            return (parse(a) + parse(b)).ToString(CultureInfo.InvariantCulture);
        }

        public static string eSubtraction(string a, string b)
        {
            return (parse(a) - parse(b)).ToString(CultureInfo.InvariantCulture);
        }

        public static string eMultiplication(string a, string b)
        {
            return (parse(a) * parse(b)).ToString(CultureInfo.InvariantCulture);
        }

        public static string eDivision(string a, string b)
        {
            // Integer division truncates toward zero: "-7" / "2" gives "-3"; a zero divisor throws
            // DivideByZeroException.
            return System.Numerics.BigInteger.Divide(parse(a), parse(b)).ToString(CultureInfo.InvariantCulture);
        }

        private static System.Numerics.BigInteger parse(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return System.Numerics.BigInteger.Zero;
            }
            int dot = s.IndexOf('.');
            if (dot >= 0)
            {
                // Cutting at the dot drops the fraction toward zero as well: "-3.9" becomes "-3".
                // Spaces, separators and exponents make Parse throw.
                s = s.Substring(0, dot);
            }
            return System.Numerics.BigInteger.Parse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        }
    }
}
