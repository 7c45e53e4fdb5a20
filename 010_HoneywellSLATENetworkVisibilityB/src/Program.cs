/*
 * Runs a device build from the command line: it takes the device folder from the command-line
 * helper and logs to SlateCompile.txt in that folder. It then runs the network-visibility builder
 * and prints the logger's build result to the console.
 */
using System;
using System.IO;

using Honeywell.SLATE.Common.DeviceBuild;
using Honeywell.SLATE.Common.Helpers;
using Honeywell.SLATE.Common.Loggers;

namespace Honeywell.SLATE.NetworkVisibilityBuild
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            var commandLineHelper = new SlateCommandLineHelper();

            // Get the device's base folder.
            string devicePath = commandLineHelper.GetDevicePath();

            // Create the logger.
            var buildLogger = new DeviceBuildLogger(Path.Combine(devicePath, "SlateCompile.txt"), null);

            // The logger is created before this try, so the catch can still record the exception
            // in it.
            try
            {
                // Create the builder.
                var networkVisibilityBuilder = new NetworkVisibilityBuilder(commandLineHelper.GetDevicePath(), buildLogger);

                // Build the device.
                networkVisibilityBuilder.Build();
            }
            catch (Exception exception)
            {
                buildLogger.LogError(exception.Message);
                // Marks the failure in the process exit status. The result summary below is still
                // printed after an exception.
                Environment.ExitCode = -1;
            }

            // Write the results.
            SlateCommandLineHelper.WriteResultToConsole(buildLogger.BuildResult);
        }
    }
}
