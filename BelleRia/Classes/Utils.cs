/*
 * Static helpers that wrap integers into a range, give Unix-epoch seconds, strip whitespace and
 * check email format.
 */
using Newtonsoft.Json;
using System;
using System.Text.RegularExpressions;

namespace BelleRia.Classes
{
    public static class Utils
    {
        /// <summary>
        /// Steps by the range width until minIncl &lt;= value &lt; maxExcl, e.g. 13 in [0,10) gives
        /// 3 and -1 gives 9; requires maxExcl &gt; minIncl.
        /// </summary>
        public static int ClampToCircularRange(int value, int minIncl, int maxExcl)
        {
            int range = maxExcl - minIncl;
            while (value < minIncl)
                value += range;
            while (value >= maxExcl)
                value -= range;
            return value;
        }

        public static double CurrentTimeInSeconds()
        {
            return (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        public static string RemoveWhiteSpace(string s)
        {
            return s == null ? null : Regex.Replace(s, @"\s+", "");
        }

        public static bool ValidEmailFormat(string emailWhiteSpace)
        {
            string email = RemoveWhiteSpace(emailWhiteSpace);

            if (email == null || email.Length == 0) return false;

            string[] split = email.Split('.');

            if (split[split.Length - 1].Length < 2) return false;

            // The local part may not start, end or double a dot; domain labels start with a
            // letter, and at least one dot is needed.
            Regex r = new Regex(@"^[-!#$%&'*+/0-9=?A-Z^_a-z{|}~](\.?[-!#$%&'*+/0-9=?A-Z^_a-z{|}~])*@[a-zA-Z](-?[a-zA-Z0-9])*(\.[a-zA-Z](-?[a-zA-Z0-9])*)+$");

            return r.IsMatch(email);
        }
    }
}
