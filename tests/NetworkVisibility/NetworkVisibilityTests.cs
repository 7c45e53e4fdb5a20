using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using FarPoint.Win.Spread;
using Honeywell.SLATE.NetworkVisibility;
using Tests.Support;
using Xunit;

namespace Tests.NetworkVisibility
{
    /// <summary>
    /// The newer Network Visibility program (014) on the netvis case1 device: its start as a process, and its three
    /// dialogs opened from a main form that holds the device's info, driven through their own handlers and grids.
    /// </summary>
    public class NetworkVisibilityTests
    {
        private static readonly string Exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Honeywell.SLATE.NetworkVisibility.exe");

        // The case1 device folder "dev" (database "db") with its SlateDeviceInfo.xml; returns the device path with its closing separator.
        private static string MakeDevice(TestFolder folder)
        {
            TestFolder.CopyDirectory(TestFolder.DataPath("netvis/case1/input"), folder.Path);
            string device = folder.Combine("dev") + Path.DirectorySeparatorChar;
            File.WriteAllText(device + "SlateDeviceInfo.xml",
                "<doc><station_name>StationA</station_name><device_name>Slate1</device_name><device_path>" + device +
                "</device_path><station_path>" + folder.Path + "/</station_path><database_path>" + folder.Combine("db") + "/</database_path></doc>");
            return device;
        }

        // The main form as its Load leaves it after reading SlateDeviceInfo.xml.
        private static fMain MainOf(string device)
        {
            return new fMain { sStationName = "StationA", sDeviceName = "Slate1", sDevicePath = device };
        }

        // Shows a dialog and lets its load timer fill the grid; the splash screen shown meanwhile closes.
        private static T Open<T>(T form) where T : Form
        {
            form.Show();
            Pump(() => Sheet(form).RowCount > 0 && !((System.Windows.Forms.Timer)Field(form, "timer1")).Enabled);
            Pump(() => !Application.OpenForms.OfType<SlateNetworkVisibility.fSplash>().Any());
            return form;
        }

        private static void Pump(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(30), "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private static object Field(object form, string name)
        {
            return form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
        }

        private static SheetView Sheet(Form form)
        {
            return ((FpSpread)Field(form, "MainGrid")).Sheets[0];
        }

        // Calls one of the form's event handlers, as its control does.
        private static void Handle(Form form, string handler)
        {
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });
        }

