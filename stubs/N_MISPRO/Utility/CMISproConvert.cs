// Stands in for the platform's conversions (BraraRia.N_MISPRO.Utility).
using System.Globalization;

namespace BraraRia.N_MISPRO.Utility
{
    public static class CMISproConvert
    {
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
