/*
 * Tests the Network Visibility program in two ways: as a separate process started from a scratch
 * copy of its built files, and as forms created inside the test process and driven through the
 * FormDriver helpers. Each test starts from a fresh TestFolder, copies the netvis fixtures in with
 * MakeDevice, and writes a SlateDeviceInfo.xml that points at that folder's "dev" and "db"
 * subfolders. The process tests put that file beside the copied exe, while the window tests put it
 * in the scratch folder and set sExecutionPath to it. Results are checked by comparing XML element
 * sequences, grid columns joined with commas, and the message box texts that WithModals collects
 * while a call runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using FarPoint.Win.Spread;
using SlateNetworkVisibility;
using Tests.Support;
using static Tests.Support.FormDriver;
using Xunit;

namespace Tests.SlateNetworkVisibility
{
    /// <summary>
    /// The older Network Visibility program (014 SlateNetworkVisibility): -compile and a bad argument as processes on
    /// the netvis fixtures, its start as a process, its window and dialogs in this process (Xvfb).
    /// </summary>
    public class SlateNetworkVisibilityTests
    {
        /// <summary>
        /// CopyProgram copies every listed file from here, and File.Copy throws if one is missing,
        /// so the test fails during setup rather than in its assertions.
        /// </summary>
        private static readonly string BinFolder = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// These are the four files that -compile must leave in the device folder. Each one is
        /// compared with the same file under the case's expected_after_compile folder, and
        /// SlateCompile.txt is checked on its own because it is the same for every case.
        /// </summary>
        private static readonly string[] Outputs = { "SlateModReg.xml", "SlateBACnetObjects.xml", "SlateNetworkConfigModbus.xml", "SlateModbusRegisters.xml" };

        /// <summary>A copy of the built program (exe and the dlls it loads) in folder "exe" of the scratch folder.</summary>
        private static string CopyProgram(TestFolder folder)
        {
            // Each test gets its own exe folder, so the SlateDeviceInfo.xml that MakeDevice writes
            // next to the exe belongs to this test alone.
            string exeFolder = folder.Combine("exe");
            Directory.CreateDirectory(exeFolder);
            foreach (string name in new[] { "SlateNetworkVisibility.exe", "SlateNetworkVisibility.exe.config", "FarPoint.dll", "System.Resources.Extensions.dll",
                "System.Memory.dll", "System.Buffers.dll", "System.Numerics.Vectors.dll", "System.Runtime.CompilerServices.Unsafe.dll" })
            {
                // File.Copy is called without overwrite and throws if the target already exists;
                // the freshly created folder rules that out.
                File.Copy(Path.Combine(BinFolder, name), Path.Combine(exeFolder, name));
            }
            return Path.Combine(exeFolder, "SlateNetworkVisibility.exe");
        }

        /// <summary>
        /// Device folder "dev" and database folder "db" of a fixture case (tests/Data/netvis holds case1 whole and the
        /// input files of case2..4 that differ), named by a SlateDeviceInfo.xml in infoFolder; returns the device path
        /// with its closing separator.
        /// </summary>
        private static string MakeDevice(TestFolder folder, string caseName, string infoFolder)
        {
            // Order matters here: case1 supplies the full set of input files first, and the named
            // case's differing files are copied second so that they end up over case1's. For case1
            // itself, the second copy repeats the first.
            TestFolder.CopyDirectory(TestFolder.DataPath("netvis/case1/input"), folder.Path);
            TestFolder.CopyDirectory(TestFolder.DataPath("netvis/" + caseName + "/input"), folder.Path);
            // The closing "/" lets callers build file paths by plain concatenation, as in device +
            // "SlateModReg.xml". The same string is written into device_path and later compared
            // with sDevicePath, so its exact form matters.
            string device = folder.Combine("dev") + "/";
            File.WriteAllText(Path.Combine(infoFolder, "SlateDeviceInfo.xml"),
                "<doc><station_name>StationA</station_name><device_name>Slate1</device_name><device_path>" + device +
                "</device_path><station_path>" + folder.Path + "/</station_path><database_path>" + folder.Combine("db") + "/</database_path></doc>");
            return device;
        }

        // Element names and trimmed texts, in document order.
        private static string[] XmlText(string path)
        {
            // An element with children contributes only its name, and a leaf contributes
            // name=text. Attributes and whitespace around text are ignored, so <a><b> x </b></a>
            // becomes ["a=", "b=x"]. Two files therefore match when they hold the same elements in
            // the same order with the same trimmed text.
            return XDocument.Load(path).Descendants().Select(e => e.Name + "=" + (e.HasElements ? "" : e.Value.Trim())).ToArray();
        }

        /// <summary>
        /// fMain as the program makes it when started without arguments: its constructor reads the process's command
        /// line, so the test host's own arguments are set aside meanwhile.
        /// </summary>
        private static fMain NewMain()
        {
            return CommandLine.WithoutArguments(() => new fMain());
        }

        // The main form as its Load leaves it after reading SlateDeviceInfo.xml and Version.xml.
        private static fMain MainOf(string device)
        {
            // These are the values case1 supplies when Load runs.
            // MainWindowReadsTheDeviceAndOpensItsScreens confirms 4.9.1, and the same value
            // reappears as axtool_version in the files that the screens save.
            fMain main = NewMain();
            main.sStationName = "StationA";
            main.sDeviceName = "Slate1";
            main.sDevicePath = device;
            main.sAXToolVersion = "4.9.1";
            return main;
        }

        /// <summary>
        /// The theory runs once per fixture case, and each run checks the four outputs against that
        /// case's own expected files.
        /// </summary>
        [Theory]
        [InlineData("case1")]
        [InlineData("case2")]
        [InlineData("case3")]
        [InlineData("case4")]
        public void CompileWritesTheNetworkFilesOfTheDevice(string caseName)
        {
            using (var folder = new TestFolder())
            {
                string exe = CopyProgram(folder);
                string device = MakeDevice(folder, caseName, Path.GetDirectoryName(exe));

                // The program runs with the scratch folder as its working directory and "-compile"
                // as its only argument. Its result is read from the exit code and its error
                // stream.
                ToolRun run = TestFolder.Run(exe, folder.Path, "-compile");

                Assert.Equal(0, run.ExitCode);
                // Trimming the error text first means trailing whitespace or a final newline does
                // not affect the EndsWith check.
                Assert.EndsWith("Completed succesfully", run.Error.Trim());
                foreach (string name in Outputs)
                {
                    // The fixture file is given first, so xUnit reports the fixture as the
                    // expected side.
                    Assert.Equal(XmlText(TestFolder.DataPath("netvis/" + caseName + "/expected_after_compile/" + name)), XmlText(device + name));
                }
                // The compile log is the same for every case.
                Assert.Equal(File.ReadAllText(TestFolder.DataPath("netvis/case1/expected_after_compile/SlateCompile.txt")).Trim(),
                    File.ReadAllText(device + "SlateCompile.txt").Trim());
            }
        }

        [Fact]
        public void AnyOtherArgumentExitsWithoutWriting()
        {
            using (var folder = new TestFolder())
            {
                string exe = CopyProgram(folder);
                MakeDevice(folder, "case1", Path.GetDirectoryName(exe));
                // The snapshot pairs every file path under the scratch folder with its content,
                // including the copied exe and dlls. Reading the binaries as text still gives
                // comparable strings, because the same decoding runs both times.
                Func<string[]> files = () => Directory.GetFiles(folder.Path, "*", SearchOption.AllDirectories).Select(f => f + ":" + File.ReadAllText(f)).ToArray();
                string[] before = files();

                ToolRun run = TestFolder.Run(exe, folder.Path, "-foo");

                // Exit code 2 separates a rejected argument from the 0 returned by a successful
                // compile.
                Assert.Equal(2, run.ExitCode);
                // The comparison is ordered, so it also depends on GetFiles listing an unchanged
                // folder in the same order both times.
                Assert.Equal(before, files());
            }
        }

        [Fact]
        public void ProgramStartsWithoutArguments()
        {
            using (var folder = new TestFolder())
            {
                string exe = CopyProgram(folder);
                string device = MakeDevice(folder, "case1", Path.GetDirectoryName(exe));
                // The exe path is quoted so that a scratch path containing spaces is passed as a
                // single command.
                StartsAndStays(folder.Path, device, "\"" + exe + "\"");
            }
        }

        [Fact]
        public void MainWindowReadsTheDeviceAndOpensItsScreens()
        {
            using (var folder = new TestFolder())
            {
                // Here the info file goes into the scratch folder itself, matching the
                // sExecutionPath set below, instead of beside a copied exe.
                string device = MakeDevice(folder, "case1", folder.Path);
                using (fMain main = NewMain())
                {
                    main.sExecutionPath = folder.Path;
                    // Show runs the form's Load handler. The empty result means Load raised no
                    // message box, and any modal that did open would be answered with OK.
                    Assert.Empty(WithModals(() => main.Show(), DialogResult.OK));
                    Assert.Equal("SLATE Network Visibility Program   [Version 0.30 10-22-15]", main.Text);
                    // The device path and the tool version prove that Load read both the device
                    // info file and the version file from the fixture.
                    Assert.Equal(device, main.sDevicePath);
                    Assert.Equal("4.9.1", main.sAXToolVersion);

                    // Each button opens its screen, which loads the device's registers.
                    var screens = new List<string>();
                    // The click handlers are called by name through Handle instead of through real
                    // clicks. Each one runs on this thread, so its modal screen reaches the
                    // WithModals callback.
                    foreach (string button in new[] { "buttonRegisterVisibility_Click", "buttonBACnet_Click", "buttonModBus_Click" })
                    {
                        Assert.Empty(WithModals(() => Handle(main, button), DialogResult.OK, dialog =>
                        {
                            // Each screen is recorded as its type, the caption after loading and
                            // its grid's row count. That gives five rows for the register screen
                            // and three for the BACnet and Modbus screens with case1.
                            screens.Add(dialog.GetType().FullName + " " + Loaded(dialog).Text + " " + Sheet(dialog).RowCount);
                            // Closing the screen inside the callback lets the handler return, so
                            // the next button can run.
                            dialog.Close();
                        }));
                    }
                    Assert.Equal(new[]
                    {
                        "SlateNetworkVisibility.fVisibility SLATE Network Visibility Program - BACnet Configuration   [Version 0.30 10-22-15] 5",
                        "SlateNetworkVisibility.fBACnet SLATE Network Visibility Program - BACnet Configuration   [Version 0.30 10-22-15] 3",
                        "SlateNetworkVisibility.fModBus SLATE Network Visibility Program - Modbus Configuration   [Version 0.30 10-22-15] 3"
                    }, screens);
                    // The main window must still be showing after all three screens have opened
                    // and closed.
                    Assert.True(main.Visible);
                }
            }
        }

        [Fact]
        public void CompileAfterADialogWritesEachRegisterOnce()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder, "case1", folder.Path);
                using (fMain main = NewMain())
                {
                    main.sExecutionPath = folder.Path;
                    WithModals(() => main.Show(), DialogResult.OK);
                    // The register screen is loaded and then closed before compiling, so the
                    // compile below runs after that screen has read the device's registers.
                    WithModals(() => Handle(main, "buttonRegisterVisibility_Click"), DialogResult.OK, dialog => Loaded(dialog).Close());
                    Handle(main, "buttonCompile_Click");
                }

                // The result must equal the SlateModReg.xml that -compile produces for case1. If
                // the earlier load had added register entries a second time, this comparison would
                // fail.
                Assert.Equal(XmlText(TestFolder.DataPath("netvis/case1/expected_after_compile/SlateModReg.xml")), XmlText(device + "SlateModReg.xml"));
            }
        }

        [Fact]
        public void VisibilityShowsRegistersAndSavesTheChoices()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder, "case1", folder.Path);
                fMain main = MainOf(device);
                using (fVisibility form = Open(new fVisibility { fMainForm = main }))
                {
                    // Case1 holds five registers, and the last two start out hidden.
                    Assert.Equal("m1r1001,m1r1005,m1r1006,m1r2001,m2r1001", Column(form, fVisibility.COL_ObjectResource));
                    Assert.Equal(",,,Hidden,Hidden", Column(form, fVisibility.COL_ObjectHidden));

                    // Every editing test here clears checkBoxProtectData before it changes any
                    // cells.
                    Check(form, "checkBoxProtectData", false);
                    // Rows are zero-based: row 3 is m1r2001 (Counter), which is unhidden and made
                    // read-only, and row 2 is m1r1006 (Label), which is hidden.
                    Sheet(form).Cells[3, fVisibility.COL_ObjectHidden].Text = "";
                    Sheet(form).Cells[3, fVisibility.COL_ObjectReadOnly].Text = "Read Only";
                    Sheet(form).Cells[2, fVisibility.COL_ObjectHidden].Text = "Hidden";
                    Handle(form, "buttonSave_Click");
                }

                // Each register_visibility element becomes its listed child texts joined by
                // commas, and elements are separated by " | ". Label now has Hidden, Counter has
                // Read Only, and Flow keeps its Hidden.
                Assert.Equal("Input 1,,,,0,,100 | Setpoint,,,,0,,100 | Label,Hidden,,,0,,100 | Counter,,Read Only,,0,,100 | Flow,Hidden,,,0,,100",
                    Objects(device + "SlateNetworkVisibility.xml", "register_visibility", "name", "hidden", "readonly", "password", "rangemin", "setting", "rangemax"));
                // The version element records the axtool version set in MainOf and the tool
                // version 0.30 shown in the window titles.
                Assert.Equal("4.9.1,0.30", Objects(device + "SlateNetworkVisibility.xml", "version", "axtool_version", "visibility_tool_version"));
                using (fVisibility form = Open(new fVisibility { fMainForm = main }))
                {
                    // Reopening the screen reads the saved file back, so the choices made before
                    // saving reappear.
                    Assert.Equal(",,Hidden,,Hidden", Column(form, fVisibility.COL_ObjectHidden));
                    Assert.Equal(",,,Read Only,", Column(form, fVisibility.COL_ObjectReadOnly));
                }
            }
        }

        [Fact]
        public void VisibilityShowsReadOnlyAndPasswordWhateverHiddenHolds()
        {
            using (var folder = new TestFolder())
            {
                // Counter: hidden "none" with its read-only and password levels; Label: Hidden, read-only and password "none".
                string device = MakeDevice(folder, "case2", folder.Path);
                // In case2, the empty hidden, readonly and password elements are turned into
                // "none" values before the screen opens.
                File.WriteAllText(device + "SlateNetworkVisibility.xml", File.ReadAllText(device + "SlateNetworkVisibility.xml")
                    .Replace("<hidden/>", "<hidden>none</hidden>").Replace("<readonly/>", "<readonly>none</readonly>").Replace("<password/>", "<password>none</password>"));
                using (fVisibility form = Open(new fVisibility { fMainForm = MainOf(device) }))
                {
                    // Counter's read-only and password levels still appear even though its hidden
                    // value is "none". Label's "none" values show as empty cells.
                    Assert.Equal(",,,Read Only,", Column(form, fVisibility.COL_ObjectReadOnly));
                    Assert.Equal(",,,Operator,", Column(form, fVisibility.COL_ObjectPassword));
                }
            }
        }

        [Fact]
        public void VisibilityHidesByDefaultAndSetsSelectedRows()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder, "case1", folder.Path);
                // Only Setpoint gets a register_visibility_flags element, with the value 1.
                File.WriteAllText(device + "SlateModReg.xml", File.ReadAllText(device + "SlateModReg.xml").Replace(
                    "<register_name>Setpoint</register_name>", "<register_name>Setpoint</register_name><register_visibility_flags>1</register_visibility_flags>"));
                using (fVisibility form = Open(new fVisibility { fMainForm = MainOf(device) }))
                {
                    Check(form, "checkBoxProtectData", false);
                    // Unhide All clears every Hidden cell first, so the Hidden By Default result
                    // shows only Setpoint (row 1) hidden.
                    Handle(form, "buttonUnhideAll_Click");
                    Handle(form, "buttonHiddenByDefault_Click");
                    Assert.Equal(",Hidden,,,", Column(form, fVisibility.COL_ObjectHidden));

                    // Multiple Select Mode: the first and third rows selected, then the Multi Selection dialog.
                    Check(form, "checkBoxMultipleSelect", true);
                    // The grid rows are selected through the spread control's single DataGridView
                    // child, and Single fails if there is not exactly one.
                    DataGridView grid = ((FpSpread)Field(form, "MainGrid")).Controls.OfType<DataGridView>().Single();
                    grid.ClearSelection();
                    // Rows 0 and 2 are selected, leaving Setpoint in row 1 unselected.
                    grid.Rows[0].Selected = true;
                    grid.Rows[2].Selected = true;
                    // The Multi Select button must be visible once multiple select is ticked.
                    Assert.True(((Button)Field(form, "buttonMultiSelect")).Visible);
                    WithModals(() => Handle(form, "buttonMultiSelect_Click"), DialogResult.OK, dialog =>
                    {
                        dialog.Controls.OfType<CheckBox>().Single(c => c.Text == "Password").Checked = true;
                        // This picks the third ComboBox in the dialog's control collection order.
                        dialog.Controls.OfType<ComboBox>().ElementAt(2).SelectedItem = "Installer";
                        dialog.Controls.OfType<Button>().Single(b => b.Text == "Apply").PerformClick();
                    });
                    // Only the two selected rows receive Installer, and Hidden is left as it was
                    // because only the Password box was ticked.
                    Assert.Equal("Installer,,Installer,,", Column(form, fVisibility.COL_ObjectPassword));
                    Assert.Equal(",Hidden,,,", Column(form, fVisibility.COL_ObjectHidden));
                }
            }
        }

        [Fact]
        public void BACnetEditsAreSavedAndShownAgain()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder, "case1", folder.Path);
                fMain main = MainOf(device);
                using (fBACnet form = Open(new fBACnet { fMainForm = main }))
                {
                    // Case1's BACnet ids are 100, 11005 and 11006 for the three registers.
                    Assert.Equal("100,11005,11006", Column(form, 0));
                    Assert.Equal("m1Base_In1,m1Base_Setpoint,m1Base_Label", Column(form, 1));

                    Check(form, "checkBoxProtectData", false);
                    // Row 1, Setpoint, gets id 500 and name SP.
                    Sheet(form).Cells[1, 0].Text = "500";
                    Sheet(form).Cells[1, 1].Text = "SP";
                    Handle(form, "buttonSave_Click");
                }

                // original_name keeps the register's own name, Setpoint, while name takes the
                // edited SP.
                Assert.Equal("100,m1Base_In1,Input 1 | 500,SP,Setpoint | 11006,m1Base_Label,Label",
                    Objects(device + "SlateNetworkConfigBACnet.xml", "bacnet_object", "id", "name", "original_name"));
                Assert.Equal("4.9.1", Objects(device + "SlateNetworkConfigBACnet.xml", "version", "axtool_version"));
                using (fBACnet form = Open(new fBACnet { fMainForm = main }))
                {
                    Assert.Equal("100,500,11006", Column(form, 0));
                    Assert.Equal("m1Base_In1,SP,m1Base_Label", Column(form, 1));
                }
            }
        }

        [Fact]
        public void ModbusNumbersAreSavedAndResequenced()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder, "case1", folder.Path);
                fMain main = MainOf(device);
                using (fModBus form = Open(new fModBus { fMainForm = main }))
                {
                    // The Modbus numbers start at 1, 2 and 3 in case1.
                    Assert.Equal("1,2,3", Column(form, fModBus.COL_ObjectID));
                    Assert.Equal("1 (1),2 (1),5 (3)", Column(form, fModBus.COL_ObjectSize));
                    Assert.Equal("bool,U16,String", Column(form, fModBus.COL_ObjectType));

                    Check(form, "checkBoxProtectData", false);
                    Sheet(form).Cells[0, fModBus.COL_ObjectID].Text = "10";
                    Handle(form, "buttonSave_Click");
                    // The Modbus file is written by the save itself and is checked while the form
                    // is still open.
                    Assert.Equal("10,m1Base_In1 | 2,m1Base_Setpoint | 3,m1Base_Label",
                        Objects(device + "SlateNetworkConfigModbus.xml", "modbus_register", "number", "name"));

                    // Resequence from 100, the second row to the end.
                    Assert.Empty(WithModals(() => Handle(form, "buttonResequence_Click"), DialogResult.OK, dialog =>
                    {
                        // The first box holds the starting number and the second holds the
                        // one-based row that resequencing starts from, so rows 2 and 3 become 100
                        // and 101.
                        TextBox[] boxes = dialog.Controls.OfType<TextBox>().ToArray();
                        boxes[0].Text = "100";
                        boxes[1].Text = "2";
                        dialog.Controls.OfType<Button>().Single(b => b.Text == "Resequence").PerformClick();
                    }));
                    // The first row keeps the 10 entered before.
                    Assert.Equal("10,100,101", Column(form, fModBus.COL_ObjectID));
                    // The resequenced numbers are only on screen until this second save writes
                    // them to the file.
                    Handle(form, "buttonSave_Click");
                }

                using (fModBus form = Open(new fModBus { fMainForm = main }))
                {
                    Assert.Equal("10,100,101", Column(form, fModBus.COL_ObjectID));
                }
            }
        }

        /// <summary>
        /// Each case puts a bad number on Setpoint in row 1: "x" is not a number, "3" repeats
        /// Label's number, and "4" is refused as an overlap. Both of the last two messages name
        /// register 3.
        /// </summary>
        [Theory]
        [InlineData("x", "Error: Modbus Register is not a valid number.")]
        [InlineData("3", "Error: Multiple Modbus Registers have the same Modbus Register Number.  All registers should use unique numbers. Check register - 3")]
        [InlineData("4", "Error: At least two Modbus Registers are overlapping because of register size.  Check register - 3")]
        public void ModbusRefusesBadNumbers(string setpoint, string message)
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder, "case1", folder.Path);
                using (fModBus form = Open(new fModBus { fMainForm = MainOf(device) }))
                {
                    Check(form, "checkBoxProtectData", false);
                    Sheet(form).Cells[1, fModBus.COL_ObjectID].Text = setpoint;
                    // The edit-change handler is called directly with the edited cell's row and
                    // column, as the grid would call it after a user edit.
                    Handle(form, "MainGrid_EditChange", new EditorNotifyEventArgs(null, 1, fModBus.COL_ObjectID));

                    // The only message shown by the refused save is the error itself.
                    Assert.Equal(new[] { message }, WithModals(() => Handle(form, "buttonSave_Click"), DialogResult.OK));
                    // Close answers Yes to saving: the refused save keeps the form and its edits open.
                    Assert.Equal(new[] { "Do you want to save changes?", message }, WithModals(() => Handle(form, "buttonClose_Click"), DialogResult.Yes));
                    Assert.True(form.Visible);
                    // Neither refused save leaves a Modbus file behind.
                    Assert.False(File.Exists(device + "SlateNetworkConfigModbus.xml"));
                }
            }
        }

        [Fact]
        public void SplashShowsAndCloses()
        {
            // fSplash by reflection: the newer program holds a copy of the type under the same name.
            Type splash = typeof(fMain).Assembly.GetType("SlateNetworkVisibility.fSplash");

            // ShowSplashScreen and CloseForm are static, so they are invoked with a null target.
            splash.GetMethod("ShowSplashScreen").Invoke(null, null);
            Assert.Contains(Application.OpenForms.Cast<Form>().ToList(), f => f.GetType() == splash);
            splash.GetMethod("CloseForm").Invoke(null, null);
            // Whether the splash has closed is checked through Pump rather than asserted at once,
            // so the test still passes if the close does not take effect immediately.
            Pump(() => !Application.OpenForms.Cast<Form>().Any(f => f.GetType() == splash));
        }
    }
}
