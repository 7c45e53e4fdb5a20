/*
 * Entry point that reads a device folder path from the command line, loads the device from that
 * folder's data and builds it, logging to SlateCompile.txt in the same folder. An exception during
 * load or build is logged and makes the process exit with -1, and the build result is then written
 * to the console either way.
 */
using Honeywell.SLATE.Common.DataLayer;
using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.DeviceBuild;
using Honeywell.SLATE.Common.Helpers;
using Honeywell.SLATE.Common.Loggers;
using System;
using System.IO;

namespace Honeywell.SLATE.SlateCompiler
{
    /// <summary>
    /// Main Program
    /// </summary>
    internal class Program
    {
        /// <summary>
        /// Mains the specified arguments.
        /// </summary>
        /// <param name="args">The arguments.</param>
        private static void Main(String[] args)
        {
            SlateCommandLineHelper slateCommandLineHelper = new SlateCommandLineHelper();
            String devicePath = slateCommandLineHelper.GetDevicePath();

            // Open Device Build Logger
            String logPath = Path.Combine(devicePath, "SlateCompile.txt");
            // Created before the try so the catch can log to it; failures here or in GetDevicePath
            // are not caught.
            DeviceBuildLogger deviceBuildLogger = new DeviceBuildLogger(logPath, null);

            try
            {
                // Load Slate Device from file
                SlateDeviceDataProvider slateDeviceDataProvider = new SlateDeviceDataProvider(slateCommandLineHelper);
                SlateDevice slateDevice = slateDeviceDataProvider.LoadSlateDevice();

                // Build Device Buid from Slate Device
                DeviceBuilder builder = new DeviceBuilder(slateDevice, deviceBuildLogger);
                builder.Build();
            }
            catch (Exception exception)
            {
                deviceBuildLogger.LogError(exception.Message);
                // A non-zero exit code marks the run as failed.
                Environment.ExitCode = -1;
            }

            SlateCommandLineHelper.WriteResultToConsole(deviceBuildLogger.BuildResult);
        }
    }
}
