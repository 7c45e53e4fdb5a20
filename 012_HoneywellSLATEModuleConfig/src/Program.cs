/*
 * Command-line entry point that loads a device from the command-line arguments, builds its
 * configuration, and logs to SlateCompile.txt in the device folder. Exceptions from loading or
 * building are logged and set exit code -1.
 */
using System;
using Honeywell.SLATE.Common.Helpers;
using System.IO;

using Honeywell.SLATE.Common.DataLayer;
using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.Loggers;
using Honeywell.SLATE.Common.DeviceBuild;

namespace Honeywell.SLATE.ModuleConfig
{
  ///<summary>
  /// Main Program Class
  ///</summary>
  class Program
  {
    static void Main(string[] args)
    {
      //Parse Command Line parameters
      SlateCommandLineHelper cli = new SlateCommandLineHelper();

      string devicePath = cli.GetDevicePath();

      // The logger is created outside the try block so the catch can use it; a failure here or in
      // the steps above is not caught.
      DeviceBuildLogger logger = new DeviceBuildLogger(Path.Combine(devicePath, "SlateCompile.txt"), null);

      try
      {
        //Load the project file path from command line
        SlateDeviceDataProvider provider = new SlateDeviceDataProvider(cli);
        SlateDevice slateDevice = provider.LoadSlateDevice();
        DeviceConfigurationBuilder configBuilder = new DeviceConfigurationBuilder(slateDevice, logger);
        configBuilder.Build();
      }
      catch (Exception ex)
      {
        logger.LogError(ex.Message);
        Environment.ExitCode = -1;
      }
      // Runs after both success and a caught exception, reporting the logger's build result.
      SlateCommandLineHelper.WriteResultToConsole(logger.BuildResult);
    }

  }
}
