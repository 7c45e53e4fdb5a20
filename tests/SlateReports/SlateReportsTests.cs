/*
 * Drives the reports program's main window in this process against a scratch device. MakeDevice
 * lays out the netvis inputs and points the NetVal register at a units row and an enum set that it
 * writes itself. It also puts the device-info XML beside the program's assembly, where MainForm
 * reads it. Each test shows MainForm and clicks a report button inside WhenOpened, whose timer
 * hands each newly shown window to a handler. The handler reads the grid through Rows and drives
 * the export, and Saved reads the saved spreadsheet back. Dispose removes the shared device-info
 * file after every test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using FarPoint.Win.Spread;
using Honeywell.SLATE.Common.DeviceBuild;
using Honeywell.SLATE.Common.Loggers;
using SlateReports;
using Tests.Support;
using Xunit;

namespace Tests.SlateReports
{
    /// <summary>
    /// The older Reports program (005 SlateReports): its main window reads SlateDeviceInfo.xml beside the exe, and
    /// each report opened from it lists its rows and exports them, on the netvis case3 device after the network
    /// visibility build (010), with units and an enum on its network register.
    /// </summary>
    public class SlateReportsTests : IDisposable
    {
        /// <summary>
        /// One fixed path beside the program for every test, so two tests writing it at the same
        /// moment would overwrite each other's device.
        /// </summary>
        private static readonly string DeviceInfo = Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "SlateDeviceInfo.xml");

        public void Dispose()
        {
            // xUnit makes a new instance for each test and disposes it afterwards, so every test
            // starts without this file; File.Delete does nothing when the file is already gone.
            File.Delete(DeviceInfo);
        }

        // The device folder "dev" and database "db" of case3, named in SlateDeviceInfo.xml beside the exe, built by 010
        // when asked.
        private static void MakeDevice(TestFolder folder, bool build)
        {
            // Both inputs are copied into the same scratch folder, case1 first and case3 second.
            TestFolder.CopyDirectory(TestFolder.DataPath("netvis/case1/input"), folder.Path);
            TestFolder.CopyDirectory(TestFolder.DataPath("netvis/case3/input"), folder.Path);
            // The trailing separator is kept because later paths are built by plain concatenation,
            // as in device + "SlateModReg.xml", and the same strings go into the device-info XML.
            string device = folder.Combine("dev") + Path.DirectorySeparatorChar;
            string db = folder.Combine("db") + Path.DirectorySeparatorChar;
            XDocument modReg = XDocument.Load(device + "SlateModReg.xml");
            // Single throws when NetVal is missing or appears twice, so a changed input fails here
            // and not in the report assertions.
            XElement netVal = modReg.Descendants("register_info").Single(r => (string)r.Element("register_name") == "NetVal");
            // Units 98 matches the U_BACnetCode of the "%" row written below, and enum type 7
            // matches E_EnumID 7 (Off=0, On=1); the NetVal rows expect "%" and "Off,0 On,1"
            // because of these values.
            netVal.SetElementValue("register_datatype", 2);
            netVal.SetElementValue("register_units", 98);
            netVal.SetElementValue("register_enum_type", 7);
            modReg.Save(device + "SlateModReg.xml");
            File.WriteAllText(db + "SlateUnits.xml",
                "<doc><data><Unit><U_Name>percent</U_Name><U_BACnetCode>98</U_BACnetCode><U_ShortName>%</U_ShortName><U_Category>Other</U_Category></Unit></data></doc>");
            File.WriteAllText(db + "SlateEnums.xml", "<doc><data>" +
                "<Enum><E_EnumID>7</E_EnumID><E_Value>0</E_Value><E_Name>Off</E_Name><E_SymName>OFF</E_SymName></Enum>" +
                "<Enum><E_EnumID>7</E_EnumID><E_Value>1</E_Value><E_Name>On</E_Name><E_SymName>ON</E_SymName></Enum></data></doc>");
            string info = "<doc><station_name>StationA</station_name><device_name>Slate1</device_name><device_path>" + device +
                "</device_path><station_path>" + folder.Path + "/</station_path><database_path>" + db + "</database_path></doc>";
            // The same device-info text goes into the device folder and beside the program.
            File.WriteAllText(device + "SlateDeviceInfo.xml", info);
            File.WriteAllText(DeviceInfo, info);
            // Without the build the device has no generated objects, and the empty BACnet report
            // test relies on that.
            if (build)
            {
                var logger = new DeviceBuildLogger(device + "SlateCompile.txt", null);
                new NetworkVisibilityBuilder(device, logger).Build();
                // Checking the build here makes a failed build show as a build failure rather than
                // as wrong report rows.
                Assert.Equal(BuildResult.Success, logger.BuildResult);
            }
        }

        /// <summary>
        /// Controls holds only the form's direct children, so the button must sit directly on the
        /// form; PerformClick runs the handler synchronously, so a modal window opened by it blocks
        /// this call until that window closes.
        /// </summary>
        private static void Click(Form form, string text)
        {
            form.Controls.OfType<Button>().Single(b => b.Text == text).PerformClick();
        }

        /// <summary>
        /// Each row of the first sheet becomes its cell texts joined by "|"; the column headers are
        /// not among these rows, while Saved does see them as the export's first row.
        /// </summary>
        private static List<string> Rows(Form form)
        {
            SheetView sheet = form.Controls.OfType<FpSpread>().Single().Sheets[0];
            return Enumerable.Range(0, sheet.RowCount)
                .Select(r => string.Join("|", Enumerable.Range(0, sheet.ColumnCount).Select(c => sheet.Cells[r, c].Text))).ToList();
        }

        /// <summary>
        /// Runs an action that opens modal windows; each window that opens meanwhile is given to onOpen, from the
        /// message loop, so that onOpen may open a modal window in turn. Windows still open after 30 s are closed.
        /// </summary>
        private static void WhenOpened(Action action, Action<Form> onOpen)
        {
            // Forms already open, such as the main window, are marked seen so that only windows
            // opened by the action reach onOpen.
            var seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            var opened = new List<Form>();
            Stopwatch watch = Stopwatch.StartNew();
            // A Windows Forms timer ticks from the message loop, which keeps running inside a
            // modal loop, so it still sees new windows while action is blocked in one.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // ToList takes a snapshot because handling a form can change OpenForms. A form
                // that exists but is not yet visible is picked up on a later tick.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !seen.Contains(f)).ToList())
                {
                    seen.Add(form);
                    opened.Add(form);
                    // BeginInvoke posts onOpen so that the tick returns first. onOpen may then
                    // block in a modal dialog of its own while the timer keeps ticking and finds
                    // that dialog.
                    form.BeginInvoke(onOpen, form);
                }
                // After 30 s every opened window is closed on each tick, so the blocked calls
                // return and the test ends on its assertions instead of hanging.
                if (watch.Elapsed > TimeSpan.FromSeconds(30))
                {
                    opened.ForEach(f => f.Close());
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // Stopped even when the action throws, so no tick reaches windows of a later test.
                timer.Stop();
            }
        }

        // Export rows of a saved spreadsheet, cell texts joined by "|".
        private static List<string> Saved(string path)
        {
            // The .xls export is read as an XML spreadsheet in this namespace; the header row
            // comes first, followed by the data rows.
            XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";
            return XDocument.Load(path).Descendants(ss + "Row").Select(r => string.Join("|", r.Elements(ss + "Cell").Select(c => c.Value))).ToList();
        }

        /// <summary>
        /// Each case gives a report button's text, its export header and two rows: the Out1 output
        /// and the NetVal register that carries the units and enum from MakeDevice.
        /// </summary>
        [Theory]
        [InlineData("BACnet Interface Report", "Object ID|Object Name|Resource|BACnet Type|Units|Min Value|Max Value|Enumerations",
            "100|m1Base_Out1|m1r1010|Binary Output||0|100|", "101|m1Base_NetVal|m1r1101|Binary Value|%|0|100|Off,0 On,1")]
        [InlineData("Modbus Interface Report", "Registers|Register Name|Resource|Data Type|Data Size|Units|Min Value|Max Value|Enumerations",
            "1 - 1|m1Base_Out1|m1r1002|bool|1||0|100|", "2 - 2|m1Base_NetVal|m1r1101|EnumSingle|2|%|0|100|Off,0 On,1")]
        [InlineData("Wiresheet I/O Block Resource Report", "Block Name|Block Type|Resource|Feature Type|Feature Name",
            "Out1|Binary Output|m1k7|BO|Relay 1", "NetVal|Network Input|Network||")]
        public void ReportOpensFromTheMainWindowListsItsRowsAndExportsThem(string report, string header, string row1, string row2)
        {
            using (var folder = new TestFolder())
            {
                MakeDevice(folder, true);
                string file = folder.Combine("report.xls");
                // Starts empty, so a report that never opens fails the row assertion rather than
                // throwing.
                var rows = new List<string>();
                using (var main = new MainForm())
                {
                    main.Show();
                    // Two windows come in order: the report, which has a grid, and then the file
                    // dialog opened by its export button. The proposed file name must start with
                    // the device name.
                    WhenOpened(() => Click(main, report), form =>
                    {
                        if (form.Controls.OfType<FpSpread>().Any())
                        {
                            rows = Rows(form);
                            Click(form, "Save to Excel Spreadsheet .xls File");
                            // Reached only after the save dialog has closed, because the click
                            // blocks in that dialog's modal loop.
                            form.Close();
                        }
                        else
                        {
                            Assert.StartsWith("Slate1_", FileDialogs.FileName(form).Text);
                            FileDialogs.GoTo(form, file);
                            Click(form, "Save");
                        }
                    });
                }

                // Checked after the main window is disposed, using the rows captured inside the
                // handler.
                Assert.Equal(new[] { row1, row2 }, rows);
                Assert.Equal(new[] { header, row1, row2 }, Saved(file));
            }
        }

        [Fact]
        public void BACnetReportOfADeviceWithoutBACnetObjectsIsEmpty()
        {
            using (var folder = new TestFolder())
            {
                MakeDevice(folder, false);
                // Null until the report opens, so a report that never appears fails Assert.Empty.
                List<string> rows = null;
                using (var main = new MainForm())
                {
                    main.Show();
                    WhenOpened(() => Click(main, "BACnet Interface Report"), form =>
                    {
                        rows = Rows(form);
                        form.Close();
                    });
                }

                Assert.Empty(rows);
            }
        }
    }
}
