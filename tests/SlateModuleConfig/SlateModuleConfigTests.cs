/*
 * Runs the module configuration program against a scratch copy of a device and its database, then
 * checks the files it writes. The command-line tests copy the program beside a generated
 * SlateDeviceInfo.xml, run it as a process and compare its output bytes or logs. The window tests
 * build MainForm on their own STA thread and call its buttons and handlers directly. Every modal
 * window the program opens must be claimed by a handler passed to Dialogs, in the order it
 * appears, or the test fails. Helpers edit the fixture XML in place before each run, adding
 * features, enumerations, modules or module types.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using FarPoint.Win.Spread;
using Tests.Support;
using Xunit;
using MainForm = SlateModuleConfig.MainForm;

namespace Tests.SlateModuleConfig
{
    /// <summary>
    /// The older Module Configuration program (009 SlateModuleConfig) on the device of the moduleconfig fixture: its
    /// -compile mode run as a process, and its window driven through its own handlers under Xvfb.
    /// </summary>
    public class SlateModuleConfigTests
    {
        /// <summary>
        /// The test host's base directory; the program, its config file and its two libraries are
        /// copied from here for each process run.
        /// </summary>
        private static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>Copies the fixture's database and device folders into the scratch folder; returns the device folder.</summary>
        private static string MakeDevice(TestFolder folder)
        {
            // The database is copied first, under "db", so that WriteDeviceInfo can point DB_DIR
            // at it; the returned "dev" path is where the tests look for the compiled output.
            folder.CopyIn(TestFolder.DataPath("moduleconfig/db"), "db");
            return folder.CopyIn(TestFolder.DataPath("moduleconfig/dev"), "dev");
        }

        /// <summary>The device info of the scratch folder's device, written into the given folder.</summary>
        private static void WriteDeviceInfo(TestFolder folder, string target)
        {
            // Each placeholder is replaced with the scratch folder's absolute path, and the slash
            // is kept after it, so every path in the info file that started with the placeholder
            // now points into the scratch copy.
            string info = File.ReadAllText(TestFolder.DataPath("moduleconfig/SlateDeviceInfo.xml"))
                .Replace("DEVICE_DIR/", folder.Combine("dev") + "/").Replace("DB_DIR/", folder.Combine("db") + "/");
            File.WriteAllText(Path.Combine(target, "SlateDeviceInfo.xml"), info);
        }

        /// <summary>Copies the program beside a SlateDeviceInfo.xml of the scratch device and runs it under Xvfb.</summary>
        private static ToolRun RunProgram(TestFolder folder, string argument, bool deviceInfo = true)
        {
            string app = folder.Combine("app");
            Directory.CreateDirectory(app);
            // The copy overwrites, so a second run in the same scratch folder (as in
            // CommandLineRefusals) replaces the files of the first run instead of failing.
            foreach (string file in new[] { "SlateModuleConfig.exe", "SlateModuleConfig.exe.config", "SlateCommon.dll", "FarPoint.dll" })
            {
                File.Copy(Path.Combine(Bin, file), Path.Combine(app, file), true);
            }
            // With deviceInfo false nothing is removed, so a SlateDeviceInfo.xml left by an
            // earlier run in the same folder stays in place unless the caller deletes it.
            if (deviceInfo)
            {
                WriteDeviceInfo(folder, app);
            }
            // The working folder is the scratch root, which is why a compile that cannot find the
            // device writes SlateCompile.txt there and not under "dev".
            return TestFolder.Run(Path.Combine(app, "SlateModuleConfig.exe"), folder.Path, argument);
        }

        /// <summary>
        /// Replaces every occurrence of the text in the file; the Contains check first makes a test
        /// fail at once if the anchor text is missing from the fixture, rather than running on an
        /// unchanged file.
        /// </summary>
        private static void Edit(string file, string from, string to)
        {
            string text = File.ReadAllText(file);
            Assert.Contains(from, text);
            File.WriteAllText(file, text.Replace(from, to));
        }

        /// <summary>
        /// Naive search that returns the first offset where part occurs in data, or -1 if it never
        /// occurs or is longer than data; an empty part matches at 0. Callers test for a result
        /// above 0, so a match at the very first byte is also treated as a failure.
        /// </summary>
        private static int IndexOf(byte[] data, params byte[] part)
        {
            for (int i = 0; i + part.Length <= data.Length; i++)
            {
                if (data.Skip(i).Take(part.Length).SequenceEqual(part))
                {
                    return i;
                }
            }
            return -1;
        }

        // ---------------------------------------------------------------- command line

        [Fact]
        public void CompileWritesTheFixtureFiles()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);

                ToolRun run = RunProgram(folder, "-compile");

                // A successful compile exits 0 and reports on standard error.
                Assert.Equal(0, run.ExitCode);
                Assert.Contains("Completed succesfully", run.Error);
                // Both modules' .dat and .txt files and the compile log must match the expected
                // fixture files byte for byte.
                foreach (string file in new[] { "m01config.dat", "m02config.dat", "m01config.txt", "m02config.txt", "SlateCompile.txt" })
                {
                    Assert.Equal(File.ReadAllBytes(TestFolder.DataPath("moduleconfig/expected/" + file)), File.ReadAllBytes(Path.Combine(device, file)));
                }
            }
        }

        /// <summary>
        /// Any other first argument exits 2 without touching the device; without SlateDeviceInfo.xml the compile
        /// logs its errors in the working folder and says so, still with exit code 0.
        /// </summary>
        [Fact]
        public void CommandLineRefusals()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);

                // Any unknown argument, here "-x", must stop the program before it compiles
                // anything.
                ToolRun other = RunProgram(folder, "-x");

                Assert.Equal(2, other.ExitCode);
                // The pattern m??config.* covers both the .dat and .txt outputs of every two-digit
                // module number.
                Assert.Empty(Directory.GetFiles(device, "m??config.*"));
                Assert.False(File.Exists(Path.Combine(device, "SlateCompile.txt")));

                // The first run left a SlateDeviceInfo.xml in the app folder; it has to be deleted
                // here because RunProgram with deviceInfo false does not remove it.
                File.Delete(folder.Combine("app", "SlateDeviceInfo.xml"));
                ToolRun noInfo = RunProgram(folder, "-compile", false);

                Assert.Equal(0, noInfo.ExitCode);
                Assert.Contains("Completed with Errors", noInfo.Error);
                // Without device info there is no device folder, so the log is read from the
                // working folder (folder.Path).
                string log = File.ReadAllText(folder.Combine("SlateCompile.txt"));
                Assert.Contains("Error: Can't Read Device Info File", log);
                Assert.Contains("Error: No Device Information File", log);
                Assert.Empty(Directory.GetFiles(device, "m??config.*"));
            }
        }

        /// <summary>A negative S8 value is compiled as its signed byte; the compile goes on to the next module.</summary>
        [Fact]
        public void CompilesNegativeSignedBytes()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);
                // Appends a new register r9 of type S8 holding -1 to the SB module definition,
                // just before the closing data tag.
                Edit(folder.Combine("db", "SB.xml"), "</data>", Feature("r9", "S8", "", "-1") + "</data>");

                ToolRun run = RunProgram(folder, "-compile");

                Assert.Contains("Completed succesfully", run.Error);
                byte[] safetyBase = File.ReadAllBytes(Path.Combine(device, "m01config.dat"));
                // The two bytes at offsets 22 and 23 of module 1's file must be as asserted after
                // the S8 register is added.
                Assert.Equal(new byte[] { 0x08, 0x00 }, safetyBase.Skip(22).Take(2));
                // The record sought ends in 0xFF, the two's complement byte of -1.
                Assert.True(IndexOf(safetyBase, 0x09, 0x00, 0x05, 0x00, 0x01, 0x00, 0xFF) > 0);
                // Module 2's file still being written shows that the compile moved on past module
                // 1.
                Assert.True(File.Exists(Path.Combine(device, "m02config.dat")));
            }
        }

        /// <summary>A SlateModuleConfig.xml saved by tool version 0.24 is read as it is, not converted from the old layout.</summary>
        [Fact]
        public void KeepsValuesSavedByVersion024()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);
                string config = Path.Combine(device, "SlateModuleConfig.xml");
                // Marks the saved configuration as written by version 0.24 by rewriting every
                // "0.42" in the file.
                Edit(config, "0.42", "0.24");
                string saved = File.ReadAllText(config);

                ToolRun run = RunProgram(folder, "-compile");

                Assert.Contains("Completed succesfully", run.Error);
                // The searched record ends in 7, the value the fixture saves for module 1's r2
                // (see the window tests, where r2 shows as 7), so the saved values were read
                // without conversion.
                Assert.True(IndexOf(File.ReadAllBytes(Path.Combine(device, "m01config.dat")), 0x02, 0x00, 0x04, 0x00, 0x01, 0x00, 0x07) > 0);
                // The configuration file is left untouched and no .bak is made; compare
                // CommaCultureHighTextIdsAndWizardButton, where a 0.23 file does get a .bak.
                Assert.Equal(saved, File.ReadAllText(config));
                Assert.False(File.Exists(config + ".bak"));
            }
        }

        // ---------------------------------------------------------------- the window

        /// <summary>
        /// Runs a test of the window on its own STA thread. The program reads its command line in the MainForm
        /// constructor; the test host's own arguments are swapped for a plain start's while the form is built.
        /// </summary>
        private static void OnWindowThread(Action body)
        {
            // Captured on the window thread and rethrown on the test thread, because an exception
            // on another thread would not fail the xUnit test.
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try
                {
                    body();
                }
                catch (Exception e)
                {
                    failure = e;
                }
            });
            // Windows Forms windows and modal dialogs need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            // A background thread cannot keep the test process alive if a window is left waiting
            // after the timeout.
            thread.IsBackground = true;
            thread.Start();
            // Two minutes covers all of a test's windows; a hang in a modal loop ends as a timeout
            // here instead of blocking the run.
            if (!thread.Join(TimeSpan.FromMinutes(2)))
            {
                throw new TimeoutException("A window of the test is still open, waiting for an answer");
            }
            if (failure != null)
            {
                // The original exception is kept as the inner exception, so its assertion message
                // and stack trace stay visible.
                throw new Exception("Window test failed", failure);
            }
        }

        /// <summary>Starts the program's window on the scratch device, as if SlateDeviceInfo.xml sat beside the exe.</summary>
        private static MainForm Start(TestFolder folder)
        {
            // Built while the host's arguments are hidden, so the constructor sees a plain start
            // and not the test runner's command line.
            MainForm form = CommandLine.WithoutArguments(() => new MainForm());
            string infoFolder = folder.Combine("info");
            Directory.CreateDirectory(infoFolder);
            WriteDeviceInfo(folder, infoFolder);
            // The execution path is replaced between construction and Show, so it already points
            // at the scratch info folder when the window is shown.
            form.sExecutionPath = infoFolder;
            // Showing goes through Dialogs with no handlers, so any modal window opened while the
            // form starts fails the test.
            Dialogs(() => form.Show());
            return form;
        }

        private static T Get<T>(Control form, string name) where T : Control
        {
            // Searches all nested controls; Single throws if the name matches no control or more
            // than one.
            return (T)form.Controls.Find(name, true).Single();
        }

        private static object Call(object target, string method, params object[] arguments)
        {
            // Finds an instance method by name whether or not it is public, so private event
            // handlers can be called with made-up event arguments; a missing name ends in a
            // NullReferenceException.
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, arguments);
        }

        /// <summary>
        /// Runs an action of the window; each modal window it opens (dialog, message box, file dialog) is handed
        /// in turn to the next handler, which works it and closes it. A modal window with no handler left fails
        /// the run and is closed.
        /// </summary>
        private static void Dialogs(Action action, params Action<Form>[] handlers)
        {
            // Forms already open, such as the main window and any outer dialog, are marked as seen
            // so they are never handed to this call's handlers.
            var seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            var errors = new List<string>();
            int next = 0;
            // Nested calls, such as the accept click inside FileDialog, raise the depth. Only the
            // timer of the innermost call acts, so a window opened by an inner action goes to the
            // inner handlers and not the outer ones.
            int level = ++dialogDepth;
            // A Windows Forms timer ticks on this thread's message loop, and the modal loop of a
            // dialog keeps dispatching it, so the tick runs while action() is blocked showing a
            // dialog.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                if (dialogDepth != level)
                {
                    return;
                }
                // A copy of the list is walked, because a handler that closes a form changes
                // OpenForms while the loop runs.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Only visible modal windows that no handler has been given yet are taken;
                    // non-modal forms and the ones snapshotted at the start are skipped.
                    if (!form.Modal || !form.Visible || seen.Contains(form))
                    {
                        continue;
                    }
                    // Marked before its handler runs, so a window the handler leaves open is not
                    // handed to the next handler on a later tick.
                    seen.Add(form);
                    try
                    {
                        // More windows than handlers: the extra one is reported with its title
                        // and, for a message box, its text.
                        if (next >= handlers.Length)
                        {
                            throw new InvalidOperationException("unexpected window: " + form.Text + " " + MessageText(form));
                        }
                        handlers[next++](form);
                    }
                    catch (Exception exception)
                    {
                        // Closed from the message loop, where a question it asks on closing is met as unexpected.
                        errors.Add(exception.ToString());
                        // The close is posted to the message loop instead of run inside the tick;
                        // a question asked on closing then shows up as a new window and is itself
                        // reported as unexpected.
                        form.BeginInvoke((Action)form.Close);
                    }
                }
            };
            timer.Start();
            try
            {
                // Runs on this thread and returns only when every modal window it opened has been
                // closed.
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
                // Restored in the finally block, so an exception thrown by the action cannot leave
                // outer Dialogs timers silenced.
                dialogDepth--;
            }
            // Handler failures are checked only after the action returns, because throwing from a
            // tick would surface inside the program's own message loop.
            Assert.True(errors.Count == 0, string.Join(Environment.NewLine, errors));
            // Fewer windows than handlers also fails: every handler must have been used.
            Assert.Equal(handlers.Length, next);
        }

        /// <summary>
        /// Static nesting counter shared by all Dialogs calls; the level each call records is
        /// compared to it on every tick.
        /// </summary>
        private static int dialogDepth;

        /// <summary>Runs the message loop until the condition holds (the program's own timers then fire).</summary>
        private static void Pump(Func<bool> done)
        {
            // Gives up after 20 seconds without throwing; the caller's own checks, such as the
            // handler count in Dialogs, then report what did not happen.
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!done() && DateTime.Now < end)
            {
                // Dispatches pending messages, including the program's timer ticks, then sleeps 20
                // ms so the loop does not spin.
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private static T Field<T>(object target, string name)
        {
            // Reads an instance field, public or not, such as the arrays of text boxes the wizards
            // keep; a missing name ends in a NullReferenceException.
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        /// <summary>The text of a message box (Mono's message box form keeps it in a field).</summary>
        private static string MessageText(Form box)
        {
            // Other windows have no such field and give "", so a Message handler given a
            // non-message window fails its Contains check.
            FieldInfo field = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return field == null ? "" : (string)field.GetValue(box);
        }

        /// <summary>A handler that expects a message box with this text and answers it.</summary>
        private static Action<Form> Message(string expected, DialogResult answer = DialogResult.OK)
        {
            return box =>
            {
                // The text must contain the expected part, so callers can pass only the start of a
                // longer message.
                Assert.Contains(expected, MessageText(box));
                // Setting DialogResult on a modal form closes it with that answer.
                box.DialogResult = answer;
            };
        }

        private static Action<Form> FileDialog(string path)
        {
            return dialog =>
            {
                // The file dialog is pointed at the path through the FileDialogs helper before it
                // is accepted.
                FileDialogs.GoTo(dialog, path);
                // The accept click runs in a nested Dialogs with no handlers, so any further
                // window it opens, such as an overwrite question, fails the test.
                Dialogs(() => ((Button)dialog.AcceptButton).PerformClick());
            };
        }

        private static string Feature(string id, string type, string enumId, string value, string category = "CAT_General")
        {
            // Builds one feature element of a module definition: the id doubles as the base of its
            // description ("id name") and register description ("id desc"), max size is 20, min
            // and max are left empty, enumId is empty for non-enumerated types, and value becomes
            // its configured value.
            return "<feature><id>" + id + "</id><description>" + id + " name</description><type>cfg</type><register_fields><R_Type>RT_CONFIG</R_Type>" +
                "<RT_IsVerified>True</RT_IsVerified><R_Description>" + id + " desc</R_Description><R_Value></R_Value><R_MaxSize>20</R_MaxSize>" +
                "<R_ValueMax></R_ValueMax><R_ValueMin></R_ValueMin><R_DataType>" + type + "</R_DataType><R_EnumID>" + enumId + "</R_EnumID>" +
                "<categoryName>" + category + "</categoryName><categorySort>1</categorySort></register_fields><configuration><value>" + value +
                "</value></configuration></feature>";
        }

        [Fact]
        public void ListsModulesAndPagesTheirRegisters()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);
                // Inserts a module numbered 0 ahead of module 1; it is missing from the expected
                // list below, so a module with number 0 is not listed.
                Edit(Path.Combine(device, "modules.xml"), "<module><number>1", "<module><number>0</number><name>FBE</name><description>d</description><type>SB.1</type><option></option><uuid>UUID-FBE</uuid></module><module><number>1");
                OnWindowThread(() =>
                {
                    MainForm main = Start(folder);
                    ListView list = Get<ListView>(main, "listView");
                    Button configure = Get<Button>(main, "buttonConfigModule");

                    // Each row shows name, type and module number; the module types come from
                    // modules.xml.
                    Assert.Equal(new[] { "SB SB.1 1", "AI card IO.1 2" }, list.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text + " " + i.SubItems[2].Text));
                    // Configure is disabled until a module is selected.
                    Assert.False(configure.Enabled);
                    list.Items[0].Selected = true;
                    Assert.True(configure.Enabled);
                    // The wizard button stays hidden for the SB module.
                    Assert.False(Get<Button>(main, "buttonWizard").Visible);

                    Dialogs(() => configure.PerformClick(), page =>
                    {
                        SheetView sheet = Get<FpSpread>(page, "MainGrid").Sheets[0];
                        Assert.EndsWith("Configuration Screen 1 of 2 - General", page.Text);
                        // Page 1 lists only the General registers; m1r5 is missing here and shows
                        // on page 2, the Text page, so registers are grouped onto pages by
                        // category.
                        Assert.Equal(new[] { "m1r1", "m1r2", "m1r3", "m1r4", "m1r6", "m1r7", "m1r8" }, Enumerable.Range(0, sheet.RowCount).Select(r => sheet.Cells[r, 1].Text));
                        Assert.Equal("7", sheet.Cells[1, 2].Text);
                        Assert.Equal("Off", sheet.Cells[4, 2].Text);
                        // The grid shows the enumeration row with one cell a column and its Help button's text.
                        DataGridViewRow mode = Get<FpSpread>(page, "MainGrid").Controls.OfType<DataGridView>().Single().Rows[4];
                        Assert.Equal(6, mode.Cells.Count);
                        Assert.Equal("   r6 - Help", mode.Cells[3].FormattedValue);
                        Get<Button>(page, "buttonNext").PerformClick();
                        Assert.EndsWith("Configuration Screen 2 of 2 - Text", page.Text);
                        Assert.Equal("m1r5", sheet.Cells[0, 1].Text);
                        page.Close();
                    });
                    main.Close();
                });
                // After the window is closed, the strings profiles file holds four text_profile
                // entries.
                Assert.Equal(4, new XmlDocument { InnerXml = File.ReadAllText(Path.Combine(device, "SlateStringsProfiles.xml")) }.SelectNodes("/doc/text_profile").Count);
            }
        }

        /// <summary>Opens the configuration screens of the listed module (row) and hands them to the handler.</summary>
        private static void Configure(MainForm main, int row, Action<Form> page)
        {
            ListView list = Get<ListView>(main, "listView");
            // Clears any earlier selection first, so only the wanted row is selected when
            // Configure is clicked.
            list.SelectedItems.Cast<ListViewItem>().ToList().ForEach(i => i.Selected = false);
            list.Items[row].Selected = true;
            // The whole configuration window, with all its pages, is worked inside the single page
            // handler.
            Dialogs(() => Get<Button>(main, "buttonConfigModule").PerformClick(), page);
        }

        private static SheetView Sheet(Form page)
        {
            return Get<FpSpread>(page, "MainGrid").Sheets[0];
        }

        /// <summary>Turns Protect Mode off and clicks a cell, as a user starting to edit does.</summary>
        private static void Unprotect(Form page, int row, int column)
        {
            Get<CheckBox>(page, "checkBoxProtectData").Checked = false;
            // Calls the grid's private click handler with a made-up CellClickEventArgs, since the
            // test sends no real mouse click.
            Call(page, "MainGrid_CellClick", Get<FpSpread>(page, "MainGrid"), new CellClickEventArgs(row, column, false));
        }

        private static string SavedValue(string device, string uuid, string register)
        {
            var config = new XmlDocument();
            config.Load(Path.Combine(device, "SlateModuleConfig.xml"));
            // The XPath is put together from the arguments and matches the module by uuid and the
            // register by id; if no such value exists the result is null.
            XmlNode node = config.SelectSingleNode("/doc/module[info/uuid='" + uuid + "']/register[id='" + register + "']/value");
            return node == null ? null : node.InnerText;
        }

        /// <summary>
        /// A value out of its type's range is refused with the program's message and not saved; a valid one is saved
        /// to SlateModuleConfig.xml and shows again after a restart. The help button shows the register's help.
        /// </summary>
        [Fact]
        public void SavesValuesRefusesOutOfRangeAndShowsHelp()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);
                OnWindowThread(() =>
                {
                    MainForm main = Start(folder);
                    Configure(main, 0, page =>
                    {
                        // Row 1, column 2 is the value cell of m1r2, which shows 7 on opening.
                        Unprotect(page, 1, 2);
                        Sheet(page).Cells[1, 2].Text = "300";
                        // 300 is above the maximum 255, so saving shows the range message and
                        // nothing is written.
                        Dialogs(() => Get<Button>(page, "buttonSave").PerformClick(), Message("Register m1r2 Is out of range.  Range = 0 to 255"));
                        // The file still holds the old value 7.
                        Assert.Equal("7", SavedValue(device, "UUID-SB", "r2"));
                        Sheet(page).Cells[1, 2].Text = "9";
                        // Clicked outside a nested Dialogs: any message box here would reach the
                        // Configure call's timer with no handler left, so a valid save must show
                        // nothing.
                        Get<Button>(page, "buttonSave").PerformClick();
                        Assert.Equal("9", SavedValue(device, "UUID-SB", "r2"));

                        bool shown = false;
                        // The click on column 3 does not open the help window while the handler is
                        // running (a window opened then would fail the Configure call), so the
                        // message loop is pumped below until the help handler has seen it.
                        Call(page, "MainGrid_CellClick", Get<FpSpread>(page, "MainGrid"), new CellClickEventArgs(1, 3, false));
                        Dialogs(() => Pump(() => shown), help =>
                        {
                            Assert.Contains("m1r2", help.Text);
                            string text = Get<TextBox>(help, "textBoxHelp").Text;
                            Assert.Contains("Count desc", text);
                            Assert.Contains("Maximum Value = 255", text);
                            help.Close();
                            shown = true;
                        });
                        // Closing still asks about saving; answering No closes the window.
                        Dialogs(() => page.Close(), Message("Do you wish to save your changes before closing?", DialogResult.No));
                    });
                    main.Close();

                    // A fresh MainForm reads the file again, so the 9 shown below comes from disk.
                    main = Start(folder);
                    Configure(main, 0, page =>
                    {
                        Assert.Equal("9", Sheet(page).Cells[1, 2].Text);
                        page.Close();
                    });
                    main.Close();
                });
            }
        }

        /// <summary>A save that validation refuses, answered Yes at Next or at closing, keeps the page and its edits.</summary>
        [Fact]
        public void RefusedSaveKeepsThePageAndItsEdits()
        {
            using (var folder = new TestFolder())
            {
                MakeDevice(folder);
                OnWindowThread(() =>
                {
                    MainForm main = Start(folder);
                    Configure(main, 0, page =>
                    {
                        Unprotect(page, 1, 2);
                        Sheet(page).Cells[1, 2].Text = "300";
                        // Two handlers reused in this order: first the save question answered Yes,
                        // then the range refusal it leads to.
                        Action<Form> yes = Message("Do you wish to save your changes", DialogResult.Yes), refused = Message("Is out of range");
                        Dialogs(() => Get<Button>(page, "buttonNext").PerformClick(), yes, refused);
                        // The refused save keeps the window on page 1 instead of moving to page 2.
                        Assert.EndsWith("Configuration Screen 1 of 2 - General", page.Text);
                        Assert.Equal("300", Sheet(page).Cells[1, 2].Text);
                        Dialogs(() => page.Close(), yes, refused);
                        // A refused save when closing keeps the window open.
                        Assert.True(page.Visible);
                        // Answering No closes it without saving the 300.
                        Dialogs(() => page.Close(), Message("Do you wish to save your changes", DialogResult.No));
                    });
                    main.Close();
                });
            }
        }

        /// <summary>
        /// Export writes a module's changed registers to a .cfg that Import reads into another module of the same
        /// type (and saves); a module of another type refuses it.
        /// </summary>
        [Fact]
        public void ExportsAndImportsConfigurations()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);
                // Adds a third module, number 3 and also of type SB.1, which is row 2 of the list.
                Edit(Path.Combine(device, "modules.xml"), "</doc>", "<module><number>3</number><name>SB2</name><description>d</description><type>SB.1</type><option></option><uuid>UUID-SB2</uuid></module></doc>");
                string exported = folder.Combine("sb.cfg");
                OnWindowThread(() =>
                {
                    MainForm main = Start(folder);
                    Configure(main, 0, page =>
                    {
                        // The export file is chosen through the save dialog.
                        Dialogs(() => Get<Button>(page, "buttonExport").PerformClick(), FileDialog(exported));
                        page.Close();
                    });
                    var cfg = new XmlDocument();
                    cfg.Load(exported);
                    Assert.Equal("SB.1", cfg.SelectSingleNode("/doc/module/info/type").InnerText);
                    // The exported file carries module 1's type and its r2 value, 7.
                    Assert.Equal("7", cfg.SelectSingleNode("/doc/module/register[id='r2']/value").InnerText);

                    Configure(main, 2, page =>
                    {
                        // The second SB module starts with r2 at 5 before the import.
                        Assert.Equal("5", Sheet(page).Cells[1, 2].Text);
                        // Protect Mode is turned off before the import.
                        Get<CheckBox>(page, "checkBoxProtectData").Checked = false;
                        Dialogs(() => Get<Button>(page, "buttonImport").PerformClick(), FileDialog(exported), Message("Module Configuration Imported Successfully"));
                        Assert.Equal("7", Sheet(page).Cells[1, 2].Text);
                        page.Close();
                    });
                    // The imported value is already saved to SlateModuleConfig.xml once the window
                    // is closed, without a click on Save.
                    Assert.Equal("7", SavedValue(device, "UUID-SB2", "r2"));

                    // Row 1 is the IO.1 module, of a different type from the exported file.
                    Configure(main, 1, page =>
                    {
                        Get<CheckBox>(page, "checkBoxProtectData").Checked = false;
                        // The type mismatch is reported first, then the failure notice, in that
                        // order.
                        Dialogs(() => Get<Button>(page, "buttonImport").PerformClick(), FileDialog(exported),
                            Message("Import configuration file type SB.1  doesn't match module type IO.1"), Message("Module Configuration Import FAILED!"));
                        page.Close();
                    });
                    main.Close();
                });
            }
        }

        /// <summary>
        /// The annunciator wizard shows an analyzer's registers and texts and saves both: registers to
        /// SlateModuleConfig.xml, texts to SlateStrings_OEM.xml, each text under its own module even when the text
        /// file lists the modules in another order than the selection.
        /// </summary>
        [Fact]
        public void AnnunciatorWizardSavesRegistersAndTexts()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);
                // Turns module 2 into an ANN.1 module, the type that gets the annunciator wizard.
                AddModuleType(folder, "ANN.1", Feature("r200", "String", "", "A0") + Feature("r201", "EnumSingle", "EN_ENDIS", "1") +
                    Feature("r203", "EnumSingle", "EN_ONOFF", "1") + Feature("r207", "EnumSingle", "EN_ONOFF", "1") + Feature("r223", "EnumSingle", "EN_ENDIS", "1"));
                // "Enable" is value 2 of EN_ENDIS, the value r201 and r223 must hold after the
                // wizard saves.
                Edit(folder.Combine("db", "SlateEnums.xml"), "</data>", Enum("EN_ENDIS", "Disable", 1) + Enum("EN_ENDIS", "Enable", 2) + "</data>");
                Edit(folder.Combine("db", "SlateStrings.xml"), "</strings>", "<string><module>ANN.1</module><id>0101001000</id><value>Input one</value></string></strings>");
                // The OEM text file lists module 2 before module 1, and holds one text of module 1
                // that must survive the save.
                File.WriteAllText(Path.Combine(device, "SlateStrings_OEM.xml"), "<doc>" +
                    "<module><module_name>AI card</module_name><module_id>UUID-X</module_id><module_type>ANN.1</module_type><module_number>2</module_number></module>" +
                    "<module><module_name>SB</module_name><module_id>UUID-SB</module_id><module_type>SB.1</module_type><module_number>1</module_number></module>" +
                    "<string><module_number>1</module_number><string_id>0002003001</string_id><string_value>SB count text</string_value></string></doc>");
                OnWindowThread(() =>
                {
                    MainForm main = Start(folder);
                    // Row 1 is the ANN.1 module; selecting it shows the wizard button.
                    Get<ListView>(main, "listView").Items[1].Selected = true;
                    Button wizardButton = Get<Button>(main, "buttonWizard");
                    Assert.Equal("Use Annunciator Module Wizard", wizardButton.Text);
                    Dialogs(() => wizardButton.PerformClick(), wizard =>
                    {
                        Assert.Equal("1 - A0", Get<ComboBox>(wizard, "comboBoxAnalyzer").Items[0]);
                        // The wizard keeps its input text boxes in an array field, read by
                        // reflection.
                        TextBox input = Field<TextBox[]>(wizard, "textBoxInput")[0];
                        // The input text comes from the ANN.1 text added to SlateStrings.xml.
                        Assert.Equal("Input one", input.Text);
                        Assert.False(Get<CheckBox>(wizard, "checkBoxImpliedFinal").Checked);
                        input.Text = "Burner on";
                        Field<TextBox[]>(wizard, "textBoxText")[0].Text = "Junction text";
                        Get<ComboBox>(wizard, "comboBoxEnable").SelectedItem = "Enable";
                        Get<CheckBox>(wizard, "checkBoxImpliedFinal").Checked = true;
                        // Save is clicked before closing, so closing asks no question.
                        Get<Button>(wizard, "buttonSave").PerformClick();
                        wizard.Close();
                    });
                    main.Close();
                });
                // Read after the window thread has ended, from the files the wizard saved.
                Assert.Equal("2", SavedValue(device, "UUID-X", "r201"));
                Assert.Equal("2", SavedValue(device, "UUID-X", "r223"));
                var texts = new XmlDocument();
                texts.Load(Path.Combine(device, "SlateStrings_OEM.xml"));
                // Module 1's existing text comes first and is unchanged; module 2's two texts
                // follow under module 2's number.
                Assert.Equal(new[] { "1 0002003001 SB count text", "2 0101001000 Burner on", "2 0203010030 Junction text" },
                    texts.SelectNodes("/doc/string").Cast<XmlNode>().Select(n => n["module_number"].InnerText + " " + n["string_id"].InnerText + " " + n["string_value"].InnerText));
            }
        }

        /// <summary>
        /// The limit wizard's input setup (type, its subtype and drive, range, units) and block setup (name, burner
        /// notification, cells, threshold) change registers that the next compile writes.
        /// </summary>
        [Fact]
        public void LimitWizardSetupsReachTheCompile()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);
                string features = Feature("r200", "String", "", "") + Feature("r201", "EnumSingle", "EN_BLOCK", "1") + Feature("r202", "EnumSingle", "EN_CELL", "1") +
                    Feature("r203", "EnumSingle", "EN_ONOFF", "1") + Feature("r204", "F32", "", "0") + Feature("r208", "U8", "", "0") +
                    Feature("r652", "EnumSingle", "EN_IOTYPE", "1") + Feature("r653", "EnumSingle", "EN_SUBTYPE", "2") + Feature("r654", "F32", "", "0") +
                    Feature("r662", "U16", "", "95");
                // Adds r655 to r661 as F32 registers set to 0, filling the gap between r654 and
                // r662.
                for (int register = 655; register <= 661; register++)
                {
                    features += Feature("r" + register, "F32", "", "0");
                }
                // Module 2 becomes an LM.1 module, the type that gets the limit wizard.
                AddModuleType(folder, "LM.1", features);
                // The enumerations the limit wizard's combo boxes list, with their values.
                Edit(folder.Combine("db", "SlateEnums.xml"), "</data>", Enum("EN_CELL", "Cell A", 1) + Enum("EN_CELL", "Cell B", 2) + Enum("EN_CELL", "Average of A and B", 6) +
                    Enum("EN_IOTYPE", "Disabled", 1) + Enum("EN_IOTYPE", "NTC input", 3) + Enum("EN_IOTYPE", "RTD input", 16) +
                    Enum("EN_SUBTYPE", "NTC 10K", 2) + Enum("EN_SUBTYPE", "Pt100", 11) + Enum("EN_SUBTYPE", "Pt1000", 13) +
                    Enum("EN_BLOCK", "Disabled", 1) + Enum("EN_BLOCK", "Enabled", 2) + Enum("EN_BLOCK", "Burner control notification", 3) + "</data>");
                OnWindowThread(() =>
                {
                    MainForm main = Start(folder);
                    Get<ListView>(main, "listView").Items[1].Selected = true;
                    Button wizardButton = Get<Button>(main, "buttonWizard");
                    Assert.Equal("Use Limit Module Wizard", wizardButton.Text);
                    Dialogs(() => wizardButton.PerformClick(), wizard =>
                    {
                        Dialogs(() => Get<Button>(wizard, "buttonLimitInputSetup").PerformClick(), input =>
                        {
                            // The input list offers Cell A and Cell B but not "Average of A and
                            // B".
                            Assert.Equal(new object[] { "Cell A", "Cell B" }, Get<ComboBox>(input, "comboBoxInput").Items.Cast<object>());
                            Assert.False(Get<ComboBox>(input, "comboBoxSubtype").Visible);
                            // Choosing RTD input shows the subtype box, limited to Pt100 and
                            // Pt1000 and starting on Pt100; NTC 10K is not offered.
                            Get<ComboBox>(input, "comboBoxType").SelectedItem = "RTD input";
                            Assert.Equal(new object[] { "Pt100", "Pt1000" }, Get<ComboBox>(input, "comboBoxSubtype").Items.Cast<object>());
                            Assert.Equal("Pt100", Get<ComboBox>(input, "comboBoxSubtype").SelectedItem);
                            Assert.Equal("1", Get<TextBox>(input, "textBoxDrive").Text);
                            // The fourth value box is set to 250; "Other" units give a "%" label
                            // beside it.
                            Field<TextBox[]>(input, "textBoxValue")[3].Text = "250";
                            Get<ComboBox>(input, "comboBoxUnitsCategory").SelectedItem = "Other";
                            Assert.Equal("%", Field<Label[]>(input, "labelValueUnits")[3].Text);
                            Get<Button>(input, "buttonSave").PerformClick();
                            input.Close();
                        });
                        Dialogs(() => Get<Button>(wizard, "buttonLimitBlockSetup").PerformClick(), block =>
                        {
                            Assert.Equal("Block 1", Get<TextBox>(block, "textBoxName").Text);
                            // The burner box stays hidden until "Burner control notification" is
                            // chosen, and then shows the SB module.
                            Assert.False(Get<ComboBox>(block, "comboBoxBurner").Visible);
                            Get<ComboBox>(block, "comboBoxEnable").SelectedItem = "Burner control notification";
                            Assert.Equal("1 - SB", Get<ComboBox>(block, "comboBoxBurner").SelectedItem);
                            Get<ComboBox>(block, "comboBoxAssignment").SelectedItem = "Average of A and B";
                            // The cells label reflects the input setup saved just before: RTD
                            // input, range 0 to 250, units %.
                            Assert.Contains("Cell A: RTD input, 0 - 250 [%]", Get<Label>(block, "labelCells").Text);
                            Assert.Contains("Cell B: ", Get<Label>(block, "labelCells").Text);
                            Field<TextBox[]>(block, "textBoxValue")[0].Text = "42";
                            Get<Button>(block, "buttonSave").PerformClick();
                            block.Close();
                        });
                        wizard.Close();
                    });
                    main.Close();
                });

                // The compile runs as a separate process after the window thread ends, on the
                // files the wizards saved.
                ToolRun run = RunProgram(folder, "-compile");

                Assert.Contains("Completed succesfully", run.Error);
                byte[] limit = File.ReadAllBytes(Path.Combine(device, "m02config.dat"));
                foreach (byte[] record in new[]
                {
                    new byte[] { 0x02, 0x8C, 0x00, 0x02, 0x02, 0x00, 0x00, 0x10 },
                    new byte[] { 0x02, 0x8D, 0x00, 0x02, 0x02, 0x00, 0x00, 0x0B },
                    new byte[] { 0x02, 0x8E, 0x00, 0x0C, 0x04, 0x00, 0x3F, 0x80, 0x00, 0x00 },
                    new byte[] { 0x02, 0x92, 0x00, 0x0C, 0x04, 0x00, 0x43, 0x7A, 0x00, 0x00 },
                    new byte[] { 0x02, 0x96, 0x00, 0x06, 0x02, 0x00, 0x00, 0x62 },
                    new byte[] { 0x00, 0xC8, 0x00, 0x0E, 0x07, 0x00, 0x42, 0x6C, 0x6F, 0x63, 0x6B, 0x20, 0x31 },
                    new byte[] { 0x00, 0xC9, 0x00, 0x02, 0x02, 0x00, 0x00, 0x03 },
                    new byte[] { 0x00, 0xCA, 0x00, 0x02, 0x02, 0x00, 0x00, 0x06 },
                    new byte[] { 0x00, 0xCC, 0x00, 0x0C, 0x04, 0x00, 0x42, 0x28, 0x00, 0x00 },
                    new byte[] { 0x00, 0xD0, 0x00, 0x04, 0x01, 0x00, 0x01 },
                })
                {
                    // Each record must occur past the first byte of module 2's file; the failure
                    // message gives the missing record in hex.
                    Assert.True(IndexOf(limit, record) > 0, BitConverter.ToString(record));
                }
            }
        }

        /// <summary>
        /// On a culture with a decimal comma, a dotted F32 value compiles as written and a file of tool version 0.23 is
        /// converted; the texts of registers above 2147 are found and saved under their ids; the wizard button goes
        /// with the selection.
        /// </summary>
        [Fact]
        public void CommaCultureHighTextIdsAndWizardButton()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);
                AddModuleType(folder, "LM.1", "");
                Edit(folder.Combine("db", "SlateStrings.xml"), "</strings>", "<string><module>SB.1</module><id>3000001000</id><value>High text</value></string></strings>");
                Edit(Path.Combine(device, "SlateModuleConfig.xml"), "0.42", "0.23");
                OnWindowThread(() =>
                {
                    // Only the window thread gets a decimal-comma culture; the test thread's
                    // culture is unchanged.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                    MainForm main = Start(folder);
                    // Starting the window converts the 0.23 file and leaves a .bak of it.
                    Assert.True(File.Exists(Path.Combine(device, "SlateModuleConfig.xml.bak")));
                    ListViewItem limit = Get<ListView>(main, "listView").Items[1];
                    // Selecting and then deselecting the limit module must hide the wizard button
                    // again.
                    limit.Selected = true;
                    limit.Selected = false;
                    Assert.False(Get<Button>(main, "buttonWizard").Visible);

                    // The id 3000001000 is above Int32.MaxValue (2147483647); it is made of the
                    // register 3000, then 001, then 000.
                    Assert.Equal("High text", main.GetSlateTextString(1, 3000, 1, 0));
                    // Loads the existing OEM texts before the set and save below.
                    main.ReadModuleEditStringsListXML("SlateStrings_OEM.xml");
                    // Register 3000 with 10 and 5 is saved under id 3000010005, as the next
                    // assertion checks.
                    main.SetSlateTextString(1, 3000, 10, 5, "Enum text");
                    main.SaveSlateModuleTextXML("SlateStrings_OEM.xml");
                    Assert.Contains("<string_id>3000010005</string_id>", File.ReadAllText(Path.Combine(device, "SlateStrings_OEM.xml")));

                    // Calls the private compile method inside Dialogs with no handlers, so the
                    // compile must open no window.
                    Dialogs(() => Call(main, "CompileConfigurationFiles"));
                    main.Close();
                });
                // Gain (r4) 1.5 in module 1, little-endian.
                Assert.True(IndexOf(File.ReadAllBytes(Path.Combine(device, "m01config.dat")), 0x04, 0x00, 0x0C, 0x00, 0x04, 0x00, 0x00, 0x00, 0xC0, 0x3F) > 0);
            }
        }

        /// <summary>
        /// Builds one enumeration entry; the name also forms its description ("name desc").
        /// </summary>
        private static string Enum(string id, string name, int value)
        {
            return "<Enum><E_EnumID>" + id + "</E_EnumID><E_Name>" + name + "</E_Name><E_Value>" + value + "</E_Value><E_Description>" + name + " desc</E_Description></Enum>";
        }

        /// <summary>Makes module 2 (UUID-X) a module of a new type whose definition holds these features.</summary>
        private static void AddModuleType(TestFolder folder, string type, string features)
        {
            // Appends the new type to the module list, pointing at the definition file X.xml.
            Edit(folder.Combine("db", "SlateModuleList.xml"), "</data>", "<module><name>" + type + "</name><description>d</description><identifier>" + type +
                "</identifier><moduletype>x</moduletype><moduleversion>1</moduleversion><modulerevision>0</modulerevision><file>X.xml</file><osnumber>3</osnumber></module></data>");
            // The definition always starts with a U16 register r1 set to 0, followed by the given
            // features.
            File.WriteAllText(folder.Combine("db", "X.xml"), "<doc><data>" + Feature("r1", "U16", "", "0") + features + "</data></doc>");
            // Replaces the IO.1 module (UUID-IO) in the device's module list, so list row 1
            // becomes the new type with uuid UUID-X.
            Edit(folder.Combine("dev", "modules.xml"), "<type>IO.1</type><option></option><uuid>UUID-IO</uuid>", "<type>" + type + "</type><option></option><uuid>UUID-X</uuid>");
        }
    }
}
