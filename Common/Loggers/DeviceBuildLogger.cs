using System.IO;

namespace Honeywell.SLATE.Common.Loggers
{
    /// <summary>
    /// Appends the lines of a device build step to its log file (SlateCompile.txt).
    /// </summary>
    public class DeviceBuildLogger
    {
        private readonly string logFilePath;

        /// <summary>
        /// The second argument is passed as null by every build step.
        /// </summary>
        public DeviceBuildLogger(string logFilePath, string logContext)
        {
            this.logFilePath = logFilePath;
            BuildResult = BuildResult.Success;
        }

        public BuildResult BuildResult { get; private set; }

        public void Log(string message)
        {
            using (StreamWriter writer = new StreamWriter(logFilePath, true))
            {
                writer.WriteLine(message);
            }
        }

        public void LogError(string message)
        {
            BuildResult = BuildResult.Error;
            Log("Error: " + message);
        }
    }
}
