/*
 * Tests the network visibility program on a scratch copy of the netvis case1 device. One test
 * starts the executable as a process. The others build the Visibility, BACnet and Modbus dialogs
 * in-process, each given a main form carrying the station, device name and device path. The
 * dialogs are driven through their private handlers, grid cells and modal dialogs, using the
 * FormDriver helpers imported statically. Saved results are checked by reading the XML files the
 * dialogs write into the device folder, and by reopening a dialog to see what it loads back. Modal
 * message boxes are answered through WithModals, which returns their texts so that refusals can be
 * asserted word for word.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using FarPoint.Win.Spread;
using Honeywell.SLATE.NetworkVisibility;
using Tests.Support;
using static Tests.Support.FormDriver;
using Xunit;

namespace Tests.NetworkVisibility
{
    /// <summary>
    /// The newer Network Visibility program (014) on the netvis case1 device: its start as a process, and its three
    /// dialogs opened from a main form that holds the device's info, driven through their own handlers and grids.
    /// </summary>
    public class NetworkVisibilityTests
    {
        /// <summary>
        /// The executable is expected in the test assembly's base directory.
        /// </summary>
        private static readonly string Exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Honeywell.SLATE.NetworkVisibility.exe");

        // The case1 device folder "dev" (database "db") with its SlateDeviceInfo.xml; returns the device path with its closing separator.
        private static string MakeDevice(TestFolder folder)
        {
            // Copying case1's input into the scratch root gives it the dev and db folders.
            TestFolder.CopyDirectory(TestFolder.DataPath("netvis/case1/input"), folder.Path);
            // The closing separator lets callers append file names such as
            // "SlateNetworkVisibility.xml" directly.
            string device = folder.Combine("dev") + Path.DirectorySeparatorChar;
            File.WriteAllText(device + "SlateDeviceInfo.xml",
                "<doc><station_name>StationA</station_name><device_name>Slate1</device_name><device_path>" + device +
                "</device_path><station_path>" + folder.Path + "/</station_path><database_path>" + folder.Combine("db") + "/</database_path></doc>");
            return device;
        }

        // The main form as its Load leaves it after reading SlateDeviceInfo.xml.
        private static fMain MainOf(string device)
        {
            // Only the station, device name and device path are set; the dialogs take these from
            // the main form through fMainForm.
            return new fMain { sStationName = "StationA", sDeviceName = "Slate1", sDevicePath = device };
        }

        [Fact]
        public void ProgramStartsOnTheDeviceFolder()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);
                // Both paths are quoted so that spaces in the scratch folder cannot split the
                // command line.
                StartsAndStays(folder.Path, device, "\"" + Exe + "\" \"" + device + "\"");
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
                    // Rows follow the register order m1r1001 to m2r1001; the last two start
                    // hidden.
                    Assert.Equal("m1r1001,m1r1005,m1r1006,m1r2001,m2r1001", Column(form, fVisibility.COL_ObjectResource));
                    Assert.Equal(",,,Hidden,Hidden", Column(form, fVisibility.COL_ObjectHidden));

                    Check(form, "checkBoxProtectData", false);
                    // Row 3 (m1r2001, Counter) is unhidden and made read only, and row 2 (Label)
                    // is hidden; the saved entries below show exactly these changes.
                    Sheet(form).Cells[3, fVisibility.COL_ObjectHidden].Text = "";
                    Sheet(form).Cells[3, fVisibility.COL_ObjectReadOnly].Text = "Read Only";
                    Sheet(form).Cells[2, fVisibility.COL_ObjectHidden].Text = "Hidden";
                    Handle(form, "buttonSave_Click");
                }

                // Each register_visibility entry is flattened to its listed child values, and
                // entries are joined with " | ", in row order.
                Assert.Equal("Input 1,,,,0,,100 | Setpoint,,,,0,,100 | Label,Hidden,,,0,,100 | Counter,,Read Only,,0,,100 | Flow,Hidden,,,0,,100",
                    Objects(device + "SlateNetworkVisibility.xml", "register_visibility", "name", "hidden", "readonly", "password", "rangemin", "setting", "rangemax"));
                // Saving stamps the file with visibility_tool_version 0.32.
                Assert.Equal("0.32", XDocument.Load(device + "SlateNetworkVisibility.xml").Root.Element("version").Element("visibility_tool_version").Value);
                // Reopening the dialog reads the saved file back, so the grid must show the edits
                // made above.
                using (fVisibility form = Open(new fVisibility { fMainForm = main }))
                {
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
                string device = MakeDevice(folder);
                // Case2's visibility file has its empty hidden, readonly and password elements
                // replaced with "none" before the dialog reads it.
                File.WriteAllText(device + "SlateNetworkVisibility.xml", File.ReadAllText(TestFolder.DataPath("netvis/case2/input/dev/SlateNetworkVisibility.xml"))
                    .Replace("<hidden/>", "<hidden>none</hidden>").Replace("<readonly/>", "<readonly>none</readonly>").Replace("<password/>", "<password>none</password>"));
                using (fVisibility form = Open(new fVisibility { fMainForm = MainOf(device) }))
                {
                    // Counter (row 3) still shows its read-only and password levels although its
                    // hidden value is "none"; Label's "none" levels show as blank.
                    Assert.Equal(",,,Read Only,", Column(form, fVisibility.COL_ObjectReadOnly));
                    Assert.Equal(",,,Operator,", Column(form, fVisibility.COL_ObjectPassword));
                }
            }
        }

        [Fact]
        public void VisibilityRefusesARangeThatIsNoNumber()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);
                using (fVisibility form = Open(new fVisibility { fMainForm = MainOf(device) }))
                {
                    Check(form, "checkBoxProtectData", false);
                    // The grid's inner DataGridView is taken from the spread control's children so
                    // that edits go through its begin and end edit path.
                    DataGridView grid = ((FpSpread)Field(form, "MainGrid")).Controls.OfType<DataGridView>().Single();
                    // Typed into Range Maximum: "abc" is refused and becomes 0; a number is kept.
                    Func<int, string, List<string>> type = (row, text) => WithModals(() =>
                    {
                        // The value is typed into an editing control and committed with EndEdit,
                        // so the grid's entry check runs. Any message box it raises is answered OK
                        // and returned as text.
                        grid.CurrentCell = grid.Rows[row].Cells[fVisibility.COL_ObjectRangeMax];
                        grid.BeginEdit(true);
                        grid.EditingControl.Text = text;
                        grid.EndEdit();
                    }, DialogResult.OK);
                    Assert.Equal(new[] { "Invalid value entered: abc" }, type(0, "abc"));
                    Assert.Empty(type(1, "12.5"));
                    // The refused entry in row 0 now shows 0; rows 2 to 4 keep 100, as the saved
                    // file shows below.
                    Assert.Equal("0", grid.Rows[0].Cells[fVisibility.COL_ObjectRangeMax].FormattedValue);
                    Handle(form, "buttonSave_Click");
                }

                Assert.Equal("0 | 12.5 | 100 | 100 | 100", Objects(device + "SlateNetworkVisibility.xml", "register_visibility", "rangemax"));
            }
        }

        [Fact]
        public void VisibilityHidesAllNoneByDefaultAndSelectedRows()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);
                // Adds visibility flags 1 to the Setpoint register, so Hidden by Default hides
                // only that row (row 1).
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
                    Check(form, "checkBoxMultipleSelect", true);
                    DataGridView grid = ((FpSpread)Field(form, "MainGrid")).Controls.OfType<DataGridView>().Single();
                    // Clearing the selection first leaves only rows 0 and 2 selected.
                    grid.ClearSelection();
                    grid.Rows[0].Selected = true;
                    grid.Rows[2].Selected = true;
                    Assert.True(((Button)Field(form, "buttonMultiSelect")).Visible);
                    WithModals(() => Handle(form, "buttonMultiSelect_Click"), DialogResult.OK, dialog =>
                    {
                        // The Multi Selection dialog's controls are found by text, and the second
                        // ComboBox among its controls is the one set to "Read Only".
                        CheckBox readOnly = dialog.Controls.OfType<CheckBox>().Single(c => c.Text == "ReadOnly");
                        readOnly.Checked = true;
                        ComboBox choices = dialog.Controls.OfType<ComboBox>().ElementAt(1);
                        choices.SelectedItem = "Read Only";
                        dialog.Controls.OfType<Button>().Single(b => b.Text == "Apply").PerformClick();
                    });
                    // Only the selected rows 0 and 2 become read only; the hidden column keeps
                    // what Hidden by Default set.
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
                    // Column 0 holds the object IDs and column 1 the object names.
                    Assert.Equal("100,11005,11006", Column(form, 0));
                    Assert.Equal("m1Base_In1,m1Base_Setpoint,m1Base_Label", Column(form, 1));

                    Check(form, "checkBoxProtectData", false);
                    Sheet(form).Cells[1, 0].Text = "500";
                    Sheet(form).Cells[1, 1].Text = "SP";
                    Handle(form, "buttonSave_Click");
                }

                // original_name keeps the register name, while id and name take the edited values.
                Assert.Equal("100,m1Base_In1,Input 1 | 500,SP,Setpoint | 11006,m1Base_Label,Label",
                    Objects(device + "SlateNetworkConfigBACnet.xml", "bacnet_object", "id", "name", "original_name"));
                using (fBACnet form = Open(new fBACnet { fMainForm = main }))
                {
                    // Reopening shows the edited row 1 loaded back from
                    // SlateNetworkConfigBACnet.xml.
                    Assert.Equal("100,500,11006", Column(form, 0));
                    Assert.Equal("m1Base_In1,SP,m1Base_Label", Column(form, 1));
                }
            }
        }

        [Theory]
        [InlineData("100", "Object ID \"100\" on row #2 is already used.\n\nCannot save multiple rows with the same Object ID.")]
        [InlineData("", "Object ID \"\" on row #2 is not a valid number.")]
        public void BACnetRefusesARepeatedOrBadId(string id, string refusal)
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);
                using (fBACnet form = Open(new fBACnet { fMainForm = MainOf(device) }))
                {
                    Check(form, "checkBoxProtectData", false);
                    // The cell is clicked before it is changed, matching how a user would select
                    // it for an edit.
                    ClickCell(form, 1, 0);
                    Sheet(form).Cells[1, 0].Text = id;

                    List<string> messages = WithModals(() => Handle(form, "buttonSave_Click"), DialogResult.OK);
                    // Close answers Yes to saving: the refused save keeps the form open.
                    messages.AddRange(WithModals(() => Handle(form, "buttonClose_Click"), DialogResult.Yes));

                    // The refusal appears once on Save and again when Close's Yes tries to save,
                    // with the save prompt in between.
                    Assert.Equal(new[] { refusal, "Do you want to save changes?", refusal }, messages);
                    Assert.True(form.Visible);
                    // No BACnet file is written while any row's ID is refused.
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
                    // The size column shows two numbers per row, in the form "1 (1)".
                    Assert.Equal("1 (1),2 (1),5 (3)", Column(form, fModBus.COL_ObjectSize));
                    Assert.Equal("bool,U16,String", Column(form, fModBus.COL_ObjectType));

                    Check(form, "checkBoxProtectData", false);
                    Sheet(form).Cells[0, fModBus.COL_ObjectID].Text = "10";
                    // Saving right after the edit shows row 0's number 10 written beside the
                    // unchanged 2 and 3.
                    Handle(form, "buttonSave_Click");
                    Assert.Equal("10,m1Base_In1 | 2,m1Base_Setpoint | 3,m1Base_Label",
                        Objects(device + "SlateNetworkConfigModbus.xml", "modbus_register", "number", "name"));

                    // Resequence: first row 1 to 2 would take 2, held by row 2 outside the range: refused, nothing changes;
                    // then rows 1 to 3 from 100.
                    var texts = new[] { new[] { "2", "1", "1" }, new[] { "100", "1", "3" } };
                    // attempt counts presses of Resequence, so the unchanged-grid check runs only
                    // after the first, refused press.
                    int attempt = 0;
                    // The callback runs for every modal dialog; only the resequence dialog is
                    // filled in, and the error box it raises is answered OK.
                    List<string> messages = WithModals(() => Handle(form, "buttonResequence_Click"), DialogResult.OK, dialog =>
                    {
                        if (dialog is fModbusResequence)
                        {
                            foreach (string[] values in texts)
                            {
                                // The first three text boxes take start, first row and last row.
                                // The first press gives 2,1,1 and the second gives 100,1,3.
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
                    // Only the overlap refusal from the first press is shown. The second press
                    // renumbers rows 1 to 3 to 100, 101 and 102.
                    Assert.Equal(new[] { "Error: At least two Modbus Registers are overlapping.\n\nCannot resequence register \"10\" to \"2\"" }, messages);
                    Assert.Equal("100,101,102", Column(form, fModBus.COL_ObjectID));
                    Handle(form, "buttonSave_Click");
                }

                using (fModBus form = Open(new fModBus { fMainForm = main }))
                {
                    // The resequenced numbers come back after a reopen, so the second save wrote
                    // them.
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
                    // The form's edit-change handler is called by hand for row 1's ID column after
                    // the cell text is set.
                    Handle(form, "MainGrid_EditChange", new EditorNotifyEventArgs(null, 1, fModBus.COL_ObjectID));

                    Assert.Equal(new[] { message }, WithModals(() => Handle(form, "buttonSave_Click"), DialogResult.OK));
                    // Close answers Yes to saving: the refused save keeps the form and its edits open.
                    Assert.Equal(new[] { "Do you want to save changes?", message }, WithModals(() => Handle(form, "buttonClose_Click"), DialogResult.Yes));
                    Assert.True(form.Visible);
                    // The Modbus file is never written while a number is refused.
                    Assert.False(File.Exists(device + "SlateNetworkConfigModbus.xml"));
                }
            }
        }
    }
}
