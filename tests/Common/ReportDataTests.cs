/*
 * Builds a test device from the netvis fixtures, patches its registers, units and enumerations,
 * and runs the network visibility build. Each test then checks one report the device service
 * derives from the result: BACnet objects, Modbus registers or wiresheet blocks. The report items
 * are turned into string rows and passed through Export, so both the item properties and the
 * exported CSV text are checked. Later steps alter the device files to show how each report reacts
 * to input it cannot read.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Honeywell.SLATE.Common.Csv;
using Honeywell.SLATE.Common.DataLayer;
using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.DeviceBuild;
using Honeywell.SLATE.Common.Helpers;
using Honeywell.SLATE.Common.Loggers;
using Honeywell.SLATE.Common.Services;
using Tests.Support;
using Xunit;

namespace Tests.Common
{
    /// <summary>
    /// The report data of the WPF Reports program, read through the device service and exported through CsvWriter as
    /// its view models do, on the netvis case3 device (an output block bound to feature k7 "Relay 1", a network block)
    /// after the network visibility build, with a unit (98, %) on NetVal and enumeration 7 on Out1.
    /// </summary>
    public class ReportDataTests
    {
        /// <summary>
        /// The case3 input is copied after case1 into one folder. The device and database folders
        /// then get an info file pointing at them, a single unit (98, %), enumeration 7 with values
        /// 0 to 2, and empty system data, before the registers are edited and the build runs.
        /// </summary>
        private static SlateDeviceService BuiltDevice(TestFolder folder)
        {
            TestFolder.CopyDirectory(TestFolder.DataPath("netvis/case1/input"), folder.Path);
            TestFolder.CopyDirectory(TestFolder.DataPath("netvis/case3/input"), folder.Path);
            string device = folder.Combine("dev");
            File.WriteAllText(Path.Combine(device, "SlateDeviceInfo.xml"), "<doc><station_name>StationA</station_name><device_name>Slate1</device_name><device_path>" +
                device + "</device_path><database_path>" + folder.Combine("db") + "</database_path></doc>");
            File.WriteAllText(folder.Combine("db", "SlateUnits.xml"),
                "<doc><data><Unit><U_Name>percent</U_Name><U_BACnetCode>98</U_BACnetCode><U_ShortName>%</U_ShortName><U_Category>Other</U_Category></Unit></data></doc>");
            File.WriteAllText(folder.Combine("db", "SlateEnums.xml"), "<doc><data>" + string.Concat(new[] { "Off", "Standby", "Run" }.Select((name, i) =>
                "<Enum><E_EnumID>7</E_EnumID><E_Value>" + i + "</E_Value><E_Name>" + name + "</E_Name></Enum>")) + "</data></doc>");
            File.WriteAllText(folder.Combine("db", "SystemData.xml"), "<doc><data/></doc>");
            string modReg = Path.Combine(device, "SlateModReg.xml");
            XDocument registers = XDocument.Load(modReg);
            XElement[] infos = registers.Descendants("register_info").ToArray();
            // The first register_info gets enumeration 7 and the second gets unit code 98, and the
            // reports show these on Out1 and NetVal, so the fixture's register order matters here.
            infos[0].Element("register_enum_type").Value = "7";
            infos[1].Element("register_units").Value = "98";
            registers.Save(modReg);
            // The build reads the SlateModReg.xml saved just above, so the edits must come first.
            new NetworkVisibilityBuilder(device, new DeviceBuildLogger(Path.Combine(device, "SlateCompile.txt"), null)).Build();

            // Blocks of other types are not in the report.
            string ioMap = Path.Combine(device, "SlatePreCompileBlockIOMap.xml");
            File.WriteAllText(ioMap, File.ReadAllText(ioMap).Replace("</doc>",
                "<block><blockname>Add1</blockname><blocktype>Add</blocktype><blockunits>0</blockunits><blockUUID>~none~</blockUUID></block></doc>"));

            var service = new SlateDeviceService(new SlateDeviceDataProvider(new SlateCommandLineHelper()), null);
            // The device is loaded once, with the path on the command line. The tests later read
            // DevicePath and the reports outside WithArguments, relying on the device loaded here.
            CommandLine.WithArguments(() => service.ActualDesignerDevice, device);
            return service;
        }

        /// <summary>
        /// Writes the header line and the rows through CsvWriter and returns the file text. When
        /// rawItems is given, its item at the same index is written as given before that row's
        /// cells; when it is null, every raw is null and only the cells are written.
        /// </summary>
        private static string Export(TestFolder folder, IEnumerable<string> headers, IEnumerable<string[]> rows, IEnumerable<string> rawItems = null)
        {
            string path = folder.Combine("report.csv");
            using (var csv = new CsvWriter(path))
            {
                csv.WriteLine(headers);
                foreach (var row in rows.Select((cells, i) => new { cells, raw = rawItems?.ElementAt(i) }))
                {
                    if (row.raw != null) csv.WriteRawItem(row.raw);
                    csv.WriteLine(row.cells);
                }
            }
            return File.ReadAllText(path);
        }

        [Fact]
        public void BacNetReportListsTheObjectsUpToAnUnreadableOneAndExportsThem()
        {
            using (var folder = new TestFolder())
            {
                SlateDeviceService service = BuiltDevice(folder);

                List<SlateBacNetObject> objects = service.BacNetObjects.ToList();
                // Out1 has no unit, so its Units cell is empty. EnumsText joins name,value pairs
                // with spaces, so enumeration 7 with values 0 to 2 reads "Off,0 Standby,1 Run,2".
                string[][] rows = objects.Select(p => new[] { p.Id, p.Name, p.Resource, p.BacNetTypeText, p.Unit.ShortName, p.RangeMin, p.RangeMax, p.EnumsText }).ToArray();

                Assert.Equal(new[] { "100|m1Base_Out1|m1r1010|Binary Output||0|100|Off,0 Standby,1 Run,2", "101|m1Base_NetVal|m1r1101|Binary Value|%|0|100|" },
                    rows.Select(r => string.Join("|", r)));
                // Only the Enumerations cell of Out1 is quoted, because it holds commas. Empty
                // cells stay empty and each line ends with CRLF.
                Assert.Equal("Object ID,Object Name,Resource,BACnet Type,Units,Min Value,Max Value,Enumerations\r\n" +
                    "100,m1Base_Out1,m1r1010,Binary Output,,0,100,\"Off,0 Standby,1 Run,2\"\r\n101,m1Base_NetVal,m1r1101,Binary Value,%,0,100,\r\n",
                    Export(folder, new[] { "Object ID", "Object Name", "Resource", "BACnet Type", "Units", "Min Value", "Max Value", "Enumerations" }, rows));

                // An unknown BACnet type or units code ends the list before that object.
                string path = Path.Combine(service.ActualDesignerDevice.DevicePath, "SlateBACnetObjects.xml");
                // Unit 97 is not in SlateUnits.xml, so object 101 ends the list and only 100 is
                // left. Changing BACnet_type 4 to 99 then breaks object 100, the first one, so
                // nothing is left. A deleted file also yields an empty list rather than an
                // exception.
                File.WriteAllText(path, File.ReadAllText(path).Replace("<units>98</units>", "<units>97</units>"));
                Assert.Equal(new[] { "100" }, service.BacNetObjects.Select(p => p.Id));
                File.WriteAllText(path, File.ReadAllText(path).Replace("<BACnet_type>4</BACnet_type>", "<BACnet_type>99</BACnet_type>"));
                Assert.Empty(service.BacNetObjects);
                File.Delete(path);
                Assert.Empty(service.BacNetObjects);
            }
        }

        [Fact]
        public void ModbusReportListsTheRegisterRangesAndExportsThemAsText()
        {
            using (var folder = new TestFolder())
            {
                SlateDeviceService service = BuiltDevice(folder);
                string path = Path.Combine(service.ActualDesignerDevice.DevicePath, "SlateModbusRegisters.xml");
                // A string of 5 bytes takes 3 registers; a register without enum_type shows no enumeration.
                XDocument doc = XDocument.Load(path);
                XElement netVal = doc.Root.Elements("modbus_register").Last();
                netVal.Element("data_size").Value = "5";
                netVal.Element("enum_type").Remove();
                doc.Save(path);

                List<SlateModbusObject> registers = service.ModbusObjects.ToList();
                string[][] rows = registers.Select(p => new[] { p.Name, p.Resource, p.DataType.ToString(), p.DataSize.ToString(), p.Unit.ShortName, p.RangeMin, p.RangeMax, p.EnumsText }).ToArray();

                // Out1 takes register 1. NetVal starts at 2, and its 5 bytes need 3 two-byte
                // registers, so its range is 2 - 4, while DataType stays U16.
                Assert.Equal(new[] { "1 - 1", "2 - 4" }, registers.Select(p => p.RegistersRange));
                Assert.Equal(new[] { "m1Base_Out1|m1r1002|bool|1||0|100|Off,0 Standby,1 Run,2", "m1Base_NetVal|m1r1101|U16|5|%|0|100|" },
                    rows.Select(r => string.Join("|", r)));
                Assert.Equal("Registers,Register Name,Resource,Data Type,Data Size,Units,Min Value,Max Value,Enumerations\r\n" +
                    "\"=\"\"1 - 1\"\"\",m1Base_Out1,m1r1002,bool,1,,0,100,\"Off,0 Standby,1 Run,2\"\r\n\"=\"\"2 - 4\"\"\",m1Base_NetVal,m1r1101,U16,5,%,0,100,\r\n",
                    Export(folder, new[] { "Registers", "Register Name", "Resource", "Data Type", "Data Size", "Units", "Min Value", "Max Value", "Enumerations" },
                        rows, registers.Select(p => $"\"=\"\"{p.RegistersRange}\"\"\"")));
            }
        }

        [Fact]
        public void BlockResourceReportListsIOAndNetworkBlocksAndExportsThem()
        {
            using (var folder = new TestFolder())
            {
                SlateDeviceService service = BuiltDevice(folder);

                // Out1 is bound to feature k7, so its resource is m1k7 with type BO and name Relay
                // 1. The network block has resource Network and empty feature columns, and the
                // Add1 block added in BuiltDevice is left out.
                string[][] rows = service.WiresheetBlocks.Select(b => new[] { b.BlockName, b.BlockTypeText, b.DesignerResource, b.FeatureType, b.FeatureName }).ToArray();

                Assert.Equal("Block Name,Block Type,Resource,Feature Type,Feature Name\r\nOut1,Binary Output,m1k7,BO,Relay 1\r\nNetVal,Network Input,Network,,\r\n",
                    Export(folder, new[] { "Block Name", "Block Type", "Resource", "Feature Type", "Feature Name" }, rows));

                // An unreadable block map gives no blocks.
                string ioMap = Path.Combine(service.ActualDesignerDevice.DevicePath, "SlatePreCompileBlockIOMap.xml");
                // This removes only the blockname of the Add1 block appended in BuiltDevice. The
                // whole report then comes back empty instead of just skipping that block.
                File.WriteAllText(ioMap, File.ReadAllText(ioMap).Replace("<blockname>Add1</blockname>", ""));
                Assert.Empty(service.WiresheetBlocks);
            }
        }
    }
}
