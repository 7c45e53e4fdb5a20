/*
 * Tests the text-edit program in two ways. Its command-line modes run as separate processes on a
 * copy of the program, and its window runs inside this process through the nested Window class.
 * Both find their device through a SlateDeviceInfo.xml in the program's folder, written by
 * MakeDevice and pointing at scratch "db" and "dev" folders. WriteFeatures adds the feature file
 * and enums that -compileDB compiles into the default string database. Window shows MainForm, Edit
 * opens the module editor, and a timer answers each modal dialog from a queue filled by OnDialog.
 * Errors raised inside dialogs are kept and rethrown after the click or on Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using FarPoint.Win.Spread;
using SlateTextEdit;
using Tests.Support;
using Xunit;

namespace Tests.SlateTextEdit
{
    /// <summary>
    /// The older Text Edit program (002 SlateTextEdit): its command-line modes as processes, its window's jobs through
    /// the window's own handlers in this process (Xvfb).
    /// </summary>
    public class SlateTextEditTests
    {
        private static readonly string BinFolder = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// The device's selected modules: module 0 of type Niagara.1 and two BC.1 burners, with
        /// uuids U0 to U2.
        /// </summary>
        private const string Modules =
            "<module><number>0</number><name>Niagara</name><description>C</description><type>Niagara.1</type><option>0</option><uuid>U0</uuid></module>" +
            "<module><number>1</number><name>Burner 1</name><description>B</description><type>BC.1</type><option>0</option><uuid>U1</uuid></module>" +
            "<module><number>2</number><name>Burner 2</name><description>B</description><type>BC.1</type><option>0</option><uuid>U2</uuid></module>";

        /// <summary>
        /// Module headers of the English override file; each matches a selected module by number
        /// and uuid.
        /// </summary>
        private const string EditModules =
            "<module><module_name>Niagara</module_name><module_id>U0</module_id><module_type>Niagara.1</module_type><module_number>0</module_number></module>" +
            "<module><module_name>Burner 1</module_name><module_id>U1</module_id><module_type>BC.1</module_type><module_number>1</module_number></module>" +
            "<module><module_name>Burner 2</module_name><module_id>U2</module_id><module_type>BC.1</module_type><module_number>2</module_number></module>";

        /// <summary>
        /// Overrides of module 1's register 12 name and module 2's register 13 enum 001 text.
        /// </summary>
        private const string EditStrings =
            "<string><module_number>1</module_number><string_id>0012001000</string_id><string_value>Flammensignal</string_value></string>" +
            "<string><module_number>2</module_number><string_id>0013010001</string_id><string_value>Ein</string_value></string>";

        /// <summary>
        /// The French file overrides only module 1, so after switching to French module 2 has no
        /// override.
        /// </summary>
        private const string FrenchFile = "<doc>" + EditModules +
            "<string><module_number>1</module_number><string_id>0012001000</string_id><string_value>Signal de flamme</string_value></string></doc>";

        /// <summary>
        /// Database folder "db" and device folder "dev" under root, named by a SlateDeviceInfo.xml in exeFolder; the device
        /// has modules 0 (hidden), 1 and 2 of type BC.1 and English overrides for modules 1 and 2.
        /// </summary>
        private static string MakeDevice(string root, string exeFolder, string editModules = EditModules)
        {
            string db = Path.Combine(root, "db");
            string dev = Path.Combine(root, "dev");
            Directory.CreateDirectory(db);
            Directory.CreateDirectory(dev);
            // Written to exeFolder because the program reads it beside its own executable.
            File.WriteAllText(Path.Combine(exeFolder, "SlateDeviceInfo.xml"), "<doc><station_name>Station1</station_name><device_name>Slate1</device_name><device_path>" +
                dev + "/</device_path><station_path>" + root + "/st/</station_path><database_path>" + db + "/</database_path></doc>");
            // This version reappears as axtool_version in the SlateStrings.xml that -compileDB
            // writes.
            File.WriteAllText(Path.Combine(db, "Version.xml"), "<doc><versionnumber>4.1.0</versionnumber></doc>");
            // Maps type BC.1 to its feature file BC.xml and strings file.
            File.WriteAllText(Path.Combine(db, "SlateModuleList.xml"), "<doc><data><module><name>Burner Control</name><description>BC</description>" +
                "<identifier>BC.1</identifier><moduletype>1</moduletype><moduleversion>1</moduleversion><modulerevision>0</modulerevision>" +
                "<file>BC.xml</file><strings>BC_s.xml</strings><osnumber>R1</osnumber></module></data></doc>");
            File.WriteAllText(Path.Combine(dev, "modules.xml"), "<doc>" + Modules + "</doc>");
            // A test passes its own editModules to write a header list without module 0.
            File.WriteAllText(Path.Combine(dev, "SlateStrings_en_OEM.xml"), "<doc>" + editModules + EditStrings + "</doc>");
            return dev;
        }

        /// <summary>The module type's feature file, enums and what -compileDB makes of them.</summary>
        private static void WriteFeatures(string root)
        {
            string db = Path.Combine(root, "db");
            // Off has a description and On has none; the compiled output falls back to the name
            // ("13011001|13|11|1|On").
            File.WriteAllText(Path.Combine(db, "SlateEnums.xml"), "<doc><data>" +
                "<Enum><E_EnumID>7</E_EnumID><E_Value>0</E_Value><E_Name>Off</E_Name><E_SymName>OFF</E_SymName><E_Description>Burner off</E_Description></Enum>" +
                "<Enum><E_EnumID>7</E_EnumID><E_Value>1</E_Value><E_Name>On</E_Name><E_SymName>ON</E_SymName></Enum></data></doc>");
            // f1 has register 12, units and an empty description, which compiles to "No
            // description available for this register". f2 has register 13 with enum 7, and f3 has
            // no register data. Event 5 and alert 3 add name and description strings.
            File.WriteAllText(Path.Combine(db, "BC.xml"), "<doc><data>" +
                "<feature><id>f1</id><resources>r</resources><register_fields><R_Name>Flame Signal</R_Name><R_ShortName>FlmSig</R_ShortName>" +
                "<R_Description></R_Description><R_DataType>Unsigned16</R_DataType><R_EnumID></R_EnumID></register_fields>" +
                "<data><register>12</register><units><name>Volts</name><abbreviation>V</abbreviation></units></data></feature>" +
                "<feature><id>f2</id><resources>r</resources><register_fields><R_Name>Burner State</R_Name><R_ShortName>BState</R_ShortName>" +
                "<R_Description>State of 'burner'</R_Description><R_DataType>Enum8</R_DataType><R_EnumID>7</R_EnumID></register_fields>" +
                "<data><register>13</register></data></feature>" +
                "<feature><id>f3</id><resources>r</resources></feature>" +
                "<event><code>5</code><name>Lockout</name><desc>Burner locked out</desc></event><alert><code>3</code><name>Low Fire</name><desc>Low fire alert</desc></alert></data></doc>");
        }

        /// <summary>A copy of the built program in the scratch folder, as the brief's older programs are run.</summary>
        private static string CopyProgram(TestFolder folder)
        {
            // The executable, its config and the grid library are copied so the program reads the
            // device-info file beside the copy, not beside the test host.
            string exeFolder = folder.Combine("exe");
            Directory.CreateDirectory(exeFolder);
            foreach (string name in new[] { "SlateTextEdit.exe", "SlateTextEdit.exe.config", "FarPoint.dll" })
            {
                File.Copy(Path.Combine(BinFolder, name), Path.Combine(exeFolder, name));
            }
            return Path.Combine(exeFolder, "SlateTextEdit.exe");
        }

        [Fact]
        public void CompileDBBuildsTheDefaultStringDatabase()
        {
            using (var folder = new TestFolder())
            {
                string exe = CopyProgram(folder);
                MakeDevice(folder.Path, Path.GetDirectoryName(exe));
                WriteFeatures(folder.Path);

                ToolRun run = TestFolder.Run(exe, folder.Path, "-compileDB");

                Assert.Equal(0, run.ExitCode);
                // The output lists each type table it loads before the final status line.
                Assert.EndsWith("Loading Table BC_1\n\nCompleted succesfully", run.Output.Trim());
                string db = folder.Combine("db", "SlateStringsDB.db");
                Assert.Equal("BC_1;Encoding", Databases.Query(db, "SELECT name FROM sqlite_master ORDER BY name"));
                // Register rows are indexed RegNum*1000000 + StringType*1000 + EnumIndex, so 13,
                // 10 and 1 give 13010001. Events and alerts use their code as RegNum with types 12
                // to 15, so Lockout is 12005.
                Assert.Equal("12005|5|12|0|Lockout;13003|3|13|0|Low Fire;14005|5|14|0|Burner locked out;15003|3|15|0|Low fire alert;" +
                    "12001000|12|1|0|Flame Signal;12002000|12|2|0|FlmSig;12004000|12|4|0|No description available for this register;" +
                    "12005000|12|5|0|Unsigned16;12006000|12|6|0|Volts;12007000|12|7|0|V;13001000|13|1|0|Burner State;13002000|13|2|0|BState;" +
                    "13004000|13|4|0|State of 'burner';13005000|13|5|0|Enum8;13010000|13|10|0|Off;13010001|13|10|1|On;13011000|13|11|0|Burner off;" +
                    "13011001|13|11|1|On", Databases.Query(db, "SELECT * FROM BC_1 ORDER BY StringIndex"));
                XDocument strings = XDocument.Load(folder.Combine("db", "SlateStrings.xml"));
                Assert.Equal("4.1.0", strings.Root.Element("version").Element("axtool_version").Value);
                Assert.Equal("0.20", strings.Root.Element("version").Element("edit_tool_version").Value);
                // Counts the 18 BC.1 strings, the same number as the rows of BC_1.
                Assert.Equal(18, strings.Root.Element("strings").Elements("string").Count(s => s.Element("module").Value == "BC.1"));
                // Ids are padded to ten digits in SlateStrings.xml, so 12005 becomes 0000012005.
                Assert.Contains(strings.Descendants("string"), s => s.Element("id").Value == "0000012005" && s.Element("value").Value == "Lockout");
            }
        }

        [Fact]
        public void CompileDBReportsAFailedStringDatabase()
        {
            using (var folder = new TestFolder())
            {
                string exe = CopyProgram(folder);
                MakeDevice(folder.Path, Path.GetDirectoryName(exe));
                WriteFeatures(folder.Path);
                string features = folder.Combine("db", "BC.xml");
                // Moving f2 onto register 12 gives it the same string indexes as f1 (for example
                // 12001000), and the run ends with errors.
                File.WriteAllText(features, File.ReadAllText(features).Replace("<register>13</register>", "<register>12</register>"));

                Assert.EndsWith("Completed with Errors", TestFolder.Run(exe, folder.Path, "-compileDB").Output.Trim());
            }
        }

        [Fact]
        public void CompileBuildsTheLanguageDatabasesAndTheDeviceCopy()
        {
            using (var folder = new TestFolder())
            {
                string exe = CopyProgram(folder);
                string dev = MakeDevice(folder.Path, Path.GetDirectoryName(exe));
                WriteFeatures(folder.Path);
                // -compile relies on the default database that -compileDB has just built.
                Assert.Equal(0, TestFolder.Run(exe, folder.Path, "-compileDB").ExitCode);

                ToolRun run = TestFolder.Run(exe, folder.Path, "-compile");

                Assert.Equal(0, run.ExitCode);
                Assert.Equal("Completed succesfully", run.Error.Trim());
                // Three OEM language profiles plus the system default, in this order.
                Assert.Equal(new[] { "English|en|OEM|SlateStrings_en_OEM.db", "Spanish|es|OEM|SlateStrings_es_OEM.db", "French|fr|OEM|SlateStrings_fr_OEM.db",
                    "English System Default|en|SYSTEM|SlateStringsDB.db" },
                    XDocument.Load(Path.Combine(dev, "SlateStringsProfiles.xml")).Root.Elements("text_profile").Select(p =>
                        string.Join("|", new[] { "profile_name", "profile_language_id", "profile_type", "profile_db_name" }.Select(n => p.Element(n).Value))));
                foreach (string language in new[] { "en", "es", "fr" })
                {
                    string db = Path.Combine(dev, "SlateStrings_" + language + "_OEM.db");
                    // Module 0 gets a table here although the window does not list it.
                    Assert.Equal("Encoding;m0;m1;m2", Databases.Query(db, "SELECT name FROM sqlite_master ORDER BY name"));
                    // Only English has overrides, one for each burner.
                    Assert.Equal(language == "en" ? "1;1" : "0;0", Databases.Query(db, "SELECT COUNT(*) FROM m1 UNION ALL SELECT COUNT(*) FROM m2"));
                }
                string copy = Path.Combine(dev, "SlateStringsDB.db");
                // The device copy of the default database gains Modules, mapping each module to
                // its type's table.
                Assert.Equal("0|Niagara_1;1|BC_1;2|BC_1", Databases.Query(copy, "SELECT * FROM Modules ORDER BY ModuleNumber"));
                Assert.Equal("18", Databases.Query(copy, "SELECT COUNT(*) FROM BC_1"));
                // The log lists each step in order and ends without an error line.
                Assert.Equal("\nSlate Text Editing Program Version 0.20\n\nReadDeviceInfoXML...\nReadAXToolVersionXML...\nReadSelectedModuleListXML...\n" +
                    "ReadModuleTypesListXML...\nBuild All Profiles...\nCreateDeviceSystemDatabase...\n\n", File.ReadAllText(Path.Combine(dev, "SlateCompile.txt")));
            }
        }

        [Fact]
        public void CompileGoesOnPastAProfileDatabaseItCannotOpen()
        {
            using (var folder = new TestFolder())
            {
                string exe = CopyProgram(folder);
                string dev = MakeDevice(folder.Path, Path.GetDirectoryName(exe));
                WriteFeatures(folder.Path);
                Assert.Equal(0, TestFolder.Run(exe, folder.Path, "-compileDB").ExitCode);
                // A folder in place of the Spanish database cannot be opened as one; the French
                // database built afterwards shows that the run carried on.
                Directory.CreateDirectory(Path.Combine(dev, "SlateStrings_es_OEM.db"));

                Assert.Equal("Completed with Errors", TestFolder.Run(exe, folder.Path, "-compile").Error.Trim());
                Assert.Equal("Encoding;m0;m1;m2", Databases.Query(Path.Combine(dev, "SlateStrings_fr_OEM.db"), "SELECT name FROM sqlite_master ORDER BY name"));
            }
        }

        [Fact]
        public void AnyOtherArgumentExitsWithTwo()
        {
            using (var folder = new TestFolder())
            {
                string exe = CopyProgram(folder);
                string dev = MakeDevice(folder.Path, Path.GetDirectoryName(exe));

                // Any argument other than the two modes exits with 2 and adds nothing to the
                // device folder.
                ToolRun run = TestFolder.Run(exe, folder.Path, "-build");

                Assert.Equal(2, run.ExitCode);
                // Ordinal order puts the uppercase "S" before "m".
                Assert.Equal(new[] { "SlateStrings_en_OEM.xml", "modules.xml" }, Directory.GetFiles(dev).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            }
        }

        [Fact]
        public void WindowListsTheModulesAndSwitchesTheLanguage()
        {
            using (var window = new Window())
            {
                // The French file is written before Open, so it is in place before the window
                // starts.
                File.WriteAllText(Path.Combine(window.Device, "SlateStrings_fr_OEM.xml"), FrenchFile);
                window.Open();

                var list = window.Find<ListView>(window.Main, "listView");
                // Module 0 is not listed; each item shows name, type and number.
                Assert.Equal(new[] { "Burner 1|BC.1|1", "Burner 2|BC.1|2" },
                    list.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));
                Assert.True(list.Items[0].Selected);
                var language = window.Find<ComboBox>(window.Main, "comboBoxLanguage");
                Assert.Equal("English", language.Text);
                // Overrides are keyed "module$string_id".
                Assert.Equal("Flammensignal", Override(window.Main, "1$0012001000"));

                // Index 2 loads the French file, as the next assertion shows.
                language.SelectedIndex = 2;

                Assert.Equal("SlateStrings_fr_OEM.xml", window.Main.sModuleTextXMLFileName);
                Assert.Equal("Signal de flamme", Override(window.Main, "1$0012001000"));
                Assert.Null(Override(window.Main, "2$0013010001"));
            }
        }

        [Fact]
        public void EditorShowsTheModuleTextAndSaveRewritesTheLanguageFile()
        {
            using (var window = new Window())
            {
                window.Open();

                window.Edit(0, edit =>
                {
                    Assert.Equal("Station1:Slate1:Burner 1", window.Find<Label>(edit, "labelModuleName").Text);
                    // Rows show register, type, default text, override and id. The "@internal@"
                    // string and the XY.1 string have no row.
                    Assert.Equal(new[] { "0000|Event 005|Lockout||0000012005", "0012|Name|Flame Signal|Flammensignal|0012001000",
                        "0012|Short Name|FlmSig||0012002000", "0013|Enum 001|On||0013010001" }, Rows(edit));
                    // With data protection on, the grid opens read-only and Save is disabled.
                    Assert.Equal(OperationMode.ReadOnly, Sheet(edit).OperationMode);
                    Assert.False(window.Find<Button>(edit, "buttonSave").Enabled);

                    window.Find<CheckBox>(edit, "checkBoxProtectData").Checked = false;
                    // Row 2 is the Short Name row and column 4 holds the override.
                    Sheet(edit).Cells[2, 4].Text = "FS";
                    // Called by name, as a click on the grid would call it, before Save.
                    window.Handler(edit, "MainGrid_CellClick");
                    window.Find<Button>(edit, "buttonSave").PerformClick();
                    edit.Close();
                });

                // Save rewrites the header with all three modules, and the new override follows
                // the existing ones.
                Assert.Equal(new[] { "0|U0", "1|U1", "2|U2" }, EditFile(window.Device, "en", "module", "module_number", "module_id"));
                Assert.Equal(new[] { "1|0012001000|Flammensignal", "2|0013010001|Ein", "1|0012002000|FS" },
                    EditFile(window.Device, "en", "string", "module_number", "string_id", "string_value"));
                // Still set after the save; Dispose clears it before closing.
                Assert.True(window.Main.bModified);
            }
        }

        [Fact]
        public void ExportWritesTheModuleTextThatImportReadsIntoAnotherModule()
        {
            using (var window = new Window())
            {
                window.Open();
                // Export proposes "<module name>_<type>.mtx", as the dialog check below requires.
                string mtx = Path.Combine(window.Root, "Burner 1_BC.1.mtx");
                string other = Path.Combine(window.Root, "other.mtx");
                File.WriteAllText(other, "<doc><module><module_type>XY.1</module_type></module>" +
                    "<string><string_id>0012002000</string_id><string_value>x</string_value></string></doc>");

                window.Edit(0, edit =>
                {
                    window.OnDialog(dialog => window.ChooseFile(dialog, "Burner 1_BC.1.mtx", mtx));
                    window.Find<Button>(edit, "buttonExportText").PerformClick();
                    edit.Close();
                });
                // Only overridden strings are exported, under the module's type.
                Assert.Equal("<doc><module><module_type>BC.1</module_type></module><string><string_id>0012001000</string_id>" +
                    "<string_value>Flammensignal</string_value></string></doc>", XDocument.Load(mtx).ToString(SaveOptions.DisableFormatting));

                string refusal = null;
                window.Edit(1, edit =>
                {
                    window.Find<CheckBox>(edit, "checkBoxProtectData").Checked = false;
                    // Import proposes no file name.
                    window.OnDialog(dialog => window.ChooseFile(dialog, "", mtx));
                    window.Find<Button>(edit, "buttonImportText").PerformClick();
                    // The imported override lands on module 2's Name row and enables Save.
                    Assert.Equal("0012|Name|Flame Signal|Flammensignal|0012001000", Rows(edit)[1]);
                    Assert.True(window.Find<Button>(edit, "buttonSave").Enabled);

                    window.OnDialog(dialog => window.ChooseFile(dialog, "", other));
                    // The file dialog comes first and the refusal message box second; answers are
                    // used in queue order, and this one records the box's text.
                    window.OnDialog(box => { refusal = window.Answer(box, DialogResult.OK); });
                    window.Find<Button>(edit, "buttonImportText").PerformClick();
                    // The refused import leaves the Short Name row unchanged.
                    Assert.Equal("0012|Short Name|FlmSig||0012002000", Rows(edit)[2]);

                    // Closing the editor now opens a message box, which is answered No.
                    window.OnDialog(box => window.Answer(box, DialogResult.No));
                    edit.Close();
                });
                Assert.Equal("The import file type ( XY.1 ) does not match the Module Type ( BC.1 ) ", refusal);
            }
        }

        [Fact]
        public void ClearAllEmptiesTheModuleOverrides()
        {
            using (var window = new Window())
            {
                window.Open();

                window.Edit(0, edit =>
                {
                    window.Find<CheckBox>(edit, "checkBoxProtectData").Checked = false;
                    window.OnDialog(box => window.Answer(box, DialogResult.Yes));
                    window.Find<Button>(edit, "buttonClearAllText").PerformClick();
                    // Field 3 of each Rows entry is the override column.
                    Assert.All(Rows(edit), row => Assert.Equal("", row.Split('|')[3]));
                    window.Find<Button>(edit, "buttonSave").PerformClick();
                    edit.Close();
                });

                // Clear All keeps the module headers.
                Assert.Equal(new[] { "0", "1", "2" }, EditFile(window.Device, "en", "module", "module_number"));
                // Only module 1's overrides are removed, and module 2's remain.
                Assert.Equal(new[] { "2|0013010001|Ein" }, EditFile(window.Device, "en", "string", "module_number", "string_id", "string_value"));
            }
        }

        /// <summary>Also the third mended slip: RegNum is the id's 4-digit register part (12, not 120).</summary>
        [Fact]
        public void BuildAllTextProfilesWritesTheLanguageDatabases()
        {
            using (var window = new Window())
            {
                window.Open();

                window.Find<Button>(window.Main, "buttonBuildProfiles").PerformClick();

                Assert.Equal("Build Completed Successfully.", window.Find<Label>(window.Main, "labelBuildStatus").Text);
                string en = Path.Combine(window.Device, "SlateStrings_en_OEM.db");
                // RegNum is 12, taken from register part 0012 of id 0012001000.
                Assert.Equal("12001000|12|1|0|Flammensignal", Databases.Query(en, "SELECT * FROM m1"));
                Assert.Equal("13010001|13|10|1|Ein", Databases.Query(en, "SELECT * FROM m2"));
                // French gets its tables even without a French override file.
                Assert.Equal("Encoding;m0;m1;m2", Databases.Query(Path.Combine(window.Device, "SlateStrings_fr_OEM.db"), "SELECT name FROM sqlite_master ORDER BY name"));
            }
        }

        /// <summary>Mended slip 1: a language file without module 0 keeps its overrides under their modules on Save.</summary>
        [Fact]
        public void SaveKeepsEachOverrideUnderItsModule()
        {
            // The substring starts at the Burner 1 header, so the file has no module 0.
            using (var window = new Window(EditModules.Substring(EditModules.IndexOf("<module><module_name>Burner 1", StringComparison.Ordinal))))
            {
                window.Open();

                window.Edit(0, edit =>
                {
                    window.Find<CheckBox>(edit, "checkBoxProtectData").Checked = false;
                    window.Handler(edit, "MainGrid_CellClick");
                    window.Find<Button>(edit, "buttonSave").PerformClick();
                    edit.Close();
                });

                // Each override keeps its own module number after Save.
                Assert.Equal(new[] { "1|0012001000|Flammensignal", "2|0013010001|Ein" },
                    EditFile(window.Device, "en", "string", "module_number", "string_id", "string_value"));
            }
        }

        /// <summary>Mended slip 2: after building every language the editor holds the chosen language again.</summary>
        [Fact]
        public void BuildAllTextProfilesKeepsTheChosenLanguage()
        {
            using (var window = new Window())
            {
                File.WriteAllText(Path.Combine(window.Device, "SlateStrings_fr_OEM.xml"), FrenchFile);
                window.Open();

                window.Find<Button>(window.Main, "buttonBuildProfiles").PerformClick();

                // After the build the window still shows English and holds the English overrides
                // of both modules.
                Assert.Equal("English", window.Find<ComboBox>(window.Main, "comboBoxLanguage").Text);
                Assert.Equal("Flammensignal", Override(window.Main, "1$0012001000"));
                Assert.Equal("Ein", Override(window.Main, "2$0013010001"));
            }
        }

        private static SheetView Sheet(Form edit)
        {
            // Searches nested controls; [0] throws when the editor has no MainGrid.
            return ((FpSpread)edit.Controls.Find("MainGrid", true)[0]).Sheets[0];
        }

        /// <summary>Register, type, default text, modified text and text index of each grid row.</summary>
        private static string[] Rows(Form edit)
        {
            SheetView sheet = Sheet(edit);
            // Column 3 is skipped.
            return Enumerable.Range(0, sheet.RowCount).Select(r => string.Join("|", new[] { 0, 1, 2, 4, 5 }.Select(c => sheet.Cells[r, c].Text))).ToArray();
        }

        /// <summary>The override the main window holds for a "module$id" key, or null.</summary>
        private static string Override(MainForm main, string key)
        {
            // The dictionary maps a key to an index in listEditModuleStrings.
            return main.dictEditModuleStrings.ContainsKey(key) ? main.listEditModuleStrings[main.dictEditModuleStrings[key]].sStringValue : null;
        }

        private static string[] EditFile(string device, string language, string element, params string[] children)
        {
            // Reads the saved override file and joins the named child values of each element with
            // "|".
            return XDocument.Load(Path.Combine(device, "SlateStrings_" + language + "_OEM.xml")).Root.Elements(element)
                .Select(e => string.Join("|", children.Select(c => e.Element(c).Value))).ToArray();
        }

        /// <summary>
        /// The main window in this process, started as a user starts it: without arguments (the test host's own are
        /// set aside while it runs, since MainForm reads the process's command line), with SlateDeviceInfo.xml beside
        /// the program. Modal dialogs are answered from a timer inside their modal loop; one that nothing answers is
        /// closed after ten seconds and fails the test.
        /// </summary>
        private sealed class Window : IDisposable
        {
            /// <summary>
            /// The folder where MainForm's assembly sits; the device-info file is written there and
            /// deleted on Dispose.
            /// </summary>
            private static readonly string ProgramFolder = Path.GetDirectoryName(typeof(MainForm).Assembly.Location);
            private readonly TestFolder folder = new TestFolder();
            private readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();
            /// <summary>
            /// When each dialog was first seen, for the ten-second limit.
            /// </summary>
            private readonly Dictionary<Form, DateTime> seen = new Dictionary<Form, DateTime>();
            /// <summary>
            /// Dialogs whose answer is still running; nested ticks skip them.
            /// </summary>
            private readonly HashSet<Form> answering = new HashSet<Form>();
            private readonly Timer timer = new Timer { Interval = 50 };
            /// <summary>
            /// Only the first error is kept until Rethrow clears it.
            /// </summary>
            private Exception failure;

            public Window(string editModules = EditModules)
            {
                Device = MakeDevice(folder.Path, ProgramFolder, editModules);
                // The default strings include an "@internal@" value and an XY.1 string, which the
                // editor test expects not to show.
                File.WriteAllText(Path.Combine(folder.Path, "db", "SlateStrings.xml"), "<doc><strings>" +
                    string.Concat(new[] { "0012001000|Flame Signal", "0012002000|FlmSig", "0013010001|On", "0000012005|Lockout", "0012003000|@internal@" }
                        .Select(s => "<string><module>BC.1</module><id>" + s.Split('|')[0] + "</id><value>" + s.Split('|')[1] + "</value></string>")) +
                    "<string><module>XY.1</module><id>0012001000</id><value>Other</value></string></strings></doc>");
                timer.Tick += OnTick;
            }

            public string Root { get { return folder.Path; } }
            public string Device { get; }
            public MainForm Main { get; private set; }

            public void Open()
            {
                timer.Start();
                Main = CommandLine.WithoutArguments(() => new MainForm());
                Main.Show();
            }

            public T Find<T>(Control form, string name) where T : Control
            {
                // [0] throws when no control has this name.
                return (T)form.Controls.Find(name, true)[0];
            }

            /// <summary>Calls a handler of the form by its name, as its control's event does.</summary>
            public void Handler(Form form, string name)
            {
                // Sender and event args are passed as null, so the handler must not use them.
                form.GetType().GetMethod(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(form, new object[] { null, null });
            }

            /// <summary>Selects a module row, clicks Modify Module Text and runs work in the editor while it is shown.</summary>
            public void Edit(int row, Action<Form> work)
            {
                Find<ListView>(Main, "listView").Items[row].Selected = true;
                // Queued before the click, because the click blocks in the editor's modal loop
                // until work closes it.
                OnDialog(work);
                Find<Button>(Main, "buttonEditText").PerformClick();
                // Surfaces an error raised inside the editor once the click returns.
                Rethrow();
            }

            /// <summary>Queues an answer: the next modal form that opens gets the first queued answer, inside its modal loop.</summary>
            public void OnDialog(Action<Form> answer)
            {
                answers.Enqueue(answer);
            }

            private void OnTick(object sender, EventArgs e)
            {
                // The last listed modal form that is visible.
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                // While an answer for this dialog is still running, ticks leave it alone.
                if (dialog == null || answering.Contains(dialog))
                {
                    return;
                }
                if (seen.ContainsKey(dialog))
                {
                    // A dialog that stays open more than ten seconds after it was first seen is
                    // recorded as a failure and closed.
                    if (DateTime.Now > seen[dialog].AddSeconds(10))
                    {
                        failure = failure ?? new Exception("Nothing answered " + dialog.Text + ": " + MessageText(dialog));
                        dialog.Close();
                    }
                    return;
                }
                // A dialog first seen while the queue is empty is only timed out; an answer queued
                // later is never given to it.
                seen.Add(dialog, DateTime.Now);
                if (answers.Count == 0)
                {
                    return;
                }
                // A timer does not tick again while its Tick runs (Mono): dialogs opened by this answer need another one.
                var inner = new Timer { Interval = 50 };
                inner.Tick += OnTick;
                inner.Start();
                answering.Add(dialog);
                try
                {
                    // Dequeued before it runs, so the answer may queue more answers for dialogs it
                    // opens.
                    answers.Dequeue()(dialog);
                }
                catch (Exception ex)
                {
                    // Caught so the error does not escape into the message loop. Closing the
                    // dialog lets the blocked modal call return.
                    failure = failure ?? ex;
                    dialog.Close();
                }
                // Disposed once the answer returns, so nested ticks stop.
                inner.Dispose();
            }

            private static string MessageText(Form box)
            {
                // Reads the message box's private text field by reflection, or returns "" when the
                // form has no such field.
                System.Reflection.FieldInfo text = box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                return text == null ? "" : (string)text.GetValue(box);
            }

            /// <summary>Closes a message box with the given button and returns its text.</summary>
            public string Answer(Form box, DialogResult result)
            {
                string text = MessageText(box);
                // Setting DialogResult on a modal form closes it.
                box.DialogResult = result;
                return text;
            }

            /// <summary>In a file dialog, checks the proposed name, types a path as the file name and confirms.</summary>
            public void ChooseFile(Form dialog, string proposed, string path)
            {
                Assert.Equal(proposed, FileDialogs.FileName(dialog).Text);
                FileDialogs.GoTo(dialog, path);
                // Clicks the first button labelled Save or Open.
                dialog.Controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
            }

            private void Rethrow()
            {
                Exception ex = failure;
                failure = null;
                if (ex != null)
                {
                    throw new Exception("In a dialog: " + ex.Message, ex);
                }
            }

            public void Dispose()
            {
                if (Main != null)
                {
                    // Cleared before Close, since a save in a test leaves it set.
                    Main.bModified = false;
                    Main.Close();
                    Main.Dispose();
                }
                timer.Dispose();
                // Removes the shared device-info file so the next test writes its own.
                File.Delete(Path.Combine(ProgramFolder, "SlateDeviceInfo.xml"));
                folder.Dispose();
                // Runs last, so an error from a dialog still fails the test after cleanup.
                Rethrow();
            }
        }
    }
}
