using System.Collections.Generic;
using System.Linq;
using Honeywell.SLATE.Common.DataLayer;
using Honeywell.SLATE.Common.Loggers;

namespace Honeywell.SLATE.Common.DataTypes
{
    /// <summary>
    /// A loaded SLATE device: where it lives (from its SlateDeviceInfo.xml) and its selected modules with their
    /// configuration registers, IO features and user values.
    /// </summary>
    public class SlateDevice : ISlateDeviceDesigner
    {
        private readonly List<KeyValuePair<string, bool>> loadMessages = new List<KeyValuePair<string, bool>>();

        public string StationName { get; set; }
        public string DeviceName { get; set; }

        /// <summary>
        /// The device folder, as device_path in SlateDeviceInfo.xml names it.
        /// </summary>
        public string DevicePath { get; set; }

        /// <summary>
        /// The station folder (station_path), or null when SlateDeviceInfo.xml has none.
        /// </summary>
        public string StationPath { get; set; }

        /// <summary>
        /// The folder of the module definitions (database_path).
        /// </summary>
        public string DatabasePath { get; set; }

        /// <summary>
        /// versionnumber of the database's Version.xml; "~unknown~" when it cannot be read.
        /// </summary>
        public string AXToolVersion { get; set; } = "~unknown~";

        /// <summary>
        /// The modules of modules.xml, in its order.
        /// </summary>
        public List<SlateModule> Modules { get; } = new List<SlateModule>();

        /// <summary>
        /// The modules that the designer lists: as in the older programs, all but module 0, which is configured
        /// through module 1's import and export.
        /// </summary>
        public ISlateModuleDesigner[] DesignerModules
        {
            get { return Modules.Where(m => m.ModuleNumber != 0).ToArray<ISlateModuleDesigner>(); }
        }

        public SlateLanguage ActualLanguage { get; set; }

        public SlateLanguage[] Languages
        {
            get { return SlateStringsProvider.ReadLanguageProfiles(DevicePath).ToArray(); }
        }

        /// <summary>
        /// Keeps a progress line or an error of the loading, for the log of the build step that loaded the device.
        /// </summary>
        internal void AddLoadMessage(string message, bool isError)
        {
            loadMessages.Add(new KeyValuePair<string, bool>(message, isError));
        }

        /// <summary>
        /// Writes the progress lines and errors of the loading to a build log, in the order they came.
        /// </summary>
        internal void WriteLoadMessages(DeviceBuildLogger logger)
        {
            foreach (KeyValuePair<string, bool> message in loadMessages)
            {
                if (message.Value)
                {
                    logger.LogError(message.Key);
                }
                else
                {
                    logger.Log(message.Key);
                }
            }
        }
    }
}
