using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Honeywell.SLATE.Common.DataTypes
{
    /// <summary>
    /// A language of the device texts. Two languages of the same two-letter code are equal, so a profile read again
    /// is found in the lists that hold it.
    /// </summary>
    public class SlateLanguage
    {
        public string Name { get; set; }
        public string TwoLetterCode { get; set; }

        /// <summary>
        /// The languages a custom language profile can be made for.
        /// </summary>
        public static IEnumerable<SlateLanguage> GetLanguages()
        {
            return CultureInfo.GetCultures(CultureTypes.NeutralCultures).Where(c => c.Name.Length == 2)
                .Select(c => new SlateLanguage { Name = c.EnglishName, TwoLetterCode = c.Name });
        }

        public override bool Equals(object obj)
        {
            return (obj as SlateLanguage)?.TwoLetterCode == TwoLetterCode;
        }

        public override int GetHashCode()
        {
            return (TwoLetterCode ?? "").GetHashCode();
        }
    }
}
