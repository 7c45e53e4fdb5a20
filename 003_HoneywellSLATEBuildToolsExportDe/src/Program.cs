/*
 * Exports the devices of one or more Niagara stations into .sde files under a chosen destination
 * folder. Main reads the destination and an optional stations folder from the arguments and
 * creates the destination. It then calls ExportN3Data, which treats the folder as one station or
 * as a parent of many. Each station gets a fresh folder under AXData, and each device is exported
 * by the station and copied there. Progress goes to the console and to exportlog.txt through
 * UpdateLog, and the temp path is deleted at the end.
 */
using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Honeywell.SLATE.BuildTools.ExportDevices
{
    class Program
    {
        private static string _exportPath = null;
        private static string _stationsPath = @"C:\SLATETools\Niagara\Niagara-3.8.38\stations";
        /// <summary>
        /// Shared by every station in the run, so duplicate suffixes keep counting: the first
        /// renamed device anywhere gets _1, the next _2.
        /// </summary>
        private static int counter = 0;

        private static string _logFilePath => Path.Combine(_exportPath, "exportlog.txt");

        /// <summary>
        /// 1st parameter: export destination path - mandatory
        /// 2nd parameter: stations folder path - optional
        /// </summary>
        static int Main(string[] args)
        {
            try
            {
                // With no arguments this indexing throws, and the catch returns -1 after a key
                // press.
                _exportPath = args[0];
                if (args.Length > 1)
                {
                    _stationsPath = args[1];
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Input parameter error!");
                Console.WriteLine(ex.Message);
                Console.ReadKey();
                return -1;
            }

            // ExportN3Station puts each station in its own folder under AXData.
            string exportPathStations = Path.Combine(_exportPath, "AXData");
            // This must run before the first UpdateLog, because the log file lives in this folder.
            Directory.CreateDirectory(_exportPath);

            UpdateLog(DateTime.Now.ToString() + " Export started.");
            UpdateLog("  Source Directory: " + _stationsPath);
            UpdateLog("-");

            ExportN3Data(exportPathStations);

            FilesystemHelper.DeleteDirectory(SlatePaths.TempPath);

            UpdateLog(DateTime.Now.ToString() + " Export ended.");
            UpdateLog("-");
            UpdateLog("");

            return 0;
        }

        static void UpdateLog(string msg)
        {
            // A lone "-" is expanded into a separator line.
            msg = msg == "-" ? "------------------------------------------------------------------------" : msg;
            // The file is opened in append mode and closed for each message, so every line is
            // written before the next step runs.
            StreamWriter logFile = new StreamWriter(_logFilePath, true);
            logFile.WriteLine(msg); logFile.Close();
            Console.WriteLine(msg);
        }

        static bool IsBulkExport(string stationsPath)
        {
            // A config.bog directly in the folder marks a single station, so its absence means the
            // folder holds several stations.
            return Directory.GetFiles(stationsPath, "config.bog", SearchOption.TopDirectoryOnly).Length == 0;
        }

        static void ExportN3Data(string exportPath)
        {
            if (!IsBulkExport(_stationsPath))
            {
                ExportN3Station(new NiagaraStation(_stationsPath), exportPath);
                return;
            }

            foreach (NiagaraStation station in NiagaraStation.GetStations(_stationsPath))
            {
                ExportN3Station(station, exportPath);
            }
        }

        static void ExportN3Station(NiagaraStation station, string exportPathRoot)
        {
            IEnumerable<NiagaraDevice> deviceList = station?.DeviceStubs;

            string exportPathStation = Path.Combine(exportPathRoot, station.ToString());
            if (Directory.Exists(exportPathStation))
            {
                // The loop polls every 100 ms until the deletion is visible, so CreateDirectory
                // does not act on a folder that is still being removed.
                Directory.Delete(exportPathStation, true);
                while (Directory.Exists(exportPathStation)) Thread.Sleep(100);
            }
            Directory.CreateDirectory(exportPathStation);

            UpdateLog("  Exporting all devices from station: " + station.ToString());

            foreach (NiagaraDevice device in deviceList)
            {
                ExportN3Device(station, device, exportPathStation);
            }

            UpdateLog("-");
        }

        static void ExportN3Device(NiagaraStation station, NiagaraDevice device, string exportPathStation)
        {
            UpdateLog("    Exporting the device: " + device.ToString());
            try
            {
                string deviceFileNameOnly = device.DeviceName;
                string fileName = Path.Combine(exportPathStation, deviceFileNameOnly + ".sde");

                // A clash adds a suffix once, for example AHU.sde already present gives AHU_1.sde.
                if (File.Exists(fileName))
                {
                    deviceFileNameOnly = deviceFileNameOnly + "_" + ++counter;
                    fileName = Path.Combine(exportPathStation, deviceFileNameOnly + ".sde");
                }

                Func<bool> cancelCheck = null;
                Action<int> progress = null;
                // The returned path is the exported file, which is then copied under the station
                // folder.
                var srcFile = station.ExportDevice(device, "", cancelCheck, progress, deviceFileNameOnly, true);
                FilesystemHelper.CopyFile(srcFile, fileName, false);
            }
            catch (Exception ex)
            {
                // A failure is logged and the caller's loop moves on to the next device.
                UpdateLog(String.Format("      Exception caught: {0}", ex.Message));
            }
        }
    }
}
