// Stand-in for the maker's DalleRex.CommonLib library, which can't be had here: the fixed culture
// of the logger protocol.
using System.Globalization;

namespace DalleRex.CommonLib
{
    public static class LoggerCulture
    {
        static readonly CultureInfo m_Instance = MakeCulture();

        /// <summary>'.' for decimals, '/' in dates and ':' in times, whatever the machine's culture.</summary>
        public static CultureInfo Instance { get { return m_Instance; } }

        static CultureInfo MakeCulture()
        {
            CultureInfo culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            culture.NumberFormat.NumberDecimalSeparator = ".";
            culture.DateTimeFormat.DateSeparator = "/";
            culture.DateTimeFormat.TimeSeparator = ":";
            return CultureInfo.ReadOnly(culture);
        }
    }
}
