using System;
using System.Collections.Generic;
using System.IO;
using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.Loggers;
using Ionic.Zip;

namespace Honeywell.SLATE.Common.DeviceBuild
{
    /// <summary>
    /// Packs the built device for its Niagara station: the outputs that the build steps leave in the device folder,
    /// with the device's SlateDeviceInfo.xml, go into one archive, &lt;device name&gt;.zip, in the station folder
    /// (station_path).
    /// </summary>
    public class SlateStationPacker
    {
        // Register list (011), module configuration files (012), string databases (007), BACnet and Modbus lists (010).
        private static readonly string[] BuildOutputs =
        {
            "SlateModReg.xml", "m??config.dat", "SlateStrings*.db", "SlateBACnetObjects.xml", "SlateModbusRegisters.xml"
        };

        private readonly SlateDevice device;
        private readonly DeviceBuildLogger logger;

        public SlateStationPacker(SlateDevice device, DeviceBuildLogger logger)
        {
            this.device = device;
            this.logger = logger;
        }

        /// <summary>
        /// Throws when the device has no station folder or no build output; the archive is then not written.
        /// </summary>
        public void Build()
        {
            logger.Log("");
            logger.Log("Slate Station Packer");
            logger.Log("");
            if (string.IsNullOrEmpty(device.StationPath))
            {
                throw new InvalidOperationException("No station folder: SlateDeviceInfo.xml has no station_path");
            }

            List<string> files = new List<string>();
            foreach (string pattern in BuildOutputs)
            {
                string[] found = Directory.GetFiles(device.DevicePath, pattern);
                Array.Sort(found, StringComparer.Ordinal);
                files.AddRange(found);
            }
            if (files.Count == 0)
            {
                throw new InvalidOperationException("No build output in " + device.DevicePath + ", build the device first");
            }
            files.Add(Path.Combine(device.DevicePath, "SlateDeviceInfo.xml"));

            string archivePath = Path.Combine(device.StationPath, device.DeviceName + ".zip");
            using (ZipFile zip = new ZipFile())
            {
                foreach (string file in files)
                {
                    logger.Log("Packing " + Path.GetFileName(file));
                    zip.AddFile(file, "");
                }
                zip.Save(archivePath);
            }
            logger.Log("Station package written: " + archivePath);
            logger.Log("");
        }
    }
}
