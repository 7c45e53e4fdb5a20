using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Honeywell.SLATE.Common.DataTypes;
using Ionic.Zip;

namespace Honeywell.SLATE.Common.Services
{
    /// <summary>
    /// A language archive (.sxn): a zip of the text files (SlateStrings_&lt;language&gt;_OEM.xml) of a device's
    /// languages, whose root names the language and whose modules name their designer type and version.
    /// </summary>
    public class SlateLanguageArchive : IDisposable
    {
        private readonly Dictionary<SlateLanguage, XmlDocument> texts = new Dictionary<SlateLanguage, XmlDocument>();

        public IEnumerable<SlateLanguage> Languages
        {
            get { return texts.Keys; }
        }

        public static SlateLanguageArchive LoadArchive(string filePath)
        {
            SlateLanguageArchive archive = new SlateLanguageArchive();
            using (ZipFile zip = ZipFile.Read(filePath))
            {
                foreach (ZipEntry entry in zip.Where(e => e.FileName.EndsWith("_OEM.xml")))
                {
                    XmlDocument document = new XmlDocument() { XmlResolver = null };
                    using (Stream stream = entry.OpenReader())
                    {
                        document.Load(stream);
                    }
                    XmlNode language = document.SelectSingleNode("/doc/language");
                    archive.texts.Add(new SlateLanguage { Name = language["profile_name"].InnerText, TwoLetterCode = language["profile_language_id"].InnerText }, document);
                }
            }
            return archive;
        }

        /// <summary>
        /// Module versions are "&lt;module type&gt;.&lt;version&gt;" (e.g. "SB.1"): Forward when the archived module is of the
        /// device module's type and of its version or older, Backward when it is newer, NotCompatible when it is of
        /// another type or either version is no number.
        /// </summary>
        public static ModuleCompatibility GetCompatibility(SlateLanguageArchiveModule module, string moduleVersion)
        {
            string archivedVersion = module.ModuleVersion ?? "";
            moduleVersion = moduleVersion ?? "";
            int archivedDot = archivedVersion.LastIndexOf('.');
            int deviceDot = moduleVersion.LastIndexOf('.');
            decimal archived, device;
            if ((archivedVersion.Substring(0, archivedDot + 1) != moduleVersion.Substring(0, deviceDot + 1))
                || !decimal.TryParse(archivedVersion.Substring(archivedDot + 1), NumberStyles.Number, CultureInfo.InvariantCulture, out archived)
                || !decimal.TryParse(moduleVersion.Substring(deviceDot + 1), NumberStyles.Number, CultureInfo.InvariantCulture, out device))
            {
                return ModuleCompatibility.NotCompatible;
            }
            return archived <= device ? ModuleCompatibility.Forward : ModuleCompatibility.Backward;
        }

        /// <summary>
        /// The archived modules of the language, by their module number.
        /// </summary>
        public IDictionary<uint, SlateLanguageArchiveModule> GetModulesForLanguage(SlateLanguage language)
        {
            return texts[language].SelectNodes("/doc/module").Cast<XmlNode>().Select(m => new SlateLanguageArchiveModule
            {
                ModuleType = (ModuleTypes)Enum.Parse(typeof(ModuleTypes), m["designer_type"].InnerText),
                ModuleId = m["module_type"].InnerText,
                ModuleVersion = m["module_version"].InnerText,
                ModuleNumber = Convert.ToUInt32(m["module_number"].InnerText)
            }).ToDictionary(m => m.ModuleNumber);
        }

        /// <summary>
        /// The archived texts of one module of the language, by their string id.
        /// </summary>
        internal IEnumerable<KeyValuePair<string, string>> GetStrings(SlateLanguage language, uint moduleNumber)
        {
            return texts[language].SelectNodes("/doc/string").Cast<XmlNode>().Where(s => s["module_number"].InnerText == moduleNumber.ToString())
                .Select(s => new KeyValuePair<string, string>(s["string_id"].InnerText, s["string_value"].InnerText));
        }

        public void Dispose()
        {
        }
    }
}
