using System.Globalization;

namespace Honeywell.SLATE.Common.Helpers
{
    /// <summary>
    /// Register values are kept as text in invariant (US) number format.
    /// </summary>
    public static class SlateConvert
    {
        public static float ToSingle(string value)
        {
            return float.Parse(value, CultureInfo.InvariantCulture);
        }

        public static string ToUsString(this float value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
