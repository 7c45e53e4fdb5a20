using System;
using System.Collections.Generic;
using Honeywell.SLATE.Common.DataTypes;

namespace Honeywell.SLATE.Common.Services
{
    /// <summary>
    /// A language archive (.sxn): the texts of a device's language with its modules' types and versions.
    /// </summary>
    public class SlateLanguageArchive : IDisposable
    {
        public IEnumerable<SlateLanguage> Languages
        {
            get { throw new NotImplementedException(); }
        }

        public static SlateLanguageArchive LoadArchive(string filePath)
        {
            throw new NotImplementedException();
        }

        public static ModuleCompatibility GetCompatibility(SlateLanguageArchiveModule module, string moduleVersion)
        {
            throw new NotImplementedException();
        }

        public IDictionary<uint, SlateLanguageArchiveModule> GetModulesForLanguage(SlateLanguage language)
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
        }
    }
}