        // A click on a cell, as the user gives before typing into it.
        private static void ClickCell(Form form, int row, int column)
        {
            form.GetType().GetMethod("MainGrid_CellClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, new CellClickEventArgs(row, column, false) });
        }

        private static void Check(Form form, string checkBox, bool value)
        {
            ((CheckBox)Field(form, checkBox)).Checked = value;
        }

        private static string Column(Form form, int column)
        {
            SheetView sheet = Sheet(form);
            return string.Join(",", Enumerable.Range(0, sheet.RowCount).Select(r => sheet.Cells[r, column].Text));
        }

        /// <summary>
        /// Runs an action that opens modal windows: each message box is answered (its text collected), each other new
        /// window is given to the dialog action.
        /// </summary>
        private static List<string> WithModals(Action action, DialogResult answer, Action<Form> dialog = null)
        {
            var messages = new List<string>();
            var seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !seen.Contains(f)).ToList())
                {
                    seen.Add(form);
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        messages.Add((string)Field(form, "msgbox_text"));
                        form.DialogResult = answer;
                    }
                    else if (dialog != null)
                    {
                        // Later, outside this tick, so that the timer answers the message boxes the dialog opens.
                        form.BeginInvoke(new Action(() => dialog(form)));
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
            }
            return messages;
        }

        private static string Objects(string path, string element, params string[] children)
        {
            return string.Join(" | ", XDocument.Load(path).Root.Elements(element).Select(o => string.Join(",", children.Select(c => o.Element(c).Value.Trim()))));
        }

        [Fact]
        public void ProgramStartsOnTheDeviceFolder()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);
                // Load deletes this legacy file from the working folder, which shows that the main window loaded.
                File.WriteAllText(folder.Combine("SlateNetworkVisibilityBACnet.xml"), "<doc/>");
                var info = new ProcessStartInfo("mono", "\"" + Exe + "\" \"" + device + "\"")
                {
                    WorkingDirectory = folder.Path,
                    UseShellExecute = false,
                    RedirectStandardError = true
                };
                using (Process process = Process.Start(info))
                {
                    Pump(() => !File.Exists(folder.Combine("SlateNetworkVisibilityBACnet.xml")) || process.HasExited);
                    Thread.Sleep(2000);
                    bool running = !process.HasExited;
                    if (running)
                    {
                        process.Kill();
                    }
                    Assert.True(running, process.StandardError.ReadToEnd());
                }
            }
        }

        [Fact]
        public void VisibilityShowsRegistersAndSavesTheChoices()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);
                fMain main = MainOf(device);
                using (fVisibility form = Open(new fVisibility { fMainForm = main }))
                {
                    Assert.Equal("StationA:Slate1", ((Label)Field(form, "txtDevice")).Text);
                    Assert.Equal("m1r1001,m1r1005,m1r1006,m1r2001,m2r1001", Column(form, fVisibility.COL_ObjectResource));
                    Assert.Equal(",,,Hidden,Hidden", Column(form, fVisibility.COL_ObjectHidden));

                    Check(form, "checkBoxProtectData", false);
                    Sheet(form).Cells[3, fVisibility.COL_ObjectHidden].Text = "";
                    Sheet(form).Cells[3, fVisibility.COL_ObjectReadOnly].Text = "Read Only";
                    Sheet(form).Cells[2, fVisibility.COL_ObjectHidden].Text = "Hidden";
                    Handle(form, "buttonSave_Click");
                }

                Assert.Equal("Input 1,,,,0,,100 | Setpoint,,,,0,,100 | Label,Hidden,,,0,,100 | Counter,,Read Only,,0,,100 | Flow,Hidden,,,0,,100",
                    Objects(device + "SlateNetworkVisibility.xml", "register_visibility", "name", "hidden", "readonly", "password", "rangemin", "setting", "rangemax"));
                Assert.Equal("0.32", XDocument.Load(device + "SlateNetworkVisibility.xml").Root.Element("version").Element("visibility_tool_version").Value);
                using (fVisibility form = Open(new fVisibility { fMainForm = main }))
                {
                    Assert.Equal(",,Hidden,,Hidden", Column(form, fVisibility.COL_ObjectHidden));
                    Assert.Equal(",,,Read Only,", Column(form, fVisibility.COL_ObjectReadOnly));
                }
            }
        }

        [Fact]
        public void VisibilityHidesAllNoneByDefaultAndSelectedRows()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);
                File.WriteAllText(device + "SlateModReg.xml", File.ReadAllText(device + "SlateModReg.xml").Replace(
                    "<register_name>Setpoint</register_name>", "<register_name>Setpoint</register_name><register_visibility_flags>1</register_visibility_flags>"));
                using (fVisibility form = Open(new fVisibility { fMainForm = MainOf(device) }))
                {
                    Check(form, "checkBoxProtectData", false);
                    Handle(form, "buttonHideAll_Click");
                    Assert.Equal("Hidden,Hidden,Hidden,Hidden,Hidden", Column(form, fVisibility.COL_ObjectHidden));
                    Handle(form, "buttonUnhideAll_Click");
                    Assert.Equal(",,,,", Column(form, fVisibility.COL_ObjectHidden));
                    Handle(form, "buttonHiddenByDefault_Click");
                    Assert.Equal(",Hidden,,,", Column(form, fVisibility.COL_ObjectHidden));

                    // Multiple Select Mode: rows 1 and 3 (the first and third) selected, then the Multi Selection dialog.
                    Check(form, "checkBoxMutipleSelect", true);
                    DataGridView grid = ((FpSpread)Field(form, "MainGrid")).Controls.OfType<DataGridView>().Single();
                    grid.ClearSelection();
                    grid.Rows[0].Selected = true;
                    grid.Rows[2].Selected = true;
                    Assert.True(((Button)Field(form, "buttonMultiSelect")).Visible);
                    WithModals(() => Handle(form, "buttonMultiSelect_Click"), DialogResult.OK, dialog =>
                    {
                        CheckBox readOnly = dialog.Controls.OfType<CheckBox>().Single(c => c.Text == "ReadOnly");
                        readOnly.Checked = true;
                        ComboBox choices = dialog.Controls.OfType<ComboBox>().ElementAt(1);
                        choices.SelectedItem = "Read Only";
                        dialog.Controls.OfType<Button>().Single(b => b.Text == "Apply").PerformClick();
                    });
                    Assert.Equal("Read Only,,Read Only,,", Column(form, fVisibility.COL_ObjectReadOnly));
                    Assert.Equal(",Hidden,,,", Column(form, fVisibility.COL_ObjectHidden));
                }
            }
        }

        [Fact]
        public void BACnetEditsAreSavedAndShownAgain()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);
                fMain main = MainOf(device);
                using (fBACnet form = Open(new fBACnet { fMainForm = main }))
                {
                    Assert.Equal("100,11005,11006", Column(form, 0));
                    Assert.Equal("m1Base_In1,m1Base_Setpoint,m1Base_Label", Column(form, 1));

                    Check(form, "checkBoxProtectData", false);
                    Sheet(form).Cells[1, 0].Text = "500";
                    Sheet(form).Cells[1, 1].Text = "SP";
                    Handle(form, "buttonSave_Click");
                }

                Assert.Equal("100,m1Base_In1,Input 1 | 500,SP,Setpoint | 11006,m1Base_Label,Label",
                    Objects(device + "SlateNetworkConfigBACnet.xml", "bacnet_object", "id", "name", "original_name"));
                using (fBACnet form = Open(new fBACnet { fMainForm = main }))
                {
                    Assert.Equal("100,500,11006", Column(form, 0));
                    Assert.Equal("m1Base_In1,SP,m1Base_Label", Column(form, 1));
                }
            }
        }

        [Fact]
        public void BACnetRefusesARepeatedId()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);
                using (fBACnet form = Open(new fBACnet { fMainForm = MainOf(device) }))
                {
                    Check(form, "checkBoxProtectData", false);
                    ClickCell(form, 1, 0);
                    Sheet(form).Cells[1, 0].Text = "100";

                    List<string> messages = WithModals(() => Handle(form, "buttonSave_Click"), DialogResult.OK);
                    // Close answers Yes to saving: the refused save keeps the form open.
                    messages.AddRange(WithModals(() => Handle(form, "buttonClose_Click"), DialogResult.Yes));

                    string refusal = "Object ID \"100\" on row #2 is already used.\n\nCannot save multiple rows with the same Object ID.";
                    Assert.Equal(new[] { refusal, "Do you want to save changes?", refusal }, messages);
                    Assert.True(form.Visible);
                    Assert.False(File.Exists(device + "SlateNetworkConfigBACnet.xml"));
                }
            }
        }

        [Fact]
        public void ModbusNumbersAreSavedAndResequenced()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);
                fMain main = MainOf(device);
                using (fModBus form = Open(new fModBus { fMainForm = main }))
                {
                    Assert.Equal("1,2,3", Column(form, fModBus.COL_ObjectID));
                    Assert.Equal("1 (1),2 (1),5 (3)", Column(form, fModBus.COL_ObjectSize));
                    Assert.Equal("bool,U16,String", Column(form, fModBus.COL_ObjectType));

                    Check(form, "checkBoxProtectData", false);
                    Sheet(form).Cells[0, fModBus.COL_ObjectID].Text = "10";
                    Handle(form, "buttonSave_Click");
                    Assert.Equal("10,m1Base_In1 | 2,m1Base_Setpoint | 3,m1Base_Label",
                        Objects(device + "SlateNetworkConfigModbus.xml", "modbus_register", "number", "name"));

                    // Resequence: first row 1 to 2 would take 2, held by row 2 outside the range: refused, nothing changes;
                    // then rows 1 to 3 from 100.
                    var texts = new[] { new[] { "2", "1", "1" }, new[] { "100", "1", "3" } };
                    int attempt = 0;
                    List<string> messages = WithModals(() => Handle(form, "buttonResequence_Click"), DialogResult.OK, dialog =>
                    {
                        if (dialog is fModbusResequence)
                        {
                            foreach (string[] values in texts)
                            {
                                TextBox[] boxes = dialog.Controls.OfType<TextBox>().ToArray();
                                for (int i = 0; i < 3; i++)
                                {
                                    boxes[i].Text = values[i];
                                }
                                dialog.Controls.OfType<Button>().Single(b => b.Text == "Resequence").PerformClick();
                                if (attempt++ == 0)
                                {
                                    Assert.Equal("10,2,3", Column(form, fModBus.COL_ObjectID));
                                }
                            }
                        }
                    });
                    Assert.Equal(new[] { "Error: At least two Modbus Registers are overlapping.\n\nCannot resequence register \"10\" to \"2\"" }, messages);
                    Assert.Equal("100,101,102", Column(form, fModBus.COL_ObjectID));
                    Handle(form, "buttonSave_Click");
                }

                using (fModBus form = Open(new fModBus { fMainForm = main }))
                {
                    Assert.Equal("100,101,102", Column(form, fModBus.COL_ObjectID));
                }
            }
        }

        [Theory]
        [InlineData("x", "Error: Modbus Register is not a valid number.")]
        [InlineData("3", "Error: Multiple Modbus Registers have the same Modbus Register Number.  All registers should use unique numbers. Check register - 3")]
        [InlineData("4", "Error: At least two Modbus Registers are overlapping because of register size.  Check register - 3")]
        public void ModbusRefusesBadNumbers(string setpoint, string message)
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);
                using (fModBus form = Open(new fModBus { fMainForm = MainOf(device) }))
                {
                    Check(form, "checkBoxProtectData", false);
                    Sheet(form).Cells[1, fModBus.COL_ObjectID].Text = setpoint;

                    Assert.Equal(new[] { message }, WithModals(() => Handle(form, "buttonSave_Click"), DialogResult.OK));
                    Assert.False(File.Exists(device + "SlateNetworkConfigModbus.xml"));
                }
            }
        }
    }
}
