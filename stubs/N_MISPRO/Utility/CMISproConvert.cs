// Stands in for the platform's conversions (BraraRia.N_MISPRO.Utility).
using System;
using System.Globalization;

namespace BraraRia.N_MISPRO.Utility
{
    public static class CMISproConvert
    {
        public static double StrToFloat(string value)
        {
            return StrToFloat(value, 0);
        }

        public static int StrToInt(string value)
        {
            return StrToInt(value, 0);
        }

        /// <summary>A date and time as yyyy-MM-dd HH:mm:ss ("" when it is none).</summary>
        public static string ConvertTime(string value)
        {
            DateTime time;
            return DateTime.TryParse(value, out time) ? time.ToString("yyyy-MM-dd HH:mm:ss") : "";
        }

        /// <summary>A date as yyyy-MM-dd ("" when it is none).</summary>
        public static string ConvertDate(string value)
        {
            DateTime time;
            return DateTime.TryParse(value, out time) ? time.ToString("yyyy-MM-dd") : "";
        }

        public static double StrToFloat(string value, double defaultValue)
        {
            double result;
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public static int StrToInt(string value, int defaultValue)
        {
            int result;
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }
    }
}
