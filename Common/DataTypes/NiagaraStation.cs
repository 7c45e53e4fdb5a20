/*
 * Finds station folders under a parent folder and the device folders inside a station, and moves a
 * device between stations as a zip archive built with the Ionic.Zip library. GetStations and
 * DeviceStubs scan the disk again on every call and sort paths ordinally, so nothing is cached.
 * ExportDevice packs one device folder into a file in the shared temp folder. ImportDevice unpacks
 * such a file into this station and rewrites the device info so that its names and paths match the
 * new place. The only state is the station path given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Honeywell.SLATE.Common.Helpers;
using Ionic.Zip;

namespace Honeywell.SLATE.Common.DataTypes
{
    /// <summary>
    /// A Niagara station: a folder with config.bog at its top. Its devices are the folders in it
    /// that hold a SlateDeviceInfo.xml.
    /// </summary>
    public class NiagaraStation
    {
        private const string StationFile = "config.bog";
        private const string DeviceInfoFile = "SlateDeviceInfo.xml";
        private const string DeviceFileExtension = ".sde";

        private readonly string _stationPath;

        public NiagaraStation(string stationPath)
        {
            _stationPath = stationPath;
            // The name is the last folder of the path: "D:\Stations\Plant1" gives "Plant1".
            // ImportDevice writes this same text as station_name, and ToString returns it.
            StationName = new DirectoryInfo(stationPath).Name;
        }

        public string StationName { get; }

        /// <summary>
        /// The devices of the station, named by the device_name of their SlateDeviceInfo.xml.
        /// </summary>
        public IEnumerable<NiagaraDevice> DeviceStubs
        {
            get
            {
                // Each get rescans the folder and builds a new list. Folders without the info file
                // are skipped. Ordinal ordering puts "Dev10" before "Dev2" and uppercase before
                // lowercase.
                return Directory.GetDirectories(_stationPath)
                    .Where(x => File.Exists(Path.Combine(x, DeviceInfoFile)))
                    .OrderBy(x => x, StringComparer.Ordinal)
                    .Select(x => new NiagaraDevice(ReadDeviceName(x), x))
                    .ToList();
            }
        }

        /// <summary>
        /// The subfolders of the folder that are stations.
        /// </summary>
        public static NiagaraStation[] GetStations(string stationsPath)
        {
            // Only direct subfolders are checked, and config.bog must sit right inside one for it
            // to count, so stations nested deeper are not found.
            return Directory.GetDirectories(stationsPath)
                .Where(x => File.Exists(Path.Combine(x, StationFile)))
                .OrderBy(x => x, StringComparer.Ordinal)
                .Select(x => new NiagaraStation(x))
                .ToArray();
        }

        /// <summary>
        /// Zips the device folder into fileName.sde in the temp folder and returns the file's path.
        /// </summary>
        public string ExportDevice(NiagaraDevice device, string password, Func<bool> cancelCheck, Action<int> progress, string fileName, bool overwrite)
        {
            FilesystemHelper.CheckOrCreateDir(SlatePaths.TempPath, false);
            string exportFile = Path.Combine(SlatePaths.TempPath, fileName + DeviceFileExtension);
            // With overwrite false, an existing file stops the export before anything is written.
            // Otherwise the old file is removed first, so the new archive never mixes with an
            // older one.
            if (File.Exists(exportFile) && !overwrite)
            {
                throw new IOException(string.Format("The file '{0}' already exists.", exportFile));
            }
            FilesystemHelper.DeleteFile(exportFile);

            using (ZipFile zip = new ZipFile())
            {
                if (!string.IsNullOrEmpty(password))
                {
                    // Password is set before AddDirectory because the library applies it to the
                    // entries added after it is set.
                    zip.Password = password;
                }
                zip.AddDirectory(device.DevicePath);
                zip.SaveProgress += (sender, e) =>
                {
                    // The cancel check is asked on every progress event, not only after each
                    // entry. With no callback the save never cancels.
                    e.Cancel = cancelCheck != null && cancelCheck();
                    if (e.EventType == ZipProgressEventType.Saving_AfterWriteEntry)
                    {
                        // This is the percent of entries written, rounded down by integer
                        // division: 3 of 8 entries gives 37.
                        progress?.Invoke(e.EntriesSaved * 100 / e.EntriesTotal);
                    }
                };
                zip.Save(exportFile);
            }
            return exportFile;
        }

        /// <summary>
        /// Unzips a .sde file into the station as the device deviceName; its SlateDeviceInfo.xml is
        /// pointed at the new place.
        /// </summary>
        public void ImportDevice(string deviceFile, string deviceName, string password, Action<int> progress)
        {
            // The new device folder is deviceName inside this station. The code below expects
            // SlateDeviceInfo.xml directly in the extracted folder, which is the layout of the
            // folder that ExportDevice zipped.
            string devicePath = Path.Combine(_stationPath, deviceName);
            using (ZipFile zip = ZipFile.Read(deviceFile))
            {
                if (!string.IsNullOrEmpty(password))
                {
                    zip.Password = password;
                }
                zip.ExtractProgress += (sender, e) =>
                {
                    if (e.EventType == ZipProgressEventType.Extracting_AfterExtractEntry)
                    {
                        progress?.Invoke(e.EntriesExtracted * 100 / e.EntriesTotal);
                    }
                };
                zip.ExtractAll(devicePath);
            }

            string deviceInfoFile = Path.Combine(devicePath, DeviceInfoFile);
            // The info file is rewritten so the device carries this station's name and absolute
            // paths, each ending in a separator, such as "...\Plant1\Boiler2\". Elements the file
            // lacks are not added.
            XDocument deviceInfo = XDocument.Parse(File.ReadAllText(deviceInfoFile));
            SetValue(deviceInfo, "station_name", StationName);
            SetValue(deviceInfo, "device_name", deviceName);
            SetValue(deviceInfo, "device_path", Path.GetFullPath(devicePath) + Path.DirectorySeparatorChar);
            SetValue(deviceInfo, "station_path", Path.GetFullPath(_stationPath) + Path.DirectorySeparatorChar);
            deviceInfo.Save(deviceInfoFile);
        }

        public override string ToString()
        {
            return StationName;
        }

        private static string ReadDeviceName(string devicePath)
        {
            // A missing root, a missing device_name or an empty value falls back to the folder
            // name, so every stub has a name. A file that is not well-formed XML throws out of
            // DeviceStubs.
            string deviceName = XDocument.Parse(File.ReadAllText(Path.Combine(devicePath, DeviceInfoFile))).Root?.Element("device_name")?.Value;
            return string.IsNullOrEmpty(deviceName) ? Path.GetFileName(devicePath) : deviceName;
        }

        private static void SetValue(XDocument document, string name, string value)
        {
            XElement element = document.Root?.Element(name);
            if (element != null)
            {
                element.Value = value;
            }
        }
    }
}
