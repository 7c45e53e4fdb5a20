/*
 * Runs as a Windows Forms editor for per-language module text, or headless when started with
 * -compile or -compileDB; in that case the constructor does the work and ends the process before
 * any window is built. Settings come from SlateDeviceInfo.xml beside the executable, which gives
 * the device and database folders that every other file name is appended to. The Read methods load
 * XML into lists and dictionaries held on the form, and later steps index into them, so the reads
 * must run in the order MainForm_Load and the command-line methods use. BuildStringDatabase turns
 * module features, events and alerts into SQLite tables plus a matching SlateStrings.xml keyed by
 * ten-digit string ids, which ReadModuleStringsXML and BuildAllProfiles decode again.
 * BuildAllProfiles writes one database per OEM language profile from the edited
 * SlateStrings_<code>_OEM.xml files, and CreateDeviceSystemDatabase adds a Modules table to a
 * device copy of the default database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;
using System.Windows.Forms;
using System.Text;

namespace SlateTextEdit
{
    public partial class MainForm : Form
    {
        // Key Gets
        public const int KEY_REGISTER_NAME = 1000;
        /// <summary>
        /// Each key marks the start of a thousand-wide band that is added to register number ×
        /// 1000000 to form a string id. Register 42 gives 42001000 for its name and 42002000 for
        /// its short name. Written with ToString("D10") these are 0042001000 and 0042002000, whose
        /// sixth and seventh digits (01, 02) are the StringType that BuildAllProfiles extracts.
        /// Events and alerts add their code straight to 12000 or 13000, with no register part.
        /// </summary>
        public const int KEY_REGISTER_SHORT_NAME = 2000;
        public const int KEY_REGISTER_DESCRIPTION = 4000;
        public const int KEY_REGISTER_DATA_TYPE = 5000;
        public const int KEY_REGISTER_UNITS_NAME = 6000;
        public const int KEY_REGISTER_UNITS_SHORT_NAME = 7000;
        public const int KEY_REGISTER_ENUM_NAME = 10000;
        public const int KEY_REGISTER_ENUM_DESCRIPTION = 11000;
        public const int KEY_MODULE_EVENTS = 12000;
        public const int KEY_MODULE_ALERTS = 13000;

        /// <summary>
        /// Display names map to the two-letter codes used in file names: picking Spanish makes
        /// SetProfileFileName load SlateStrings_es_OEM.xml, and the same code names the profile
        /// database SlateStrings_es_OEM.db.
        /// </summary>
        public const string ISO_LANGUAGE_ENGLISH_TEXT = "English";
        public const string ISO_LANGUAGE_ENGLISH_CODE = "en";
        public const string ISO_LANGUAGE_SPANISH_TEXT = "Spanish";
        public const string ISO_LANGUAGE_SPANISH_CODE = "es";
        public const string ISO_LANGUAGE_FRENCH_TEXT = "French";
        public const string ISO_LANGUAGE_FRENCH_CODE = "fr";

        /// <summary>
        /// One module definition read from SlateModuleList.xml in the database folder.
        /// sModuleIdentifier, with dots turned into underscores, is the table name in the default
        /// string database, and sModuleFileName is the feature file BuildStringDatabase loads for
        /// that module.
        /// </summary>
        public class ModuleTypeData
        {
            public string                       sModuleName                 = "";
            public string                       sModuleDescription          = "";
            public string                       sModuleIdentifier           = "";
            public string                       sModuleType                 = "";
            public string                       sModuleVersion              = "";
            public string                       sModuleRevision             = "";
            public string                       sModuleFileName             = "";
            public string                       sModuleStringsFileName      = "";
            public string                       sModuleOSnumber             = "";
        }

        /// <summary>
        /// One module read from modules.xml in the device folder. iModuleNumber names the
        /// per-module table m&lt;number&gt; in each profile database, and sModuleType is what
        /// CreateDeviceSystemDatabase stores to link the module to its default string table.
        /// </summary>
        public class ModuleData
        {
            public Int32                        iModuleNumber               = 0;
            public string                       sModuleID                   = "";
            public string                       sModuleName                 = "";
            public string                       sModuleDescription          = "";
            public string                       sModuleType                 = "";
            public string                       sModuleOption               = "";
            public string                       sModuleUUID                 = "";
            public int                          iRegisterCount              = 0;            
            public int                          iSectionCount               = 0;
            public int                          iTableIndex                 = 0;
        }

        /// <summary>
        /// One enum value from SlateEnums.xml; all entries that share an sEnumID form the value
        /// list of any register whose R_EnumID names that id, and sEnumValue must parse as an
        /// unsigned integer.
        /// </summary>
        public class EnumTypeData
        {
            public string                       sEnumID                     = "";
            public string                       sEnumValue                  = "";
            public string                       sEnumName                   = "";
            public string                       sEnumSymName                = "";
            public string                       sEnumDescription            = "";
        }

        /// <summary>
        /// One string from SlateStrings.xml. iStringType is the band its id falls in, rounded down
        /// to a multiple of 1000, so id 0042010003 is tagged 10000 (KEY_REGISTER_ENUM_NAME).
        /// </summary>
        public class DefaultModuleStringData
        {
            public int                          iStringType                 = 0;
            public string                       sModuleID                   = "";
            public string                       sStringID                   = "";
            public string                       sStringValue                = "";
        }

        /// <summary>
        /// One module entry of a language edit file that matched a selected module; sModuleID keeps
        /// the file's module_id, which is looked up as a UUID in dictSelectedModuleData, and
        /// sModuleNumber is the key the string entries use.
        /// </summary>
        public class EditModuleData
        {
            public string                       sModuleName                 = "";
            public string                       sModuleID                   = "";
            public string                       sModuleType                 = "";
            public string                       sModuleNumber               = "";        
        }

        /// <summary>
        /// sStringID is the ten-digit id; iModuleIndex points into listSelectedModuleData.
        /// </summary>
        public class EditModuleStringData
        {
            public int                          iStringType                 = 0;
            /// <summary>
            /// Stays -1 until ReadModuleEditStringsListXML resolves the module through
            /// dictSelectedModuleData.
            /// </summary>
            public int                          iModuleIndex                = -1;
            public string                       sStringID                   = "";
            public string                       sStringValue                = "";
            /// <summary>
            /// Kept as the text read from the file; BuildAllProfiles converts it to an integer to
            /// name the table m&lt;number&gt;, so a non-numeric value fails that profile's build.
            /// </summary>
            public string                       sModuleNumber               = "";        
        }

        /// <summary>
        /// One language profile from SlateStringsProfiles.xml; sProfileLanguageID and sProfileType
        /// together form the SlateStrings_&lt;code&gt;_&lt;type&gt; names of the profile's XML and
        /// database files.
        /// </summary>
        public class ProfileData
        {
            public int                          iProfileOrder               = 0;
            public string                       sProfileName                = "";
            public string                       sProfileID                  = "";
            public string                       sProfileLanguageID          = "";
            public string                       sProfileType                = "";        
        }

        /// <summary>
        /// Both values go into the window title through sVersion, and sTextEditingToolVersion is
        /// also written as edit_tool_version into SlateStrings.xml and printed at the start of a
        /// compile.
        /// </summary>
        public static string                    sTextEditingToolVersion     = "0.20"; 
        public static string                    sTextEditingToolVersionDate = "08-20-15";

        /// <summary>
        /// The Win32 AttachConsole call joins the console of the parent process when given
        /// ATTACH_PARENT_PROCESS (-1), so Console.WriteLine output from -compileDB appears in the
        /// window that started the program.
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern bool AttachConsole(int dwProcessId);
        const int ATTACH_PARENT_PROCESS = -1;

        /// <summary>
        /// True when the constructor was given -compile or -compileDB; it sends ShowError to the
        /// compile log and keeps BuildAllProfiles away from labelBuildStatus, which is null in that
        /// mode because InitializeComponent is skipped.
        /// </summary>
        public bool                             bCommandLine                = false;
        /// <summary>
        /// Set by ShowError in command-line mode and by the database builders' catch blocks; the
        /// constructor reads it only to choose between the two completion messages.
        /// </summary>
        public bool                             bCommandLineError           = false;
        public bool                             bDebugOn                    = false;
        /// <summary>
        /// When true, closing the form first offers to rebuild the text databases.
        /// </summary>
        public bool                             bModified                   = false;

        /// <summary>
        /// Replaced by ReadAXToolVersionXML; it keeps this placeholder when Version.xml cannot be
        /// read, and is written into SlateStrings.xml as axtool_version.
        /// </summary>
        public string                           sAXToolVersion              = "~unknown~";
        public string                           sVersion                    = "   [Version " + sTextEditingToolVersion + " " + sTextEditingToolVersionDate + "]";

        public int                              iSelectedModuleCount        = 0;
        public int                              iModuleTypesCount           = 0;
        public int                              iEnumTypesCount             = 0;
        public int                              iModuleStringsCount         = 0;

        /// <summary>
        /// Folder of the executable without a trailing separator, which is why ReadDeviceInfoXML
        /// inserts a backslash before the file name.
        /// </summary>
        public string                           sExecutionPath              = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        public XmlDocument                      xmlDeviceInfoDoc            = new XmlDocument();
        /// <summary>
        /// With XmlResolver set to null, DTDs and external entities referenced by a loaded file are
        /// not fetched.
        /// </summary>
        public XmlDocument                      xmlDeviceModuleListDoc      = new XmlDocument() { XmlResolver = null };
        public XmlDocument                      xmlSlateModuleListDoc       = new XmlDocument() { XmlResolver = null };
        public XmlDocument                      xmlSlateModuleTextDoc       = new XmlDocument() { XmlResolver = null };
        
        /// <summary>
        /// File names only; each is appended directly to sDatabasePath or sDevicePath, so those two
        /// paths from SlateDeviceInfo.xml must end with a directory separator.
        /// </summary>
        public string                           sVersionInfoDocXML          = "Version.xml";
        public string                           sDeviceInfoDocXML           = "SlateDeviceInfo.xml";
        public string                           sModuleTypesDocXML          = "SlateModuleList.xml";
        public string                           sEnumTypesDocXML            = "SlateEnums.xml";
        /// <summary>
        /// Appended to by CompileDebugOut during -compile runs.
        /// </summary>
        public string                           sCompileOutputText          = "SlateCompile.txt";
        public string                           sSelectedModuleDocXML       = "modules.xml";
        public string                           sSlateStringsDB             = "SlateStringsDB.db";
        public string                           sModuleStringsDocXML        = "SlateStrings.xml";
        public string                           sSlateTextProfilesDocXML    = "SlateStringsProfiles.xml";
        /// <summary>
        /// Default edit file name; ShowLanguages replaces it with
        /// SlateStrings_&lt;code&gt;_OEM.xml, but in command-line runs it keeps this value, and
        /// that is the file BuildAllProfiles reloads at its end.
        /// </summary>
        public string                           sModuleTextXMLFileName      = "SlateStrings_OEM.xml";

        /// <summary>
        /// Set from SlateDeviceInfo.xml by ReadDeviceInfoXML; sDevicePath holds the per-device
        /// files such as modules.xml and the profile databases, sDatabasePath the shared
        /// definitions and the default SlateStringsDB.db.
        /// </summary>
        public string                           sStationName                = "";
        public string                           sStationPath                = "";
        public string                           sDeviceName                 = "";
        public string                           sDevicePath                 = "";
        public string                           sDatabasePath               = "";

        public List<ProfileData>                listProfileData             = new List<ProfileData>();
        public List<ModuleData>                 listSelectedModuleData      = new List<ModuleData>();
        /// <summary>
        /// Module UUID to index in listSelectedModuleData; when a UUID repeats, the first module
        /// keeps the entry.
        /// </summary>
        public Dictionary<string, Int32>        dictSelectedModuleData      = new Dictionary<string, Int32>();
        /// <summary>
        /// Module number to index in listSelectedModuleData, with the first occurrence kept as in
        /// the UUID map.
        /// </summary>
        public Dictionary<Int32, Int32>         dictSelectedModuleDatabyNumber = new Dictionary<Int32, Int32>();
        public List<ModuleTypeData>             listModuleTypes             = new List<ModuleTypeData>();
        /// <summary>
        /// Module identifier to index in listModuleTypes, filled in the same order as the list.
        /// </summary>
        public Dictionary<string, Int32>        dictModuleTypes             = new Dictionary<string, Int32>();        
        public List<EnumTypeData>               listEnumTypes               = new List<EnumTypeData>();

        /// <summary>
        /// Filled by ReadModuleStringsXML from SlateStrings.xml in the database folder.
        /// </summary>
        public List<DefaultModuleStringData>    listDefaultModuleStrings    = new List<DefaultModuleStringData>();

        public List<EditModuleData>             listEditModuleData          = new List<EditModuleData>();
        /// <summary>
        /// Module number text to index in listEditModuleData; only selected modules from the
        /// current edit file appear.
        /// </summary>
        public Dictionary<string, Int32>        dictEditModuleData          = new Dictionary<string, Int32>();        
        public List<EditModuleStringData>       listEditModuleStrings       = new List<EditModuleStringData>();
        /// <summary>
        /// The key is module number, a dollar sign and the ten-digit string id, for example
        /// 3$0042001000, mapped to the index in listEditModuleStrings.
        /// </summary>
        public Dictionary<string, Int32>        dictEditModuleStrings       = new Dictionary<string, Int32>();        

        /// <summary>
        /// Display name to language code, filled by ShowLanguages and read by SetProfileFileName.
        /// </summary>
        public Dictionary<string, string>       dictLanguage                = new Dictionary<string, string>();

        public List<Int32>                      listProfiles                = new List<Int32>();

        /// <summary>
        /// With any argument the constructor runs a command-line job and ends the process through
        /// Environment.Exit, so InitializeComponent never runs and the form's controls stay null;
        /// only a start with no arguments builds the window.
        /// </summary>
        public MainForm()
        {
            string[] args = System.Environment.GetCommandLineArgs();
            if (args.Length > 1)
            {
                // -compile builds the profile databases and the device copy of the default
                // database; its progress goes to SlateCompile.txt and its final message to
                // standard error.
                if (args[1] == "-compile")
                {
                    bCommandLine = true;
                    CommandLineCompile();
                    if(bCommandLineError)
                    {
                        StdOut("Completed with Errors");
                    }
                    else
                    {
                        StdOut("Completed succesfully");
                    }
                    // The process exits with 0 whether or not bCommandLineError was set; only the
                    // printed message tells the two outcomes apart.
                    Environment.Exit(0);
                }
                else if (args[1] == "-compileDB")
                {
                    // -compileDB rebuilds the default string database and SlateStrings.xml in the
                    // database folder, which a later -compile run copies and reads.
                    AttachConsole(ATTACH_PARENT_PROCESS);
                    bCommandLine = true;
                    CommandLineCompileDB();
                    if (bCommandLineError)
                    {
                        Console.WriteLine("Completed with Errors");
                    }
                    else
                    {
                        Console.WriteLine("Completed succesfully");
                    }
                    Environment.Exit(0);
                }
                else
                {
                    // Any other argument ends the process with exit code 2 without doing any work.
                    Environment.Exit(2);
                }
            }
            else
            { 
                InitializeComponent();
                StartPosition = FormStartPosition.CenterScreen;
                Text = "SLATE Text Editing Program" + sVersion;
            }
        }

        /// <summary>
        /// Loads everything the window needs in a fixed order: device info first, because every
        /// other path is built from sDevicePath and sDatabasePath; the selected modules before
        /// ShowLanguages, because reading the edit file filters its modules through
        /// dictSelectedModuleData; and the device module document before LoadListViewWithModules,
        /// which fills the list from it.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Kept on top while idle; the editing and build handlers set TopMost back to false
            // before they start.
            TopMost = true;
            buttonCompile.Visible = false;
            // isDebugMode returns false, so the Compile button that runs the -compileDB steps
            // stays hidden.
            if (isDebugMode())
            {
                buttonCompile.Visible = true;
            }

            labelBuildStatus.Text = "";

            // Without device info every path below would be empty, so the form is closed.
            if (!ReadDeviceInfoXML())
            {
                this.Close();
            }

            if (!bCommandLine)
            {
                // The window needs the selected module list; when it is missing the user is told
                // and the form is closed.
                if (!File.Exists(sDevicePath + sSelectedModuleDocXML))
                {
                    MessageBox.Show("No Modules Selected. Select modules with 'Module Selection' button", "SLATE Mocule Configuration");
                    this.Close();
                }
            }
            // Each reader below loads one file from the device or database folder; a failed read
            // reports through ShowError or a message box and, for the list readers, leaves that
            // list empty.
            ReadDeviceModuleListXML();
            ReadSlateModuleListXML();
            ReadSelectedModuleListXML();
            ReadModuleTypesListXML();
            ReadModuleStringsXML();
            ReadTextStringProfilesXML();
            // ShowLanguages selects English and loads its edit file, which relies on
            // dictSelectedModuleData filled by ReadSelectedModuleListXML above.
            ShowLanguages();
            LoadListViewWithModules();
            listView.Focus();

        }

        /// <summary>
        /// Always returns false, so code guarded by it, such as showing the Compile button, does
        /// not run.
        /// </summary>
        public static bool isDebugMode()
        {
            return false;
        }

        /// <summary>
        /// Fills dictLanguage and the combo box with the same three names in the same order, then
        /// selects the first. The dictionary entries must exist before SelectedIndex is set,
        /// because setting it raises SelectedIndexChanged, whose handler looks the selected name up
        /// in dictLanguage.
        /// </summary>
        private void ShowLanguages()
        {
            dictLanguage.Clear();
            comboBoxLanguage.Items.Clear();

            dictLanguage.Add(ISO_LANGUAGE_ENGLISH_TEXT, ISO_LANGUAGE_ENGLISH_CODE);
            comboBoxLanguage.Items.Add(ISO_LANGUAGE_ENGLISH_TEXT);
            dictLanguage.Add(ISO_LANGUAGE_SPANISH_TEXT, ISO_LANGUAGE_SPANISH_CODE);
            comboBoxLanguage.Items.Add(ISO_LANGUAGE_SPANISH_TEXT);
            dictLanguage.Add(ISO_LANGUAGE_FRENCH_TEXT, ISO_LANGUAGE_FRENCH_CODE);
            comboBoxLanguage.Items.Add(ISO_LANGUAGE_FRENCH_TEXT);

            // Setting the index raises SelectedIndexChanged, which calls SetProfileFileName as
            // well.
            comboBoxLanguage.SelectedIndex = 0;

            SetProfileFileName();
        }

        private void comboBoxLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetProfileFileName();
        }

        /// <summary>
        /// Maps the selected display name to its code, rebuilds the edit file name and reloads the
        /// edit lists from it: English gives SlateStrings_en_OEM.xml. ConfigureModule and the final
        /// reload in BuildAllProfiles both use the name set here.
        /// </summary>
        private void SetProfileFileName()
        {
            string                              sLanguageDisplay, sLanguageType;

            sLanguageDisplay            = comboBoxLanguage.SelectedItem.ToString();
            // The combo box holds only names that ShowLanguages also added to dictLanguage, so
            // this lookup finds a code for every choice.
            sLanguageType               = dictLanguage[sLanguageDisplay];

            sModuleTextXMLFileName      = "SlateStrings_" + sLanguageType + "_OEM.xml";
            ReadModuleEditStringsListXML(sModuleTextXMLFileName);
        }

        /// <summary>
        /// Routes an error to the compile log in command-line mode and marks the run as failed; in
        /// the window it shows a dialog where Abort closes the form, and Retry or Ignore both just
        /// return to the caller.
        /// </summary>
        public void ShowError(string sErrorText)
        {
            if (bCommandLine)
            {
                ErrorOut(sErrorText);
                bCommandLineError = true;
            }
            else
            {
                DialogResult res     = MessageBox.Show(sErrorText, "Text Editing Program Error", MessageBoxButtons.AbortRetryIgnore);
                if (res == DialogResult.Abort)
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Double-clicking a row opens the same editor as the Modify Module Text button.
        /// </summary>
        private void listView_DoubleClick(object sender, EventArgs e)
        {
            TopMost = false;
            ConfigureModule();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// When text was changed and the user agrees, all profiles are rebuilt and the close is
        /// cancelled, leaving the window open; bModified is cleared, so the next close goes through
        /// without the question. Answering No lets the form close without building.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            DialogResult result;
            if(bModified)
            {
                result = MessageBox.Show("Do you want to Build Text Databases? (text changes were made)", "Build Text Databases", MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    BuildAllProfiles();
                    Cursor.Current = Cursors.Default;
                    bModified = false;
                    e.Cancel = true;
                }
            }
        } 

        /// <summary>
        /// Builds every OEM profile database; the wait cursor is set before and reset after because
        /// the build runs synchronously inside this click handler.
        /// </summary>
        private void buttonBuildProfiles_Click(object sender, EventArgs e)
        {
            TopMost = false;
            Cursor.Current = Cursors.WaitCursor;
            BuildAllProfiles();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Hidden unless isDebugMode returns true; runs the -compileDB steps inside the window
        /// process.
        /// </summary>
        private void buttonCompile_Click(object sender, EventArgs e)
        {
            CommandLineCompileDB();
        }

        /// <summary>
        /// The -compile job. ReadDeviceInfoXML must come first, since CompileDebugOut writes into
        /// sDevicePath and every read depends on the two folders. The profile build needs the
        /// selected modules, SlateStrings.xml from an earlier -compileDB run and the profile list,
        /// and CreateDeviceSystemDatabase copies the default database that the same earlier run
        /// created.
        /// </summary>
        private void CommandLineCompile()
        {
            if (!ReadDeviceInfoXML())
            {
                // sDevicePath is still empty here, so through ErrorOut the error line goes to
                // SlateCompile.txt in the current working directory.
                ShowError("No Device Information File");
                return;
            }
            CompileDebugOut("");
            CompileDebugOut("Slate Text Editing Program Version " + sTextEditingToolVersion);
            CompileDebugOut("");

            CompileDebugOut("ReadDeviceInfoXML...");
            CompileDebugOut("ReadAXToolVersionXML...");
            ReadAXToolVersionXML();
            ReadDeviceModuleListXML();
            ReadSlateModuleListXML();
            CompileDebugOut("ReadSelectedModuleListXML...");
            ReadSelectedModuleListXML();
            CompileDebugOut("ReadModuleTypesListXML...");
            ReadModuleTypesListXML();
            // Loads SlateStrings.xml from the database folder into listDefaultModuleStrings.
            ReadModuleStringsXML();
            ReadTextStringProfilesXML();
            CompileDebugOut("Build All Profiles...");
            // BuildAllProfiles checks bCommandLine, so it leaves the status label alone in this
            // mode.
            BuildAllProfiles();
            CompileDebugOut("CreateDeviceSystemDatabase...");
            // Runs after the profile build and needs only listSelectedModuleData and the default
            // database in sDatabasePath.
            CreateDeviceSystemDatabase();
            CompileDebugOut("");
        }

        /// <summary>
        /// Copies the default string database into the device folder and adds a Modules table
        /// listing each selected module number with its string table name. An existing copy is
        /// deleted first because File.Copy without overwrite throws when the target exists. Any
        /// failure, including a repeated module number on the primary key, is written to the
        /// console and flags the run as failed, and the remaining rows are skipped.
        /// </summary>
        private void CreateDeviceSystemDatabase()
        {
            Int32                               i;
            string                              sSQL, sModuleNumber, sModuleType, sException;
            SQLiteBase                          myDatabase = null;

            try
            {
                if(File.Exists(sDevicePath + sSlateStringsDB))
                {
                    File.Delete(sDevicePath + sSlateStringsDB);
                }

                File.Copy(sDatabasePath + sSlateStringsDB, sDevicePath + sSlateStringsDB);
                myDatabase                      = new SQLiteBase();
                myDatabase.OpenDatabase(sDevicePath + sSlateStringsDB);

                // The new table sits beside the per-module-type string tables that came with the
                // copied default database.
                sSQL = "CREATE TABLE Modules (ModuleNumber INTEGER PRIMARY KEY, ModuleType TEXT);";
                myDatabase.ExecuteNonQuery(sSQL);

                for (i = 0; i < listSelectedModuleData.Count; i++)
                {
                    sModuleNumber = listSelectedModuleData[i].iModuleNumber.ToString();
                    // Dots become underscores exactly as in BuildStringDatabase's table names, so
                    // a type such as A.B is stored as A_B and names the matching table.
                    sModuleType = listSelectedModuleData[i].sModuleType.Replace(".", "_");
                    sSQL = "INSERT INTO Modules VALUES(" + sModuleNumber + ",'" + sModuleType.Replace("'", "''") + "');";
                    myDatabase.ExecuteNonQuery(sSQL);
                }

                myDatabase.CloseDatabase();
            }
            catch (Exception ex)
            {
                sException = ex.Message;
                Console.WriteLine("CreateDeviceSystemDatabase : " + sException);
                myDatabase?.CloseDatabase();
                bCommandLineError = true;
            }
        }

        /// <summary>
        /// The -compileDB job: device info gives sDatabasePath, the tool version feeds
        /// SlateStrings.xml, and both the module type list and the enum list must be loaded before
        /// BuildStringDatabase, which walks listModuleTypes and looks enum values up in
        /// listEnumTypes.
        /// </summary>
        private void CommandLineCompileDB()
        {
            if (!ReadDeviceInfoXML())
            {
                ShowError("No Device Information File");
                return;
            }

            Console.WriteLine("");
            Console.WriteLine("Slate Text Editing Program Version " + sTextEditingToolVersion);
            Console.WriteLine("");

            Console.WriteLine("ReadDeviceInfoXML...");
            Console.WriteLine("ReadAXToolVersionXML...");
            ReadAXToolVersionXML();
            Console.WriteLine("ReadModuleTypesListXML...");
            ReadModuleTypesListXML();
            Console.WriteLine("ReadEnumTypesListXML...");
            ReadEnumTypesListXML();
            Console.WriteLine("Build Strings Database...");
            BuildStringDatabase();
            Console.WriteLine("");
        }

        private void ErrorOut(string sText)
        {
            CompileDebugOut("Error: " + sText);
        }

        /// <summary>
        /// Writes to standard error, not standard output; the -compile run uses it only for its
        /// final status line.
        /// </summary>
        private void StdOut(string sText)
        {
            Console.Error.WriteLine(sText);
        }

        /// <summary>
        /// Opens SlateCompile.txt in append mode for each line and closes it again, so lines from
        /// earlier runs are kept and each line is on disk as soon as this returns.
        /// </summary>
        private void CompileDebugOut(string sText)
        {
            using (StreamWriter w = new StreamWriter(sDevicePath + sCompileOutputText, true))
            {
                w.WriteLine(sText);
            }
        }

        /// <summary>
        /// Rebuilds the default string database in sDatabasePath: one table per module type, named
        /// after its identifier with dots as underscores, holding rows for register names, short
        /// names, descriptions, data types, units, enum values, events and alerts. Every row is
        /// mirrored as a string element in a new SlateStrings.xml with the same ten-digit id, which
        /// ReadModuleStringsXML and the edit files rely on. On any exception the error is printed,
        /// the database is closed and bCommandLineError is set, leaving the database with whatever
        /// was written so far.
        /// </summary>
        private void BuildStringDatabase()
        {
            XmlDocument                         xmlDoc      = new XmlDocument() { XmlResolver = null };
            SQLiteBase                          myDatabase  = null;
            XmlDocument                         xmlNewDoc   = null;
            XmlNode                             xmlRootNode, stringsList, stringNode, moduleNode, idNode, valueNode;
            Int32                               i, j;
            string                              sTableName, sQuery, sException;

            // Delete the Old Database
            if (File.Exists(sDatabasePath + sSlateStringsDB))
            {
                // This runs outside the try, so a failure to delete propagates to the caller
                // instead of being printed.
                File.Delete(sDatabasePath + sSlateStringsDB);
            }

            // Build Database
            try
            {
                // Builds the output document in memory: a version element with both tool versions,
                // then a strings element that is filled during the loop and attached to the root
                // only after it.
                xmlNewDoc = new XmlDocument();
                xmlRootNode = xmlNewDoc.CreateElement("doc");
                xmlNewDoc.AppendChild(xmlRootNode);

                XmlNode versionNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "version", null);
                XmlNode axVersion = xmlNewDoc.CreateNode(XmlNodeType.Element, "axtool_version", null);
                axVersion.InnerText = sAXToolVersion;
                XmlNode editVersion = xmlNewDoc.CreateNode(XmlNodeType.Element, "edit_tool_version", null);
                editVersion.InnerText = sTextEditingToolVersion;
                versionNode.AppendChild(axVersion);
                versionNode.AppendChild(editVersion);
                xmlRootNode.AppendChild(versionNode);

                stringsList = xmlNewDoc.CreateNode(XmlNodeType.Element, "strings", null);
                stringNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "string", null);
                moduleNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "module", null);
                idNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "id", null);
                valueNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "value", null);

                Console.WriteLine("Creating New Slate String Database");
                Console.WriteLine(sDatabasePath + sSlateStringsDB);

                myDatabase                      = new SQLiteBase(sDatabasePath + sSlateStringsDB);
                // The Encoding table is created empty here; BuildAllProfiles creates the same
                // table in each profile database.
                sQuery                          = "CREATE TABLE Encoding (Encoding INTEGER PRIMARY KEY, RegNumMult NUMERIC, StringTypeMult NUMERIC);";
                myDatabase.ExecuteNonQuery(sQuery);

                // iModuleTypesCount equals listModuleTypes.Count after a successful
                // ReadModuleTypesListXML and is 0 after a failed one, which leaves the database
                // holding only the Encoding table.
                for (i = 0; i < iModuleTypesCount; i++)
                {
                    XmlNodeList                 xmlRegisters;
                    UInt64                      uiRegisterNumber, uiModifiedRegNum, uiModifiedEnumRegNum, uiRegisterEnumValue;
                    string                      sModuleName, sRegisterName, sRegisterShortName, sRegisterDescription, sRegisterDataType;
                    string                      sUnitsName, sUnitsShortName;
                    string                      sEnumRegisterID, sEnumName, sEnumDescription;
                    string                      sEnumIndex;

                    sModuleName = listModuleTypes[i].sModuleIdentifier;
                    // An unquoted dot in a table name would be read by SQL as a schema separator,
                    // hence the replacement; CreateDeviceSystemDatabase applies the same rule to
                    // module types.
                    sTableName = listModuleTypes[i].sModuleIdentifier.Replace(".", "_");

                    Console.WriteLine("Creating Table " + sTableName);

                    sQuery = "CREATE TABLE " + sTableName + " (StringIndex INTEGER PRIMARY KEY, RegNum NUMERIC, StringType NUMERIC, EnumIndex NUMERIC, String TEXT);";
                    myDatabase.ExecuteNonQuery(sQuery);

                    // The same XmlDocument is reused for every module; Load replaces the previous
                    // module's contents.
                    xmlDoc.Load(sDatabasePath + listModuleTypes[i].sModuleFileName);
                    xmlRegisters = xmlDoc.SelectNodes("/doc/data/feature");

                    Console.WriteLine("Loading Table " + sTableName);

                    // Each feature must have id and resources elements, since their InnerText is
                    // read even though only features with register_fields produce rows; a missing
                    // one throws and ends the whole build through the catch.
                    foreach (XmlNode xmlRegister in xmlRegisters)
                    {
                        string sID = xmlRegister["id"].InnerText;
                        string sResource = xmlRegister["resources"].InnerText;


                        XmlNode registerFields = xmlRegister["register_fields"];
                        if (registerFields != null)
                        {
                            XmlNode registerData = xmlRegister["data"];
                            // The register number is parsed as an unsigned 64-bit value, so the
                            // products with 1000000 below stay in range for register numbers up to
                            // about eighteen trillion.
                            uiRegisterNumber = Convert.ToUInt64(registerData["register"].InnerText);

                            sRegisterName = registerFields["R_Name"].InnerText;
                            // Register 42 gives 42 × 1000000 + 1000 = 42001000. The row stores
                            // that id as StringIndex, 42 as RegNum, StringType 1 and EnumIndex 0,
                            // and the XML id is the same number padded to ten digits, 0042001000;
                            // register numbers of 10000 or more give ids longer than ten digits.
                            uiModifiedRegNum = uiRegisterNumber * 1000000 + KEY_REGISTER_NAME;
                            sQuery = "INSERT INTO " + sTableName + " VALUES(" + uiModifiedRegNum + "," + uiRegisterNumber + ",1,0,'" + sRegisterName.Replace("'", "''") + "');";
                            myDatabase.ExecuteNonQuery(sQuery);

                            stringNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "string", null);
                            moduleNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "module", null);
                            moduleNode.InnerText = sModuleName;
                            idNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "id", null);
                            valueNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "value", null);
                            idNode.InnerText = (uiModifiedRegNum).ToString("D10");
                            valueNode.InnerText = sRegisterName;
                            stringNode.AppendChild(moduleNode);
                            stringNode.AppendChild(idNode);
                            stringNode.AppendChild(valueNode);
                            stringsList.AppendChild(stringNode);

                            // Short name, description and data type follow the same pattern with
                            // StringType 2, 4 and 5 and bands 2000, 4000 and 5000.
                            sRegisterShortName = registerFields["R_ShortName"].InnerText;
                            uiModifiedRegNum = uiRegisterNumber * 1000000 + KEY_REGISTER_SHORT_NAME;
                            sQuery = "INSERT INTO " + sTableName + " VALUES(" + uiModifiedRegNum + "," + uiRegisterNumber + ",2,0,'" + sRegisterShortName.Replace("'", "''") + "');";
                            myDatabase.ExecuteNonQuery(sQuery);

                            stringNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "string", null);
                            moduleNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "module", null);
                            moduleNode.InnerText = sModuleName;
                            idNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "id", null);
                            valueNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "value", null);
                            idNode.InnerText = (uiModifiedRegNum).ToString("D10");
                            valueNode.InnerText = sRegisterShortName;
                            stringNode.AppendChild(moduleNode);
                            stringNode.AppendChild(idNode);
                            stringNode.AppendChild(valueNode);
                            stringsList.AppendChild(stringNode);

                            sRegisterDescription = registerFields["R_Description"].InnerText;
                            // An empty description is replaced with fixed text in both the table
                            // and the XML, so every register gets a non-empty description string.
                            if (sRegisterDescription.Length == 0)
                            {
                                sRegisterDescription = "No description available for this register";
                            }
                            uiModifiedRegNum = uiRegisterNumber * 1000000 + KEY_REGISTER_DESCRIPTION;
                            sQuery = "INSERT INTO " + sTableName + " VALUES(" + uiModifiedRegNum + "," + uiRegisterNumber + ",4,0,'" + sRegisterDescription.Replace("'", "''") + "');";
                            myDatabase.ExecuteNonQuery(sQuery);

                            stringNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "string", null);
                            moduleNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "module", null);
                            moduleNode.InnerText = sModuleName;
                            idNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "id", null);
                            valueNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "value", null);
                            idNode.InnerText = (uiModifiedRegNum).ToString("D10");
                            valueNode.InnerText = sRegisterDescription;
                            stringNode.AppendChild(moduleNode);
                            stringNode.AppendChild(idNode);
                            stringNode.AppendChild(valueNode);
                            stringsList.AppendChild(stringNode);

                            sRegisterDataType = registerFields["R_DataType"].InnerText;
                            uiModifiedRegNum = uiRegisterNumber * 1000000 + KEY_REGISTER_DATA_TYPE;
                            sQuery = "INSERT INTO " + sTableName + " VALUES(" + uiModifiedRegNum + "," + uiRegisterNumber + ",5,0,'" + sRegisterDataType.Replace("'", "''") + "');";
                            myDatabase.ExecuteNonQuery(sQuery);

                            stringNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "string", null);
                            moduleNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "module", null);
                            moduleNode.InnerText = sModuleName;
                            idNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "id", null);
                            valueNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "value", null);
                            idNode.InnerText = (uiModifiedRegNum).ToString("D10");
                            valueNode.InnerText = sRegisterDataType;
                            stringNode.AppendChild(moduleNode);
                            stringNode.AppendChild(idNode);
                            stringNode.AppendChild(valueNode);
                            stringsList.AppendChild(stringNode);

                            // Units rows (StringType 6 and 7) are written only when data has a
                            // units element, which must then contain both name and abbreviation.
                            XmlNode unitsNode = registerData["units"];
                            if (unitsNode != null)
                            {

                                sUnitsName = unitsNode["name"].InnerText;
                                sUnitsShortName = unitsNode["abbreviation"].InnerText;

                                uiModifiedRegNum = uiRegisterNumber * 1000000 + KEY_REGISTER_UNITS_NAME;
                                sQuery = "INSERT INTO " + sTableName + " VALUES(" + uiModifiedRegNum + "," + uiRegisterNumber + ",6,0,'" + sUnitsName.Replace("'", "''") + "');";
                                myDatabase.ExecuteNonQuery(sQuery);

                                stringNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "string", null);
                                moduleNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "module", null);
                                moduleNode.InnerText = sModuleName;
                                idNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "id", null);
                                valueNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "value", null);
                                idNode.InnerText = (uiModifiedRegNum).ToString("D10");
                                valueNode.InnerText = sUnitsName;
                                stringNode.AppendChild(moduleNode);
                                stringNode.AppendChild(idNode);
                                stringNode.AppendChild(valueNode);
                                stringsList.AppendChild(stringNode);

                                uiModifiedRegNum = uiRegisterNumber * 1000000 + KEY_REGISTER_UNITS_SHORT_NAME;
                                sQuery = "INSERT INTO " + sTableName + " VALUES(" + uiModifiedRegNum + "," + uiRegisterNumber + ",7,0,'" + sUnitsShortName.Replace("'", "''") + "');";
                                myDatabase.ExecuteNonQuery(sQuery);

                                stringNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "string", null);
                                moduleNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "module", null);
                                moduleNode.InnerText = sModuleName;
                                idNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "id", null);
                                valueNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "value", null);
                                idNode.InnerText = (uiModifiedRegNum).ToString("D10");
                                valueNode.InnerText = sUnitsShortName;
                                stringNode.AppendChild(moduleNode);
                                stringNode.AppendChild(idNode);
                                stringNode.AppendChild(valueNode);
                                stringsList.AppendChild(stringNode);
                            }

                            // Only data types that begin with Enum get value rows, and only when
                            // R_EnumID is non-empty.
                            if (sRegisterDataType.StartsWith("Enum"))
                            {
                                sEnumRegisterID = registerFields["R_EnumID"].InnerText;
                                if(sEnumRegisterID.Length > 0)
                                {
                                    // Scans every enum entry, so a register gets one name row and
                                    // one description row for each entry whose sEnumID matches,
                                    // and none when nothing matches. Two entries with the same id
                                    // and value produce the same StringIndex, and the primary key
                                    // then makes the insert throw.
                                    for (j = 0; j < iEnumTypesCount; j++)
                                    {
                                        if (listEnumTypes[j].sEnumID == sEnumRegisterID)
                                        {
                                            sEnumIndex = listEnumTypes[j].sEnumValue;
                                            uiRegisterEnumValue = Convert.ToUInt64(sEnumIndex);
                                            sEnumName = listEnumTypes[j].sEnumName;
                                            sEnumDescription = listEnumTypes[j].sEnumDescription;

                                            // The enum value is added to the band start: register
                                            // 42 with value 3 gives 42000000 + 10000 + 3 =
                                            // 42010003 and XML id 0042010003, and the value is
                                            // also stored as EnumIndex. Values must stay below
                                            // 1000 to remain inside the 10000 band.
                                            uiModifiedEnumRegNum = uiRegisterNumber * 1000000 + KEY_REGISTER_ENUM_NAME + uiRegisterEnumValue;
                                            sQuery = "INSERT INTO " + sTableName + " VALUES(" + uiModifiedEnumRegNum + "," + uiRegisterNumber + ",10," + uiRegisterEnumValue + ",'" + sEnumName.Replace("'", "''") + "');";
                                            myDatabase.ExecuteNonQuery(sQuery);

                                            stringNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "string", null);
                                            moduleNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "module", null);
                                            moduleNode.InnerText = sModuleName;
                                            idNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "id", null);
                                            valueNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "value", null);
                                            idNode.InnerText = (uiModifiedEnumRegNum).ToString("D10");
                                            valueNode.InnerText = sEnumName;
                                            stringNode.AppendChild(moduleNode);
                                            stringNode.AppendChild(idNode);
                                            stringNode.AppendChild(valueNode);
                                            stringsList.AppendChild(stringNode);

                                            uiModifiedEnumRegNum = uiRegisterNumber * 1000000 + KEY_REGISTER_ENUM_DESCRIPTION + uiRegisterEnumValue;
                                            sQuery = "INSERT INTO " + sTableName + " VALUES(" + uiModifiedEnumRegNum + "," + uiRegisterNumber + ",11," + uiRegisterEnumValue + ",'" + sEnumDescription.Replace("'", "''") + "');";
                                            myDatabase.ExecuteNonQuery(sQuery);

                                            stringNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "string", null);
                                            moduleNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "module", null);
                                            moduleNode.InnerText = sModuleName;
                                            idNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "id", null);
                                            valueNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "value", null);
                                            idNode.InnerText = (uiModifiedEnumRegNum).ToString("D10");
                                            valueNode.InnerText = sEnumDescription;
                                            stringNode.AppendChild(moduleNode);
                                            stringNode.AppendChild(idNode);
                                            stringNode.AppendChild(valueNode);
                                            stringsList.AppendChild(stringNode);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Events (12000 thru 12999)
                    XmlNodeList xmlEvents = xmlDoc.SelectNodes("/doc/data/event");
                    int iEventCount = xmlEvents.Count;
                    foreach (XmlNode xmlEvent in xmlEvents)
                    {
                        string sEventCode = xmlEvent["code"].InnerText;
                        // Events have no register part: code 7 gives StringIndex 12007 and id
                        // 0000012007, with RegNum holding the code itself. Codes must parse as
                        // Int32 and stay below 1000 to remain inside the 12000 band.
                        int iEventCode = Convert.ToInt32(sEventCode);
                        string sEventName = xmlEvent["name"].InnerText;
                        // An event without desc reuses its name, so every event yields both a name
                        // row and a description row.
                        string sEventDesc = (xmlEvent["desc"] ?? xmlEvent["name"]).InnerText;

                        sQuery = "INSERT INTO " + sTableName + " VALUES(" + (KEY_MODULE_EVENTS + iEventCode).ToString() + "," + iEventCode + ",12,0,'" + sEventName.Replace("'", "''") + "');";
                        myDatabase.ExecuteNonQuery(sQuery);

                        stringNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "string", null);
                        moduleNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "module", null);
                        moduleNode.InnerText = sModuleName;
                        idNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "id", null);
                        valueNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "value", null);
                        idNode.InnerText = (KEY_MODULE_EVENTS + iEventCode).ToString("D10");
                        valueNode.InnerText = sEventName;
                        stringNode.AppendChild(moduleNode);
                        stringNode.AppendChild(idNode);
                        stringNode.AppendChild(valueNode);
                        stringsList.AppendChild(stringNode);

                        // Event descriptions use their own band starting at 14000 with StringType
                        // 14; code 7 gives 14007.
                        sQuery = "INSERT INTO " + sTableName + " VALUES(" + (14000 + iEventCode).ToString() + "," + iEventCode + ",14,0,'" + sEventDesc.Replace("'", "''") + "');";
                        myDatabase.ExecuteNonQuery(sQuery);

                        stringNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "string", null);
                        moduleNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "module", null);
                        moduleNode.InnerText = sModuleName;
                        idNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "id", null);
                        valueNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "value", null);
                        idNode.InnerText = (14000 + iEventCode).ToString("D10");
                        valueNode.InnerText = sEventDesc;
                        stringNode.AppendChild(moduleNode);
                        stringNode.AppendChild(idNode);
                        stringNode.AppendChild(valueNode);
                        stringsList.AppendChild(stringNode);


                    }
                    // Alerts (13000 thru 13999)
                    XmlNodeList xmlAlerts = xmlDoc.SelectNodes("/doc/data/alert");
                    int iAlertsCount = xmlAlerts.Count;
                    foreach (XmlNode xmlAlert in xmlAlerts)
                    {
                        string sAlertCode = xmlAlert["code"].InnerText;
                        int iAlertCode = Convert.ToInt32(sAlertCode);
                        string sAlertname = xmlAlert["name"].InnerText;
                        // Unlike events, alerts require desc; a missing element throws and ends
                        // the build through the catch.
                        string sAlertDesc = xmlAlert["desc"].InnerText;

                        // Alert names use 13000 plus the code with StringType 13, and the
                        // descriptions below use 15000 plus the code with StringType 15; code 5
                        // gives 13005 and 15005.
                        sQuery = "INSERT INTO " + sTableName + " VALUES(" + (KEY_MODULE_ALERTS + iAlertCode).ToString() + "," + iAlertCode + ",13,0,'" + sAlertname.Replace("'", "''") + "');";
                        myDatabase.ExecuteNonQuery(sQuery);

                        stringNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "string", null);
                        moduleNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "module", null);
                        moduleNode.InnerText = sModuleName;
                        idNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "id", null);
                        valueNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "value", null);
                        idNode.InnerText = (KEY_MODULE_ALERTS + iAlertCode).ToString("D10");
                        valueNode.InnerText = sAlertname;
                        stringNode.AppendChild(moduleNode);
                        stringNode.AppendChild(idNode);
                        stringNode.AppendChild(valueNode);
                        stringsList.AppendChild(stringNode);

                        sQuery = "INSERT INTO " + sTableName + " VALUES(" + (15000 + iAlertCode).ToString() + "," + iAlertCode + ",15,0,'" + sAlertDesc.Replace("'", "''") + "');";
                        myDatabase.ExecuteNonQuery(sQuery);

                        stringNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "string", null);
                        moduleNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "module", null);
                        moduleNode.InnerText = sModuleName;
                        idNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "id", null);
                        valueNode = xmlNewDoc.CreateNode(XmlNodeType.Element, "value", null);
                        idNode.InnerText = (15000 + iAlertCode).ToString("D10");
                        valueNode.InnerText = sAlertDesc;
                        stringNode.AppendChild(moduleNode);
                        stringNode.AppendChild(idNode);
                        stringNode.AppendChild(valueNode);
                        stringsList.AppendChild(stringNode);

                    }
                }

                // The XML is attached and saved only after the database closes, so a failure
                // anywhere above leaves any existing SlateStrings.xml as it was.
                myDatabase.CloseDatabase();
                xmlRootNode.AppendChild(stringsList);
                xmlNewDoc.Save(sDatabasePath + sModuleStringsDocXML);
            }
            catch (Exception ex)
            {
                sException = ex.Message;
                Console.WriteLine("BuildStringDatabase : " + sException);
                // The null-conditional call covers a failure before the database object was
                // created.
                myDatabase?.CloseDatabase();
                bCommandLineError = true;
            }


        }

        /// <summary>
        /// Read the AX Tool Version XML File
        /// </summary>
        /// <returns></returns>
        private bool ReadAXToolVersionXML()
        {
            XmlDocument                         xmlDoc = new XmlDocument() { XmlResolver = null };
            XmlNode                             rootNode;
            string                              sException;

            try
            {
                // Reads Version.xml from the database folder and takes the root's versionnumber
                // child as sAXToolVersion. On failure the field keeps its previous value and the
                // error goes through ShowError.
                xmlDoc.Load(sDatabasePath + sVersionInfoDocXML);
                rootNode                        = xmlDoc.DocumentElement;
                sAXToolVersion                  = rootNode["versionnumber"].InnerText;
                return true;
            }
            catch (Exception ex)
            {
                sException                      = ex.Message;
                ShowError("ReadAXToolVersionXML " + sException);
                return false;
            }
        }

        /// <summary>
        /// Loads the device settings from SlateDeviceInfo.xml beside the executable. All five
        /// elements must be present under the root; a missing one throws, the error is reported and
        /// false is returned, while fields assigned before the failure keep their new values.
        /// </summary>
        private bool ReadDeviceInfoXML()
        {
            XmlDocument                         xmlDoc                      = new XmlDocument() { XmlResolver = null };
            XmlNode                             rootNode;
            string                              sException;

            try
            {
                xmlDoc.Load(sExecutionPath + "\\" + sDeviceInfoDocXML);
                rootNode                        = xmlDoc.DocumentElement;
                sStationName                    = rootNode["station_name"].InnerText;
                sDeviceName                     = rootNode["device_name"].InnerText;
                sDevicePath                     = rootNode["device_path"].InnerText;
                sStationPath                    = rootNode["station_path"].InnerText;
                sDatabasePath                   = rootNode["database_path"].InnerText;
                return true;
            }
            catch (Exception ex)
            {
                sException = ex.Message;
                ShowError("Can't Read Device Info File, execute program from Niagara AX" + sException);
                return false;
            }
        }

        /// <summary>
        /// Fills listSelectedModuleData from modules.xml in the device folder, in file order, plus
        /// index maps by UUID and by number. Each module element needs number, name, description,
        /// type, option and uuid; a missing one or a non-numeric number throws, and the catch
        /// empties the list and the UUID map and resets the count.
        /// </summary>
        private void ReadSelectedModuleListXML()
        {
            if (!bCommandLine)
            {
                if (!File.Exists(sDevicePath + sSelectedModuleDocXML))
                {
                    MessageBox.Show("No Modules Selected. Select modules with 'Module Selection' button", "SLATE Mocule Configuration");
                    this.Close();
                }
            }
            XmlDocument                         xmlDoc = new XmlDocument() { XmlResolver = null };
            XmlNodeList                         modules;
            string                              sException;

            listSelectedModuleData.Clear();
            dictSelectedModuleData.Clear();
            iSelectedModuleCount = 0;

            try
            {
                xmlDoc.Load(sDevicePath + sSelectedModuleDocXML);
                modules = xmlDoc.SelectNodes("/doc/module");

                foreach (XmlNode module in modules)
                {
                    ModuleData moduleData = new ModuleData();
                    moduleData.iModuleNumber                = Convert.ToInt32(module["number"].InnerText);
                    // The ID is the module number with an m prefix, the same form as the table
                    // name m<number> that BuildAllProfiles creates.
                    moduleData.sModuleID                    = "m" + module["number"].InnerText;
                    moduleData.sModuleName                  = module["name"].InnerText;
                    moduleData.sModuleDescription           = module["description"].InnerText;
                    moduleData.sModuleType                  = module["type"].InnerText;
                    moduleData.sModuleOption                = module["option"].InnerText;
                    moduleData.iModuleNumber                = Convert.ToInt32(module["number"].InnerText);
                    moduleData.sModuleUUID                  = module["uuid"].InnerText;
                    moduleData.iRegisterCount               = 0;
                    moduleData.iSectionCount                = 0;
                    moduleData.iTableIndex                  = 0;
                    listSelectedModuleData.Add(moduleData);
                    // A repeated UUID or number still adds a list entry, but the maps keep
                    // pointing at the first one.
                    if (!dictSelectedModuleData.ContainsKey(moduleData.sModuleUUID))
                    {
                        dictSelectedModuleData.Add(moduleData.sModuleUUID, iSelectedModuleCount);
                    }
                    if (!dictSelectedModuleDatabyNumber.ContainsKey(moduleData.iModuleNumber))
                    {
                        dictSelectedModuleDatabyNumber.Add(moduleData.iModuleNumber, iSelectedModuleCount);
                    }
                    // Counts every module added, so it stays equal to listSelectedModuleData.Count
                    // and serves as the index of the next entry.
                    iSelectedModuleCount++;
                }
            }
            catch (Exception ex)
            {
                sException = ex.Message;
                ShowError("No Modules Selected!" + sException);
                listSelectedModuleData.Clear();
                dictSelectedModuleData.Clear();
                iSelectedModuleCount = 0;
            }

        }

        /// <summary>
        /// Loads SlateModuleList.xml from the database folder; all nine child elements are required
        /// for each module. A repeated identifier makes Dictionary.Add throw, and the catch then
        /// empties the list, the map and the count, so one bad entry drops all module types.
        /// </summary>
        private void ReadModuleTypesListXML()
        {
            XmlDocument                         xmlDoc = new XmlDocument() { XmlResolver = null };
            XmlNodeList                         modules;
            string                              sException;

            listModuleTypes.Clear();
            dictModuleTypes.Clear();
            iModuleTypesCount = 0;

            try
            {
                xmlDoc.Load(sDatabasePath + sModuleTypesDocXML);
                modules = xmlDoc.SelectNodes("/doc/data/module");

                foreach (XmlNode module in modules)
                {
                    ModuleTypeData moduleTypeData = new ModuleTypeData();
                    
                    moduleTypeData.sModuleName              = module["name"].InnerText;
                    moduleTypeData.sModuleDescription       = module["description"].InnerText;
                    moduleTypeData.sModuleIdentifier        = module["identifier"].InnerText;
                    moduleTypeData.sModuleType              = module["moduletype"].InnerText;
                    moduleTypeData.sModuleVersion           = module["moduleversion"].InnerText;
                    moduleTypeData.sModuleRevision          = module["modulerevision"].InnerText;
                    moduleTypeData.sModuleFileName          = module["file"].InnerText;
                    moduleTypeData.sModuleStringsFileName   = module["strings"].InnerText;
                    moduleTypeData.sModuleOSnumber          = module["osnumber"].InnerText;
                    listModuleTypes.Add(moduleTypeData);
                    // Post-increment stores the current count as the index and then advances it,
                    // so the first module maps to 0.
                    dictModuleTypes.Add(moduleTypeData.sModuleIdentifier, iModuleTypesCount++);
                }
            }
            catch(Exception ex)
            {
                sException                              = ex.Message;
                ShowError("ReadModuleTypesListXML Error : " + sException);
                listModuleTypes.Clear();
                dictModuleTypes.Clear();
                iModuleTypesCount                       = 0;
            }
        }

        /// <summary>
        /// Rebuilds the edit lists from one language edit file in the device folder: first the
        /// module entries whose module_id is a selected module's UUID, kept once per module number,
        /// then the string entries whose module_number belongs to one of those modules. All four
        /// collections are cleared first, so a missing file leaves them empty without an error.
        /// BuildAllProfiles also calls this once per profile, replacing what the window had loaded.
        /// </summary>
        public void ReadModuleEditStringsListXML(string sModuleEditStringsDocXML)
        {
            XmlDocument                         xmlDoc = new XmlDocument() { XmlResolver = null };
            int                                 iStringCount = 0;   
            XmlNodeList                         modules;
            string                              sException;

            listEditModuleStrings.Clear(); 
            dictEditModuleStrings.Clear(); 
            listEditModuleData.Clear(); 
            dictEditModuleData.Clear();

            if (!File.Exists(sDevicePath + sModuleEditStringsDocXML))
            {
                return;
            }
            try
            {
                int iIndex;
                string sStringID;

                xmlDoc.Load(sDevicePath + sModuleEditStringsDocXML);
                modules = xmlDoc.SelectNodes("/doc/module");

                int iModuleNumber = 0;

                // Get the list of modules to preload the string table
                foreach (XmlNode module in modules)
                {
                    // Get the editing strings module UUID
                    string sModuleUUID = module["module_id"].InnerText;
                    // Is this a Selected Module?
                    if (dictSelectedModuleData.ContainsKey(sModuleUUID))
                    {
                        // module_name, module_type and module_number must be present on a matching
                        // module; entries for unselected modules are not read further.
                        EditModuleData editModuleData = new EditModuleData();
                        editModuleData.sModuleName      = module["module_name"].InnerText;
                        editModuleData.sModuleID        = module["module_id"].InnerText;
                        editModuleData.sModuleType      = module["module_type"].InnerText;
                        editModuleData.sModuleNumber    = module["module_number"].InnerText;
                        // Keeps the first entry for each module number; iModuleNumber is that
                        // entry's index in listEditModuleData.
                        if (!dictEditModuleData.ContainsKey(editModuleData.sModuleNumber))
                        {
                            listEditModuleData.Add(editModuleData);
                            dictEditModuleData.Add(editModuleData.sModuleNumber, iModuleNumber);
                            iModuleNumber++;
                        }
                    }
                }


                // Now fill the string table
                XmlNodeList xmlStrings = xmlDoc.SelectNodes("/doc/string");
                var xmlStringsCount = xmlStrings.Count;
                foreach (XmlNode xmlString in xmlStrings)
                {
                    // Strings whose module number has no entry in dictEditModuleData, because the
                    // module is not selected or not in the file's module list, are skipped.
                    string sModuleNumber = xmlString["module_number"].InnerText;
                    if (dictEditModuleData.ContainsKey(sModuleNumber))
                    {
                        iIndex = dictEditModuleData[sModuleNumber];
                        EditModuleStringData editModuleString   = new EditModuleStringData();

                        // iModuleIndex is the position of the module in listSelectedModuleData.
                        editModuleString.iModuleIndex           = dictSelectedModuleData[listEditModuleData[iIndex].sModuleID];
                        editModuleString.sStringID              = xmlString["string_id"].InnerText;
                        editModuleString.sStringValue           = xmlString["string_value"].InnerText;
                        editModuleString.sModuleNumber          = sModuleNumber;

                        listEditModuleStrings.Add(editModuleString);
                        // The key pairs module number and string id: module 3 with id 0042001000
                        // gives 3$0042001000.
                        sStringID                               = sModuleNumber + "$" + editModuleString.sStringID;
                        // A repeated pair makes Add throw; the catch then clears the string list
                        // and map but leaves listEditModuleData filled.
                        dictEditModuleStrings.Add(sStringID, iStringCount++);
                    }
                }
            }
            catch (Exception ex)
            {
                sException                              = ex.Message;
                ShowError("ReadModuleEditStringsListXML Error : " + sException);
                listEditModuleStrings.Clear();
                dictEditModuleStrings.Clear();
            }
        }
        
        /// <summary>
        /// Loads SlateEnums.xml from the database folder; E_EnumID, E_Value, E_Name and E_SymName
        /// are required, while E_Description is optional and falls back to the name. On failure the
        /// list is emptied, so BuildStringDatabase writes no enum rows.
        /// </summary>
        private void ReadEnumTypesListXML()
        {
            XmlDocument                         xmlDoc = new XmlDocument() { XmlResolver = null };
            string                              sException;
            XmlNodeList                         enums;

            listEnumTypes.Clear();
            iEnumTypesCount = 0;

            try
            {
                xmlDoc.Load(sDatabasePath + sEnumTypesDocXML);
                enums = xmlDoc.SelectNodes("/doc/data/Enum");
                int iEnumsCount = enums.Count;
                foreach (XmlNode xmlEnum in enums)
                {
                    EnumTypeData enumType = new EnumTypeData();
                    enumType.sEnumID                = xmlEnum["E_EnumID"].InnerText;
                    enumType.sEnumValue             = xmlEnum["E_Value"].InnerText;
                    enumType.sEnumName              = xmlEnum["E_Name"].InnerText;
                    enumType.sEnumSymName           = xmlEnum["E_SymName"].InnerText;
                    if (xmlEnum["E_Description"] != null)
                    {
                        enumType.sEnumDescription   = xmlEnum["E_Description"].InnerText;
                    }
                    else
                    {
                        enumType.sEnumDescription   = enumType.sEnumName;
                    }
                    listEnumTypes.Add(enumType);
                    iEnumTypesCount++;
                }
            }
            catch(Exception ex)
            {
                sException                              = ex.Message;
                ShowError("ReadEnumTypesListXML Error : " + sException);
                listEnumTypes.Clear();
                iEnumTypesCount                         = 0;
            }
        }

        /// <summary>
        /// Loads the default strings written by BuildStringDatabase into listDefaultModuleStrings
        /// and tags each one with the band of its id.
        /// </summary>
        private void ReadModuleStringsXML()
        {
            XmlDocument                         xmlDoc = new XmlDocument() { XmlResolver = null };
            XmlNodeList                         xmlModuleStrings;
            string                              sException;

            listDefaultModuleStrings.Clear();
            iModuleStringsCount                         = 0;

            try
            {
                xmlDoc.Load(sDatabasePath + sModuleStringsDocXML);
                xmlModuleStrings                        = xmlDoc.SelectNodes("/doc/strings/string");
                int iMSCount                            = xmlModuleStrings.Count;
                foreach (XmlNode xmlModuleString in xmlModuleStrings)
                {
                    DefaultModuleStringData             moduleString;
                    string                              sStringType;
                    int                                 iStringType;    
                    moduleString                        = new DefaultModuleStringData();
                    moduleString.sModuleID              = xmlModuleString["module"].InnerText;
                    moduleString.sStringID              = xmlModuleString["id"].InnerText;
                    moduleString.sStringValue           = xmlModuleString["value"].InnerText;

                    // Drops the first four digits, the register part of a ten-digit id, leaving
                    // the band plus enum value: 0042010003 gives 010003, which parses as 10003.
                    sStringType                         = moduleString.sStringID.Substring(4);
                    iStringType                         = Convert.ToInt32(sStringType);
                    // Integer division then multiplication rounds down to the band start: 10003 /
                    // 1000 = 10, times 1000 = 10000, and an event id 0000012007 gives 12000. An id
                    // of four characters or fewer throws and empties the list through the catch.
                    iStringType                         = (iStringType / KEY_REGISTER_NAME) * KEY_REGISTER_NAME;

                    moduleString.iStringType            = iStringType;

                    listDefaultModuleStrings.Add(moduleString);
                    iModuleStringsCount++;
                }
            }
            catch (Exception ex)
            {
                sException                              = ex.Message;
                ShowError("ReadModuleStringsXML Error : " + sException);
                listDefaultModuleStrings.Clear();
                iModuleStringsCount                     = 0;
            }
        }

        /// <summary>
        /// Loads modules.xml from the device folder into xmlDeviceModuleListDoc for
        /// LoadListViewWithModules; the literal names the same file as sSelectedModuleDocXML. A
        /// failure is shown in a message box even in command-line mode.
        /// </summary>
        private void ReadDeviceModuleListXML()
        {
            try
            {
                xmlDeviceModuleListDoc.Load(sDevicePath + "modules.xml");
            }
            catch (Exception ex)
            {
                string  sException = ex.Message;
                MessageBox.Show("No Modules Defined!" + sException);
            }
        }

        /// <summary>
        /// Keeps the parsed SlateModuleList.xml in xmlSlateModuleListDoc for ReadSlateModuleTextXML
        /// to search.
        /// </summary>
        private void ReadSlateModuleListXML()
        {
            try
            {
                xmlSlateModuleListDoc.Load(sDatabasePath + "SlateModuleList.xml");
            }
            catch (Exception ex)
            {
                string  sException = ex.Message;
                MessageBox.Show("ReadSlateModuleListXML XML Error : " + sException);
            }
        }

        /// <summary>
        /// Finds the module whose identifier equals sModuleType and loads its strings file from the
        /// database folder into xmlSlateModuleTextDoc, returning true. It returns false when no
        /// module matches or when reading throws, after showing the error in a message box.
        /// </summary>
        private bool ReadSlateModuleTextXML(string sModuleType)
        {
            if (xmlSlateModuleListDoc == null)
            {
                return false;
            }
            try
            {
                XmlNodeList                 xmlModules;
                xmlModules = xmlSlateModuleListDoc.SelectNodes("/doc/data/module");
                int iModulesCount           = xmlModules.Count;

                foreach (XmlNode xmlModule in xmlModules)
                {
                    if (xmlModule["identifier"].InnerText == sModuleType)
                    {
                       xmlSlateModuleTextDoc.Load(sDatabasePath + xmlModule["strings"].InnerText);
   
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("ReadSlateModuleTextXML XML Error : " + ex.Message);
            }
            return false;
        }

        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtonStates();
        }

        /// <summary>
        /// Enables Modify Module Text only while a row is selected; the list view allows one
        /// selection at a time.
        /// </summary>
        private void UpdateButtonStates()
        {

            ListView.SelectedIndexCollection indexes    = listView.SelectedIndices;
            if (indexes.Count > 0)
            {
                buttonEditText.Enabled                  = true;
            }
            else
            {
                buttonEditText.Enabled                  = false;
            }
        }

        /// <summary>
        /// Adds the three columns and one row per module in the device's modules.xml other than
        /// module number 0, in file order; each call adds three more columns. Rows hold name, type
        /// and number in that order, which ConfigureModule reads back by position.
        /// </summary>
        private void LoadListViewWithModules()
        {
            if (xmlSlateModuleListDoc == null)
            {
                return;
            }

            listView.Columns.Add("Module Name");
            listView.Columns[0].Width = 190;
            listView.Columns.Add("Module Type");
            listView.Columns[1].Width = 100;
            listView.Columns.Add("Module Number");
            listView.Columns[2].Width = 115;

            try
            {
                XmlNodeList modules         = xmlDeviceModuleListDoc.SelectNodes("/doc/module");
                int moduleCount             = modules.Count;
                foreach (XmlNode module in modules)
                {
                    string sModuleName          = module["name"].InnerText;
                    string sModuleDescription   = module["description"].InnerText;
                    string sModuleType          = module["type"].InnerText;
                    string sModuleOption        = module["option"].InnerText;
                    string sModuleNumber        = module["number"].InnerText;
                    // For new JACE 8000s this always shows module 0 is Niagara
                    if(sModuleNumber != "0")
                    {
                        ListViewItem item = new ListViewItem(new string[] { sModuleName, sModuleType, sModuleNumber });
                        listView.Items.Add(item);
                    }
                }
                // Selecting the first row raises SelectedIndexChanged, which enables the edit
                // button through UpdateButtonStates.
                if (moduleCount > 0 && listView.Items.Count > 0)
                {
                    listView.Items[0].Selected  = true;
                }
                listView.Focus();

            }
            catch (Exception ex)
            {
                MessageBox.Show("LoadListViewWithModules XML Error : " + ex.Message);
            }
        }

        /// <summary>
        /// Applies the same button rule as UpdateButtonStates and also clears TopMost.
        /// </summary>
        private void listView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            TopMost = false;
            ListView.SelectedIndexCollection indexes = listView.SelectedIndices;
            if (indexes.Count > 0)
            {
                buttonEditText.Enabled = true;
            }
            else
            {
                buttonEditText.Enabled = false;
            }
        }


        private void buttonEditText_Click(object sender, EventArgs e)
        {
            TopMost = false;
            ConfigureModule();
        }

        /// <summary>
        /// Opens the text editor for the selected row as a modal dialog, passing the row's name,
        /// type and number, the current language's edit file name and a reference to this form. The
        /// call returns only after the dialog closes.
        /// </summary>
        private void ConfigureModule()
        {

            Cursor.Current = Cursors.WaitCursor;
            EditTextForm configureModuleForm = new EditTextForm();
            ListView.SelectedIndexCollection indexes = listView.SelectedIndices;
            // With no row selected, the cursor is reset and no dialog is shown.
            if (indexes.Count == 0)
            {
                Cursor.Current = Cursors.Default;
                return;
            }
            int index = indexes[0];
            configureModuleForm.sModuleName = listView.Items[index].SubItems[0].Text;
            configureModuleForm.sModuleType = listView.Items[index].SubItems[1].Text;
            configureModuleForm.sModuleNumber = listView.Items[index].SubItems[2].Text;
            configureModuleForm.sModuleTextXMLFileName = sModuleTextXMLFileName;
            configureModuleForm.fMainForm           = this;
            configureModuleForm.StartPosition       = FormStartPosition.CenterParent;
            configureModuleForm.ShowDialog();
            listView.Focus();
        }

        /// <summary>
        /// Loads the language profiles from SlateStringsProfiles.xml in the device folder, first
        /// creating that file with English, Spanish and French OEM profiles when it is missing. The
        /// SYSTEM entry is skipped, so listProfileData holds only the profiles BuildAllProfiles may
        /// rebuild.
        /// </summary>
        private void ReadTextStringProfilesXML()
        {
            int                                 iSlateProfilesAvailable = 0;
            XmlDocument                         xmlDoc                  = new XmlDocument() { XmlResolver = null };            
            string                              sProfileType, sException;
            XmlNodeList                         languageProfiles;
            ProfileData                         profileData;

            if (!File.Exists(sDevicePath + sSlateTextProfilesDocXML))
            {
                CreateSlateTextProfiles();
            }

            // CreateSlateTextProfiles has just filled the list, so it is cleared here and refilled
            // from the file, which keeps the list and the file in step.
            listProfileData.Clear();

            try
            {
                xmlDoc.Load(sDevicePath + sSlateTextProfilesDocXML);
                languageProfiles                    = xmlDoc.SelectNodes("/doc/text_profile");
                foreach (XmlNode xmlLanguage in languageProfiles)
                {
                    sProfileType                    = xmlLanguage["profile_type"].InnerText;
                    if (sProfileType != "SYSTEM")
                    {
                        profileData                     = new ProfileData();
                        profileData.sProfileName        = xmlLanguage["profile_name"].InnerText;
                        profileData.sProfileLanguageID  = xmlLanguage["profile_language_id"].InnerText;
                        profileData.sProfileType        = xmlLanguage["profile_type"].InnerText;
                        listProfileData.Add(profileData);
                        iSlateProfilesAvailable++;
                    }
                }
            }
            catch (Exception ex)
            {
                sException = ex.Message;
                ShowError("ReadTextStringProfilesXML Error : " + sException);
                listProfileData.Clear();
                iSlateProfilesAvailable         = 0;
            }
        }

        /// <summary>
        /// Builds the three default OEM profiles in the order English, Spanish, French and saves
        /// them; if saving fails, the load that follows in ReadTextStringProfilesXML reports the
        /// missing file through ShowError.
        /// </summary>
        private void CreateSlateTextProfiles()
        {
            ProfileData                         profileData;

            listProfileData.Clear();
            
            int iProfileCount = 0;

            profileData                         = new ProfileData();
            profileData.sProfileName            = ISO_LANGUAGE_ENGLISH_TEXT;
            profileData.sProfileLanguageID      = ISO_LANGUAGE_ENGLISH_CODE;
            profileData.sProfileType            = "OEM";
            listProfileData.Add(profileData);
            iProfileCount++;

            profileData                         = new ProfileData();
            profileData.sProfileName            = ISO_LANGUAGE_SPANISH_TEXT;
            profileData.sProfileLanguageID      = ISO_LANGUAGE_SPANISH_CODE;
            profileData.sProfileType            = "OEM";
            listProfileData.Add(profileData);
            iProfileCount++;

            profileData                         = new ProfileData();
            profileData.sProfileName            = ISO_LANGUAGE_FRENCH_TEXT;
            profileData.sProfileLanguageID      = ISO_LANGUAGE_FRENCH_CODE;
            profileData.sProfileType            = "OEM";
            listProfileData.Add(profileData);
            iProfileCount++;

            SaveSlateTextProfiles();
        }

        /// <summary>
        /// Writes listProfileData to SlateStringsProfiles.xml and appends a final SYSTEM profile
        /// naming the default SlateStringsDB.db; each text_profile holds the profile name, language
        /// code, type and database file name.
        /// </summary>
        private void SaveSlateTextProfiles()
        {
            XmlNode                             languageProfile, profileName, profileLanguageID, profileType, profileDbName;
            XmlDocument                         xmlNewDoc;
            XmlNode                             xmlRootNode;
            string                              sException;
            int                                 i;

            try
            {
                xmlNewDoc                       = new XmlDocument();
                xmlRootNode                     = xmlNewDoc.CreateElement("doc");
                xmlNewDoc.AppendChild(xmlRootNode);

                // Put the Profiles on the Root Node
                for (i = 0; i < listProfileData.Count; i++)
                {
                    languageProfile         = xmlNewDoc.CreateNode(XmlNodeType.Element, "text_profile", null);
                    profileName             = xmlNewDoc.CreateNode(XmlNodeType.Element, "profile_name", null);
                    profileName.InnerText   = listProfileData[i].sProfileName;
                    profileLanguageID       = xmlNewDoc.CreateNode(XmlNodeType.Element, "profile_language_id", null);
                    profileLanguageID.InnerText = listProfileData[i].sProfileLanguageID;
                    profileType             = xmlNewDoc.CreateNode(XmlNodeType.Element, "profile_type", null);
                    profileType.InnerText   = listProfileData[i].sProfileType;
                    profileDbName           = xmlNewDoc.CreateNode(XmlNodeType.Element, "profile_db_name", null);
                    // English OEM gives SlateStrings_en_OEM.db, the same name BuildAllProfiles
                    // builds for that profile.
                    profileDbName.InnerText = "SlateStrings_" + listProfileData[i].sProfileLanguageID + "_" + listProfileData[i].sProfileType + ".db";
                    languageProfile.AppendChild(profileName);
                    languageProfile.AppendChild(profileLanguageID);
                    languageProfile.AppendChild(profileType);
                    languageProfile.AppendChild(profileDbName);
                    xmlRootNode.AppendChild(languageProfile);
                }

                // Add the System Default Profile
                languageProfile = xmlNewDoc.CreateNode(XmlNodeType.Element, "text_profile", null);
                profileName = xmlNewDoc.CreateNode(XmlNodeType.Element, "profile_name", null);
                profileName.InnerText = "English System Default";
                profileLanguageID = xmlNewDoc.CreateNode(XmlNodeType.Element, "profile_language_id", null);
                profileLanguageID.InnerText = ISO_LANGUAGE_ENGLISH_CODE;
                profileType = xmlNewDoc.CreateNode(XmlNodeType.Element, "profile_type", null);
                profileType.InnerText = "SYSTEM";
                profileDbName = xmlNewDoc.CreateNode(XmlNodeType.Element, "profile_db_name", null);
                profileDbName.InnerText = "SlateStringsDB.db";
                languageProfile.AppendChild(profileName);
                languageProfile.AppendChild(profileLanguageID);
                languageProfile.AppendChild(profileType);
                languageProfile.AppendChild(profileDbName);
                xmlRootNode.AppendChild(languageProfile);

                xmlNewDoc.Save(sDevicePath + sSlateTextProfilesDocXML);
            }
            catch (Exception ex)
            {
                sException                      = ex.Message;
                MessageBox.Show("SaveSlateTextProfiles XML Error : " + sException);
            }

        }

        /// <summary>
        /// Rebuilds one SQLite database per OEM profile from its SlateStrings_&lt;code&gt;_OEM.xml
        /// in the device folder. Each database gets an empty Encoding table and a table
        /// m&lt;number&gt; per selected module, then one row per string in the edit file. An error
        /// in one profile is reported and the loop moves on to the next; the status label then says
        /// whether any profile failed.
        /// </summary>
        private void BuildAllProfiles()
        {
            Int32                               i,j;
            string                              sXMLFileName, sDatabaseFileName, sException;
            DateTime                            dateLangFileModified, dateXMLFileModified;
            bool                                bError = false;


            for (i = 0; i < listProfileData.Count; i++)
            {
                // The SYSTEM profile is already left out when the list is read; only OEM profiles
                // are rebuilt here.
                if(listProfileData[i].sProfileType == "OEM")
                {
                    sXMLFileName            = "SlateStrings_" + listProfileData[i].sProfileLanguageID + "_" + listProfileData[i].sProfileType + ".xml";
                    sDatabaseFileName       = "SlateStrings_" + listProfileData[i].sProfileLanguageID + "_" + listProfileData[i].sProfileType + ".db";

                    // A profile is skipped when both files exist and the database was written
                    // after the XML; equal timestamps lead to a rebuild. When the XML is missing,
                    // any existing database is replaced by one with empty tables.
                    if ((File.Exists(sDevicePath + sXMLFileName)) && (File.Exists(sDevicePath + sDatabaseFileName)))
                    {
                        dateLangFileModified    = File.GetLastWriteTime(sDevicePath + sDatabaseFileName);
                        dateXMLFileModified     = File.GetLastWriteTime(sDevicePath + sXMLFileName);
                        if (dateXMLFileModified < dateLangFileModified)
                        {
                            // Don't need to recompile it.
                            continue;
                        }
                        // else continue with compile
                    }

                    if (File.Exists(sDevicePath + sDatabaseFileName))
                    {
                        File.Delete(sDevicePath + sDatabaseFileName);
                    }

                    SQLiteBase                          myDatabase = null;
                    if(!bCommandLine)
                    {
                        labelBuildStatus.Text               = "Building " + sDatabaseFileName + "...";
                        labelBuildStatus.Refresh();
                    }
                    try
                    {
                        string                          sQuery;
                        myDatabase                      = new SQLiteBase(sDevicePath + sDatabaseFileName);
                        sQuery                          = "CREATE TABLE Encoding (Encoding INTEGER PRIMARY KEY, RegNumMult NUMERIC, StringTypeMult NUMERIC);";
                        myDatabase.ExecuteNonQuery(sQuery);


                        // Two selected modules with the same number create the same table twice,
                        // which throws and fails this profile.
                        for (j = 0; j < listSelectedModuleData.Count; j++)
                        {
                            sQuery                      = "CREATE TABLE m" + listSelectedModuleData[j].iModuleNumber.ToString() + " (StringIndex INTEGER PRIMARY KEY, RegNum NUMERIC, StringType NUMERIC, EnumIndex NUMERIC, String TEXT);";
                            myDatabase.ExecuteNonQuery(sQuery);
                        }

                        if (File.Exists(sDevicePath + sXMLFileName))
                        {
                            string                          sModuleNumber, sStringID, sStringValue, sIndexRaw, sIndexType, sIndexEnum;

                            // This reloads the shared edit lists from this profile's file. After
                            // the loop the language picked in the combo box is read back.
                            ReadModuleEditStringsListXML(sXMLFileName);
    
                            // The shared edit lists now hold this profile's strings, limited to
                            // selected modules.
                            for (j = 0; j < listEditModuleStrings.Count; j++)
                            {
                                sModuleNumber = listEditModuleStrings[j].sModuleNumber;
                                sStringID = listEditModuleStrings[j].sStringID;

                                sStringValue = listEditModuleStrings[j].sStringValue;
                                sStringValue = sStringValue.Replace("'", "''");
                                // Splits the ten-digit id: 0042010003 gives RegNum 42 from the
                                // first four digits, StringType 10 from the sixth and seventh, and
                                // EnumIndex 3 from the last three; the fifth digit is not read. An
                                // event id 0000012007 gives 0, 12 and 7.
                                sIndexRaw = sStringID.Substring(0, 4);
                                sIndexType = sStringID.Substring(5, 2);
                                sIndexEnum = sStringID.Substring(7, 3);

                                // The whole id becomes StringIndex. An id shorter than ten
                                // characters throws in Substring, as does a non-numeric module
                                // number in the conversion, and either ends this profile's build
                                // through the catch.
                                sQuery = "INSERT INTO m" + Convert.ToInt32(sModuleNumber) + " VALUES(" + Convert.ToInt64(sStringID) + "," + Convert.ToInt64(sIndexRaw) + "," + Convert.ToInt64(sIndexType) + "," + Convert.ToInt64(sIndexEnum) + ",'" + sStringValue + "');";
                                myDatabase.ExecuteNonQuery(sQuery);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        sException = ex.Message;
                        ShowError("BuildAllProfiles Error : " + sException);
                        bError = true;
                    }
                    // Runs after the try and catch whether or not the build succeeded; myDatabase
                    // is still null when creating it failed.
                    myDatabase?.CloseDatabase();
                }
            }
            // Restores the lists for the language picked in the window, since the loop left them
            // holding the last rebuilt profile's strings.
            ReadModuleEditStringsListXML(sModuleTextXMLFileName);
            if(!bCommandLine)
            {
                if (bError)
                {
                    labelBuildStatus.Text = "Build encountered Errors.";
                }
                else
                {
                    labelBuildStatus.Text = "Build Completed Successfully.";
                }
            }
        }
    }

 }
