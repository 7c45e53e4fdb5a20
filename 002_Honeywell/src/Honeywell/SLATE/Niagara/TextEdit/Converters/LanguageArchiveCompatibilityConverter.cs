/*
 * Colours a ModuleCompatibility value for a one-way WPF binding: red for Bad, orange for Warn,
 * green for Good, and black for anything else. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Honeywell.SLATE.Common.Services;

namespace Honeywell.SLATE.Niagara.TextEdit.Converters
{
    public class LanguageArchiveCompatibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The is test is false for null and for values of any other type, and those fall
            // through to black.
            if (value is ModuleCompatibility)
            {
                ModuleCompatibility compatibility = (ModuleCompatibility)value;
                switch (compatibility)
                {
                    // Not compatible
                    case ModuleCompatibility.Bad:
                        return Brushes.Red;
                    // Might be compatible
                    case ModuleCompatibility.Warn:
                        return Brushes.Orange;
                    // Compatible
                    case ModuleCompatibility.Good:
                        return Brushes.Green;
                    // Any other ModuleCompatibility value lands here and also yields black.
                    default:
                        break;
                }
            }
            // Unknown value
            return Brushes.Black;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
