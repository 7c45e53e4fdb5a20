using System.Collections.Generic;

namespace Honeywell.SLATE.Common.DataTypes
{
    /// <summary>
    /// A language of the device texts.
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
            throw new System.NotImplementedException();
        }
    }
}
