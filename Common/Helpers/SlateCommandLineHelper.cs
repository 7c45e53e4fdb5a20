using System;
using Honeywell.SLATE.Common.Loggers;

namespace Honeywell.SLATE.Common.Helpers
{
    /// <summary>
    /// Reads the command line of the SLATE tools: the first argument is the device folder.
    /// </summary>
    public class SlateCommandLineHelper
    {
        public string GetDevicePath()
        {
            string[] arguments = Environment.GetCommandLineArgs();
            return arguments.Length > 1 ? arguments[1] : string.Empty;
        }

        /// <summary>
        /// Writes the result words of the older compile tools to standard error.
        /// </summary>
        public static void WriteResultToConsole(BuildResult result)
        {
            Console.Error.WriteLine(result == BuildResult.Success ? "Completed succesfully" : "Completed with Errors");
        }
    }
}
