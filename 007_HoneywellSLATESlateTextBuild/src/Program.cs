/*
 * Console entry point: it takes a device folder from the command line, builds that folder's
 * language databases, logs any failure to SlateCompile.txt there, prints the logger's result and
 * sets the process exit code.
 */
using Honeywell.SLATE.Common.DataLayer;
using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.Helpers;
using Honeywell.SLATE.Common.Loggers;
using System;
using System.IO;

namespace Honeywell.SLATE.SlateTextBuild
{
    class Program
    {
        static void Main(string[] args)
        {
            BuildResult buildResult = BuildResult.Success;

            SlateCommandLineHelper slateCommandLineHelper = new SlateCommandLineHelper();
            string devicePath = slateCommandLineHelper.GetDevicePath();

            DeviceBuildLogger deviceBuildLogger = new DeviceBuildLogger(Path.Combine(devicePath, @"SlateCompile.txt"), null);

            try
            {
                // The default database is created before the custom ones are refreshed; an
                // exception in either step skips the rest and is logged.
                SlateStringsProvider.CreateDefaultLanguageDatabase(devicePath);
                SlateStringsProvider.RefreshCustomLanguageDatabases(devicePath);
            }
            catch (Exception ex)
            {
                buildResult = BuildResult.Error;
                deviceBuildLogger.LogError(ex.Message);
            }

            SlateCommandLineHelper.WriteResultToConsole(deviceBuildLogger.BuildResult);
            // Only a caught exception makes this -1; otherwise the exit code is 0.
            Environment.ExitCode = buildResult == BuildResult.Success ? 0 : -1;
        }
    }
}
