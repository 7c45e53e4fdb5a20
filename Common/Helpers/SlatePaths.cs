using System;
using System.IO;
using System.Xml.Linq;

namespace Honeywell.SLATE.Common.Helpers
{
    /// <summary>
    /// Folders and files of the SLATE installation.
    /// </summary>
    public static class SlatePaths
    {
        private const string InstallPath = "C:\\SLATETools";

        /// <summary>
        /// Scratch folder of the SLATE tools; it is deleted whole when a tool ends.
        /// </summary>
        public static string TempPath => Path.Combine(Path.GetTempPath(), "SLATETools");

        /// <summary>
        /// Stations folder of the Niagara 4 user.
        /// </summary>
        public static string NiagaraStationsPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Niagara4.10", "tridium", "stations");

        /// <summary>
        /// Niagara install folder, as _SLATEpaths.xml names it.
        /// </summary>
        public static string NiagaraRootPath => XDocument.Parse(File.ReadAllText(Path.Combine(InstallPath, "_SLATEpaths.xml"))).Root?.Element("niagara_root")?.Value;

        public static string SlateProjectsFilePath => Path.Combine(InstallPath, "_SLATEprojects.xml");
    }
}
