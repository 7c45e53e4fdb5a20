/*
 * Restores backed-up station data from an import folder into a stations directory, then carries
 * libraries from one library folder into another. Main copies its arguments into static fields
 * that every later step reads. It imports each station subfolder of AXData, deletes the temp
 * folder, rewrites project paths in the projects XML and then migrates libraries. A station
 * missing at the destination is created from a zip template before its .sde device files are
 * imported. Progress goes through UpdateLog, which appends to importlog.txt in the import folder
 * and echoes to the console.
 */
using Ionic.Zip;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.Helpers;

namespace Honeywell.SLATE.BuildTools.RestoreBackup
{
    class Program
    {
        private static string _importPath = null;
        private static string _exportPath = null;
        private static string _N3path = null;
        private static string _N4path = null;
        const string LIBRARY_TAG_PREFIX = "library_id";

        /// <summary>
        /// Derived from _importPath, so it only works after Main has set that field; every
        /// UpdateLog call depends on it.
        /// </summary>
        private static string _logFilePath
        {
            get
            {
                return Path.Combine(_importPath, "importlog.txt");
            }
        }

        /// <summary>
        /// Argument order is import folder, export folder, source library folder, target library
        /// folder. The two library paths are taken only when exactly four arguments are given; with
        /// three, both stay null. Returns -1 after a key press when the arguments can't be read
        /// (for example none at all, where args[0] throws), otherwise 0. Exceptions from the later
        /// steps are not caught here.
        /// </summary>
        static int Main(string[] args)
        {
            try
            {
                _importPath = args[0];
                if (args.Length > 1)
                    _exportPath = args[1];
                if (args.Length == 4)
                {
                    _N3path = args[2];
                    _N4path = args[3];
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Input parameter error!");
                Console.WriteLine(e.Message);
                Console.ReadKey();
                return -1;
            }

            // Ensures the default stations directory exists before stations are looked up or
            // created in it.
            FilesystemHelper.CheckOrCreateDir(SlatePaths.NiagaraStationsPath, false);
            string axdataPath = Path.Combine(_importPath, "AXData");
            UpdateLog(DateTime.Now.ToString() + " Import started.");
            UpdateLog("  Destination Directory: " + _exportPath);
            UpdateLog("-");

            ImportAXData(axdataPath);

            FilesystemHelper.DeleteDirectory(SlatePaths.TempPath);

            // Runs after all stations are imported; library migration comes last and does nothing
            // unless a source library folder was given and exists.
            UpdateSlateProjectsXml();
            MigrateLibraries();

            UpdateLog(DateTime.Now.ToString() + " Import ended.");
            UpdateLog("-");
            UpdateLog("");

            return 0;
        }

        private static void UpdateLog(string msg)
        {
            // A lone "-" is shorthand for a full-width separator line.
            msg = (msg == "-") ? "------------------------------------------------------------------------" : msg;
            // Opened in append mode and closed after each message, so every line is on disk even
            // if a later step throws.
            StreamWriter logFile = new StreamWriter(_logFilePath, true);
            logFile.WriteLine(msg);
            logFile.Close();
            Console.WriteLine(msg);
        }

        /// <summary>
        /// Reads niagara_root from a fixed install folder and rewrites project paths only when that
        /// root contains "Niagara-4". A parse failure of _SLATEpaths.xml is not caught and leaves
        /// this method. A failure to read or write the projects file is logged, and the method
        /// returns without saving.
        /// </summary>
        private static void UpdateSlateProjectsXml()
        {

            string installFolder = "C:\\SLATETools";
            string path = Path.Combine(installFolder, "_SLATEpaths.xml");
            string niagaraRoot = XDocument.Parse(File.ReadAllText(path)).Root?.Element("niagara_root")?.Value;
            if (niagaraRoot == null)
            {
                UpdateLog("  Unable to find Niagara root path. Skipping update of _SLATEprojects.xml ");
                return;
            }
            if (!niagaraRoot.Contains("Niagara-4"))
                return;
            UpdateLog("  Updating _SLATEprojects.xml with Niagara 4 path...");

            XDocument slateProjectsXml;
            try
            {
                slateProjectsXml = XDocument.Parse(File.ReadAllText(SlatePaths.SlateProjectsFilePath));
            }
            catch (Exception ex)
            {
                UpdateLog("  File _SLATEprojects.xml cannot be read: " + ex.Message);
                return;
            }

            var projectDescendants = slateProjectsXml?.Descendants("niagara_project_path");

            if (projectDescendants == null)
            {
                UpdateLog("  No projects found in _SLATEprojects.xml");
            }

            string tag = "stations\\";
            // Only values containing "Niagara-3" are moved. Example: "D:\Niagara-3\stations\Plant"
            // gives projectPath "Plant", then "<stations>\Plant", then "<stations>\shared\Plant".
            // "\shared" is inserted before the last separator, so "A\B" after the tag becomes
            // "<stations>\A\shared\B".
            foreach (var elem in projectDescendants)
            {
                if (elem.Value.Contains("Niagara-3"))
                {
                    int tagIndex = elem.Value.IndexOf(tag);
                    string projectPath = elem.Value.Substring(tagIndex + tag.Length);
                    elem.Value = Path.Combine(SlatePaths.NiagaraStationsPath, projectPath);
                    elem.Value = elem.Value.Insert(elem.Value.LastIndexOf("\\"), "\\shared");
                }
            }

            try
            {
                slateProjectsXml.Save(SlatePaths.SlateProjectsFilePath);
            }
            catch (Exception ex)
            {
                UpdateLog("  File _SLATEprojects.xml cannot be written: " + ex.Message);
            }
        }

        /// <summary>
        /// Directory.Exists returns false for null, so with fewer than four arguments this returns
        /// immediately.
        /// </summary>
        private static void MigrateLibraries() {
            if (!Directory.Exists(_N3path))
                return;
            UpdateLog("  Migrating Niagara Library...");

            string targetLibraryPath = _N4path;
            // The last folder name of the root path, with trailing separators trimmed, is searched
            // for directly under the target library folder. With exactly one match, libraries go
            // into that folder; with none or several, they go into the target folder itself.
            string niagaraVersionFolder = Path.GetFileName(SlatePaths.NiagaraRootPath.TrimEnd('\\', '/'));
            string[] versionFolders = Directory.GetDirectories(_N4path, niagaraVersionFolder);
            if (versionFolders.Length == 1)
            {
                // Use the Niagara version folder generated by N4 so that it has all the right files
                targetLibraryPath = versionFolders[0];
            }            

            // Search for Niagara libraries by locating Standard.jar and index.xml
            foreach (var dir in Directory.GetDirectories(_N3path, "*", System.IO.SearchOption.AllDirectories))
            {
                // Both files must sit directly in the directory, because GetFiles here does not
                // recurse. Each match is copied into a folder of the same name under the target,
                // and nested matches are handled too, since the outer search is recursive.
                if (Directory.GetFiles(dir, "index.xml").Any() && Directory.GetFiles(dir, "Standard.jar").Any())
                {
                    string targetPath = Path.Combine(targetLibraryPath, Path.GetFileName(dir));
                    Directory.CreateDirectory(targetPath);
                    MigrateLibrary(dir, targetPath);                    
                }
            }

            return;
        }

        /// <summary>
        /// Creates every subdirectory first so that the file copies have somewhere to land. Target
        /// paths are built by replacing the source prefix in each path string. An index.xml already
        /// present at the target is merged instead of copied. Any other file that already exists
        /// makes File.Copy throw; that only sets the returned flag, and the loop goes on with the
        /// next file.
        /// </summary>
        private static bool MigrateLibrary(string sourcePath, string targetPath) {
            bool error = false;
            foreach (var dirPath in Directory.GetDirectories(sourcePath, "*", SearchOption.AllDirectories))
            {
                Directory.CreateDirectory(dirPath.Replace(sourcePath, targetPath));
            }

            foreach (var filePath in Directory.GetFiles(sourcePath, "*.*", SearchOption.AllDirectories))
            {
                try
                {
                    var newFilePath = filePath.Replace(sourcePath, targetPath);
                    if (newFilePath.EndsWith(Path.DirectorySeparatorChar + "index.xml") && File.Exists(newFilePath))
                    {
                        var msg = MergeLibraryData(filePath, newFilePath);
                        if (msg != null)
                            UpdateLog("  Error migrating " + sourcePath + ": " + msg);
                    }
                    else
                    {
                        File.Copy(filePath, newFilePath);
                    }
                }
                catch (Exception)
                {
                    error = true;
                }
            }
            return error;
        }

        /// <summary>
        /// Returns null on success or the first exception message. Both files are prefixed first so
        /// that tag names beginning with a digit parse. Top-level children of index are matched by
        /// element name, and source entries with no same-named destination entry are appended.
        /// Example: source a, b and destination b leave the destination with b, a.
        /// </summary>
        private static string MergeLibraryData(string sourcePath, string targetPath)
        {
            XDocument source, destination;

            try
            {
                var sourceFile = AddIDprefix(sourcePath);
                source = XDocument.Parse(sourceFile);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            try
            {
                var targetFile = AddIDprefix(targetPath);
                destination = XDocument.Parse(targetFile);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            var sourceLibraries = source.Element("index")?.Elements();
            var destinationIndex = destination.Element("index");
            var destinationLibraries = destinationIndex?.Elements();

            foreach (var sourceLibrary in sourceLibraries)
            {
                bool found = false;
                foreach (var destinationLibrary in destinationLibraries)
                {
                    if (destinationLibrary.Name.Equals(sourceLibrary.Name))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                    destinationIndex.Add(sourceLibrary);
            }

            try
            {
                // The destination is saved with prefixed names and then stripped on disk, so the
                // saved file has the original tag names again.
                destination.Save(targetPath);
                RemoveIDprefix(targetPath);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            return null;
        }

        /// <summary>
        /// Only names made of five word-character runs joined by hyphens are changed. An opening
        /// tag must be followed by whitespace: "&lt;1a-2b-3c-4d-5e x=" becomes
        /// "&lt;library_id_1a-2b-3c-4d-5e x=", but "&lt;1a-2b-3c-4d-5e&gt;" is left as it is.
        /// </summary>
        private static string AddIDprefix(string path)
        {
            var text = File.ReadAllText(path);
            // Because N4 expects Tag names to start with a letter, we'll add a 'library_id' prefix to the 
            // UUIDs for the new Tag Names.
            return Regex.Replace(
                Regex.Replace(text, @"<(\w+-\w+-\w+-\w+-\w+)\s+", $"<{LIBRARY_TAG_PREFIX}_$1 "),
                @"</(\w+-\w+-\w+-\w+-\w+)>", $"</{LIBRARY_TAG_PREFIX}_$1>");
        }

        /// <summary>
        /// Every occurrence of the prefix anywhere in the text is removed, not only those in tag
        /// names.
        /// </summary>
        private static void RemoveIDprefix(string path)
        {
            // Remove our prefix so that the UUIDs are the tag names again
            var newText = File.ReadAllText(path).Replace($"{LIBRARY_TAG_PREFIX}_", "");
            File.WriteAllText(path, newText);
        }


        /// <summary>
        /// Each immediate subfolder is one station, and its folder name is used as the station
        /// name. If the folder is missing, GetDirectories throws out of Main.
        /// </summary>
        private static void ImportAXData(string importPath)
        {
            foreach (string stationFolder in Directory.GetDirectories(importPath))
            {
                ImportStation(stationFolder);
            }
        }

        /// <summary>
        /// Rescans the stations directory on every call, which lets a station created moments ago
        /// be found. Uses the export path when given, otherwise the default stations path. Returns
        /// null when no name compares equal.
        /// </summary>
        private static NiagaraStation LookupNiagaraStation(string stationName)
        {
            NiagaraStation station = null;
            NiagaraStation[] stations = NiagaraStation.GetStations(_exportPath == null ? SlatePaths.NiagaraStationsPath : _exportPath);

            for (int i = 0; i < stations.Length; i++)
            {
                if (stations[i].StationName.CompareTo(stationName) == 0)
                {
                    station = stations[i];
                    break;
                }
            }

            return station;
        }

        /// <summary>
        /// Extracts the template zip from the import folder into a folder named after the station
        /// under the same directory that LookupNiagaraStation scans. If the template is missing,
        /// only a log line is written.
        /// </summary>
        private static void CreateNiagaraStation(string stationName)
        {
            string newStationTemplateZip = Path.Combine(_importPath, "StationTemplate.zip");
            string niagaraStationsPath = _exportPath == null ? SlatePaths.NiagaraStationsPath : _exportPath;
            string newStationDirectory = Path.Combine(niagaraStationsPath, stationName);

            if (File.Exists(newStationTemplateZip))
            {
                using (ZipFile zip = new ZipFile(newStationTemplateZip))
                {
                    zip.ExtractProgress += (sender, args) =>
                    {
                        switch (args.EventType)
                        {
                            case ZipProgressEventType.Extracting_BeforeExtractEntry:
                                break;

                            default:
                                break;
                        };
                    };

                    zip.Password = "";
                    zip.ExtractAll(newStationDirectory);
                }
            }
            else
            {
                UpdateLog("  Error: Station template not found.");
            }
        }

        /// <summary>
        /// If creation throws, the error is logged and the lookup is repeated anyway. A station
        /// that is still null makes each device import a no-op, while the device names are still
        /// logged.
        /// </summary>
        private static void ImportStation(string importPathRoot)
        {
            string stationName = Path.GetFileName(importPathRoot);
            UpdateLog("  Importing station..." + stationName);
            
            NiagaraStation station = LookupNiagaraStation(stationName);
            if (station == null)
            {
                UpdateLog("  Station not found, creating...");
                try
                {
                    CreateNiagaraStation(stationName);
                }
                catch (Exception e)
                {
                    UpdateLog(string.Format("  Exception caught: {0}", e.Message));
                    // continue
                }

                station = LookupNiagaraStation(stationName);
            }

            // process devices
            foreach (string devicePath in Directory.GetFiles(importPathRoot, "*.sde"))
            {
                ImportDeviceToStation(station, devicePath);
            }
            
            UpdateLog("-");
        }

        private static void ImportDeviceToStation(NiagaraStation station, string devicePath)
        {
            UpdateLog("    Importing the device: " + Path.GetFileNameWithoutExtension(devicePath));
            string deviceName = Path.GetFileNameWithoutExtension(devicePath);

            if (station != null)
            {
                // A device whose name matches an existing stub is skipped rather than overwritten.
                if (station?.DeviceStubs?.Where(X => X.DeviceName == deviceName).Count() != 0)
                {
                    UpdateLog("    -- Skipping import. A device with the same name already exists!");
                    return;
                }

                try
                {
                    station.ImportDevice(devicePath, deviceName, "", null);
                }
                catch (Exception e)
                {
                    UpdateLog(string.Format("    Exception caught: {0}", e.Message));
                    // continue
                }
            }
        }



    }
}
