/*
 * Checks that the device information provider reads the device name from SlateDeviceInfo.xml and
 * starts every designer and web project field empty. It also checks that edits written by
 * SaveConfigFile land in DeviceInfo.xml, and that a second provider opened on the same folder
 * reads them back in field order.
 */
using System.IO;
using System.Linq;
using Honeywell.SLATE.Common.DataLayer;
using Honeywell.SLATE.Common.Helpers;
using Tests.Support;
using Xunit;

namespace Tests.Common
{
    /// <summary>
    /// The device information of the WPF Device Information program (013): read from the device folder and saved there.
    /// </summary>
    public class DeviceInfoDataProviderTests
    {
        private static DeviceInfoDataProvider Open(string device)
        {
            // The provider is built while CommandLine.WithArguments has the device path set as the
            // program argument, which is where the command-line helper passed in finds the device.
            return CommandLine.WithArguments(() => new DeviceInfoDataProvider(new SlateDeviceDataProvider(new SlateCommandLineHelper())), device);
        }

        [Fact]
        public void ReadsTheDeviceAndKeepsASavedValue()
        {
            using (var folder = new TestFolder())
            {
                string device = folder.Path + "/";
                File.WriteAllText(folder.Combine("SlateDeviceInfo.xml"), "<doc><station_name>S1</station_name><device_name>Dev7</device_name><device_path>" + device
                    + "</device_path><database_path>" + device + "</database_path></doc>");

                DeviceInfoDataProvider provider = Open(device);
                Assert.Equal("Dev7", provider.DeviceInternalName);
                Assert.Equal(new[] { "Designer", "Version", "Description" }, provider.WebProjectInfo.Select(item => item.Name));
                Assert.All(provider.WiresheetInfo.Concat(provider.WebProjectInfo), item => Assert.Equal("", item.Value));
                provider.WebProjectInfo.First().Value = "J. Smith";
                // The ampersand in this value checks that the text survives being written to XML
                // and read again unchanged.
                provider.WiresheetInfo.Last().Value = "Boiler & pumps";
                provider.SaveConfigFile();

                // This is a new provider, so any value it shows must have come from the saved file
                // and not from memory.
                DeviceInfoDataProvider reread = Open(device);
                Assert.Equal(new[] { "J. Smith", "", "" }, reread.WebProjectInfo.Select(item => item.Value));
                Assert.Equal(new[] { "", "", "Boiler & pumps" }, reread.WiresheetInfo.Select(item => item.Value));
                Assert.True(File.Exists(folder.Combine("DeviceInfo.xml")));
            }
        }
    }
}
