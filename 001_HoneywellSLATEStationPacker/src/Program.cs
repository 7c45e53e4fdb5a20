/*
 * Loads a device from the command line, builds its station with the packer, logs to
 * SlateCompile.txt under the device path, and prints the build result to the console.
 */
using System;
using System.IO;
using Honeywell.SLATE.Common.Helpers;
using Honeywell.SLATE.Common.Loggers;
using Honeywell.SLATE.Common.DataLayer;
using Honeywell.SLATE.Common.DeviceBuild;

namespace Honeywell.SLATE.StationPacker
{
    internal class Program
    {
        static void Main(string[] args)
        {
            var helper = new SlateCommandLineHelper();
            string devPath = helper.GetDevicePath();
            // Created outside the try so the catch block can log failures.
            var logger = new DeviceBuildLogger(Path.Combine(devPath, @"SlateCompile.txt"), null);

            try
            {
                var provider = new SlateDeviceDataProvider(new SlateCommandLineHelper());
                var stationPacker = new SlateStationPacker(provider.LoadSlateDevice(), logger);
                stationPacker.Build();
            }
            catch (Exception e)
            {
                logger.LogError(e.Message);
                // Only an exception sets this nonzero exit code.
                Environment.ExitCode = -1;
            }
            // Runs whether the build succeeded or failed.
            SlateCommandLineHelper.WriteResultToConsole(logger.BuildResult);
        }
    }
}
