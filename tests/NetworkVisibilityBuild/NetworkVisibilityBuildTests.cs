using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Honeywell.SLATE.Common.DeviceBuild;
using Honeywell.SLATE.Common.Loggers;
using Tests.Support;
using Xunit;

namespace Tests.NetworkVisibilityBuild
{
    /// <summary>
    /// The network visibility build step (010) on the device folders of shared/fixtures/netvis: tests/Data/netvis
    /// holds case1 whole and, of case2..4, the input files that differ from case1.
    /// </summary>
    public class NetworkVisibilityBuildTests
    {
        private static readonly string Exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Honeywell.SLATE.NetworkVisibilityBuild.exe");

        // Device folder "dev" and database folder "db" of a fixture case, with the SlateDeviceInfo.xml the fixtures describe.
        private static string MakeDevice(TestFolder folder, string caseName, string separator)
        {
            TestFolder.CopyDirectory(TestFolder.DataPath("netvis/case1/input"), folder.Path);
            if (caseName != "case1")
            {
                TestFolder.CopyDirectory(TestFolder.DataPath("netvis/" + caseName + "/input"), folder.Path);
            }
            string device = folder.Combine("dev");
            File.WriteAllText(Path.Combine(device, "SlateDeviceInfo.xml"),
                "<doc><station_name>StationA</station_name><device_name>Slate1</device_name><device_path>" + device + separator +
                "</device_path><station_path>" + folder.Combine("st") + separator + "</station_path><database_path>" + folder.Combine("db") + separator +
                "</database_path></doc>");
            return device;
        }

        // Element names and trimmed texts, in document order.
        private static string[] XmlText(string path)
        {
            return XDocument.Load(path).Descendants().Select(e => e.Name + "=" + (e.HasElements ? "" : e.Value.Trim())).ToArray();
        }

        // The texts of each child of each object, objects split by " | ".
        private static string Objects(string path, string element)
        {
            return string.Join(" | ", XDocument.Load(path).Root.Elements(element).Select(o => string.Join(",", o.Elements().Select(e => e.Value.Trim()))));
        }

        [Fact]
        public void BuildWritesTheNetworkFilesOfTheDevice()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder, "case1", "/");

                ToolRun run = TestFolder.Run(Exe, folder.Path, device);

                Assert.Equal(0, run.ExitCode);
                Assert.Contains("Completed succesfully", run.Error);
                foreach (string name in new[] { "SlateModReg.xml", "SlateBACnetObjects.xml", "SlateNetworkConfigModbus.xml", "SlateModbusRegisters.xml" })
                {
                    Assert.Equal(XmlText(TestFolder.DataPath("netvis/case1/expected_after_compile/" + name)), XmlText(Path.Combine(device, name)));
                }
                Assert.Equal(File.ReadAllText(TestFolder.DataPath("netvis/case1/expected_after_compile/SlateCompile.txt")).Trim(),
                    File.ReadAllText(Path.Combine(device, "SlateCompile.txt")).Trim());
            }
        }

        [Fact]
        public void BuildOfAFolderWithoutDeviceFilesFails()
        {
            using (var folder = new TestFolder())
            {
                ToolRun run = TestFolder.Run(Exe, folder.Path, folder.Path);

                Assert.NotEqual(0, run.ExitCode);
                Assert.Contains("Completed with Errors", run.Error);
                Assert.Contains("Error: No Device Information File", File.ReadAllText(folder.Combine("SlateCompile.txt")));
            }
        }

        // case2: user files keep the BACnet rename (500 SP), the user's visibility (Label hidden, Counter shown) and
        // Modbus number 40 (its name reset), numbering going on at 41; case3: an output block bound to a feature takes
        // its registers, a network block of BACnet type 5 makes a BV; case4: an unhidden register gets its
        // BACnet id (12001) and the Modbus number after the 3 registers of the string at 3.
        [Theory]
        [InlineData("case2",
            "100,m1Base_In1,3,1,0,0,m1r1001,Physical I/O,none,none,none,0,100,0,0 | 500,SP,2,6,0,0,m1r1005,Settings,none,none,none,0,100,0,0 | " +
            "12001,m1Base_Counter,2,8,0,0,m1r2001,Settings,none,Read Only,Operator,5,50,0,0",
            "1,m1Base_In1,1,1,0,m1r1001,Physical I/O,none,none,none,0,,100,0,0 | 40,m1Base_Setpoint,6,2,0,m1r1005,Settings,none,none,none,0,,100,0,0 | " +
            "41,m1Base_Counter,8,4,0,m1r2001,Settings,none,Read Only,Operator,5,,50,0,0")]
        [InlineData("case3",
            "100,m1Base_Out1,4,1,0,0,m1r1010,Physical I/O,none,none,none,0,100,0,0,m1r1011,m1r1012,0,0,0 | " +
            "101,m1Base_NetVal,5,6,0,0,m1r1101,Network I/O,none,none,none,0,100,0,0",
            "1,m1Base_Out1,1,1,0,m1r1002,Physical I/O,none,none,none,0,,100,0,0 | 2,m1Base_NetVal,6,2,0,m1r1101,Network I/O,none,none,none,0,,100,0,0")]
        [InlineData("case4",
            "100,m1Base_In1,3,1,0,0,m1r1001,Physical I/O,none,none,none,0,100,0,0 | 11005,m1Base_Setpoint,2,6,0,0,m1r1005,Settings,none,none,none,0,100,0,0 | " +
            "11006,m1Base_Label,40,14,0,0,m1r1006,Settings,none,none,none,0,100,0,0 | 12001,m1Base_Counter,2,8,0,0,m1r2001,Settings,none,Read Only,none,0,100,0,0",
            "1,m1Base_In1,1,1,0,m1r1001,Physical I/O,none,none,none,0,,100,0,0 | 2,m1Base_Setpoint,6,2,0,m1r1005,Settings,none,none,none,0,,100,0,0 | " +
            "3,m1Base_Label,14,5,0,m1r1006,Settings,none,none,none,0,,100,0,0 | 6,m1Base_Counter,8,4,0,m1r2001,Settings,none,Read Only,none,0,,100,0,0")]
        public void BuildKeepsUserEditsAndBlockBindings(string caseName, string bacnetObjects, string modbusRegisters)
        {
            using (var folder = new TestFolder())
            {
                // Paths in SlateDeviceInfo.xml without a closing separator.
                string device = MakeDevice(folder, caseName, "");
                var logger = new DeviceBuildLogger(Path.Combine(device, "SlateCompile.txt"), null);

                new NetworkVisibilityBuilder(device, logger).Build();

                Assert.Equal(BuildResult.Success, logger.BuildResult);
                Assert.Equal(bacnetObjects, Objects(Path.Combine(device, "SlateBACnetObjects.xml"), "BACnet_object"));
                Assert.Equal(modbusRegisters, Objects(Path.Combine(device, "SlateModbusRegisters.xml"), "modbus_register"));
            }
        }
    }
}
