/*
 * Turns per-module definition XML, binding data and saved user settings into one binary
 * configuration file per selected module, and hosts the window for editing those settings. Loading
 * fills shared lists with index dictionaries in a fixed order: the selected modules, then the
 * module types, then default registers and IO features from each module definition. Binding values
 * and saved user values are then applied on top. The configuration and wizard forms read and
 * change the same register list through the public helpers, and SaveModuleRegisterListToXML writes
 * back only changed values. CompileConfigurationFiles writes a header, typed register records and
 * a patched-in CRC for each module, and a -compile argument runs the same pipeline without the
 * window.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.Xml;
using System.Collections.Generic;
using Honeywell.SLATE.Common.Helpers;

namespace SlateModuleConfig
{
    public partial class MainForm : Form
    {
        //****************************************************************
        // Version number for Configuration Tool
        //****************************************************************
        public static string sConfigToolVersion = "0.42";
        /// <summary>
        /// The tool version above is written as configuration_tool_version by the save and export
        /// routines and into each compile listing. LoadUserModuleConfigData parses that element
        /// back as an invariant-culture float, so the version must stay a plain decimal number for
        /// its old-format check against 0.24 to work.
        /// </summary>
        public static string sConfigToolVersionDate = "10-27-15";

        //****************************************************************
        // Version number for AX Tool
        //****************************************************************
        public string sAXToolVersion = "~unknown~";

        //****************************************************************
        // Version number for Kit
        //****************************************************************
        public ushort KIT_VERSION = 1;					// DO NOT CHANGE - Used by Module Code

        //****************************************************************
        // Fixed General definitions
        //****************************************************************
        public string sVersion = "   [Version " + sConfigToolVersion + " " + sConfigToolVersionDate + "]";
        /// <summary>
        /// Width of the module type field in every compiled header. WriteConfigStringFixed pads or
        /// cuts the type to exactly this many bytes. The offset 22 passed to SeekConfigPosition
        /// equals the two leading header bytes plus this width, so changing the width moves the
        /// register count and CRC fields the compiler patches.
        /// </summary>
        public int MCFGK_MODULE_ID_LGTH = 20;					// DO NOT CHANGE - Used by Module Code
        public int MCFGK_MAX_STRING_LGTH = 255;					// DO NOT CHANGE - Used by Module Code

        //****************************************************************
        // Config Module Files data Directories
        //****************************************************************
        public string sExecutionPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().
                                    Location);
        /// <summary>
        /// These names are joined to sDatabasePath or sDevicePath by plain string concatenation, so
        /// those two paths must already end with a directory separator. Only the INI file and the
        /// device info file are joined to sExecutionPath, and those two get an explicit backslash.
        /// </summary>
        public string sVersionInfoDocXML = "Version.xml";
        public string sDeviceInfoDocXML = "SlateDeviceInfo.xml";
        public string sConfigurationDocXML = "SlateModuleConfig.xml";
        /// <summary>
        /// Read from the device folder. ReadSelectedModuleListXML parses it into
        /// listSelectedModuleData, and ReadDeviceModuleListXML loads the same file whole into
        /// xmlDeviceModuleListDoc.
        /// </summary>
        public string sSelectedModuleDocXML = "modules.xml";
        public string sModuleBindingsDocXML = "modulebindings.xml";
        /// <summary>
        /// Read from the database folder. Each module element names a type identifier and the
        /// definition file that LoadDefaultModuleData loads for every selected module of that type.
        /// </summary>
        public string sModuleTypesDocXML = "SlateModuleList.xml";
        public string sEnumTypesDocXML = "SlateEnums.xml";
        public string sUnitTypesDocXML = "SlateUnits.xml";
        /// <summary>
        /// Compile log in the device folder. CompileDebugOut opens it in append mode for every
        /// line, so each run adds to whatever earlier runs left there.
        /// </summary>
        public string sCompileOutputText = "SlateCompile.txt";
        /// <summary>
        /// Optional file in the device folder. When it is absent, ReadBlockMapListXML leaves the
        /// block lists empty, and ConfigureRegisterForFeature then skips the priority and
        /// relinquish registers.
        /// </summary>
        public string sBlockMapDocXML = "SlatePreCompileBlockIOMap.xml";
        public string sToolINIFile = "SlateTools.ini";
        public string sSlateStringsDB = "SlateStringsDB.db";                    // read only - system defaults DB
        /// <summary>
        /// Default text strings are read from the database folder. Edited strings live in a
        /// separate device-folder file whose name the caller passes to ReadModuleEditStringsListXML
        /// and SaveSlateModuleTextXML.
        /// </summary>
        public string sModuleStringsDocXML = "SlateStrings.xml";
        /// <summary>
        /// When this device-folder file is missing, ReadTextStringProfilesXML first writes a
        /// default one through CreateSlateTextProfiles and then reads it back.
        /// </summary>
        public string sSlateTextProfilesDocXML = "SlateStringsProfiles.xml";
        public string sModuleTextXMLFileName = "SlateStrings_OEM.xml";
        
        
        public XmlDocument xmlVersionInfoDoc = new XmlDocument();
        public XmlDocument xmlDeviceInfoDoc = new XmlDocument();
        public XmlDocument xmlDeviceModuleListDoc = new XmlDocument();
        public XmlDocument xmlSlateModuleListDoc = new XmlDocument();
        /// <summary>
        /// Shared by LoadUserModuleConfigData, LoadOldUserConfig and ImportModuleRegisterListToXML.
        /// Each of them loads a different file into it, so its content is whatever the last of
        /// those calls read.
        /// </summary>
        public XmlDocument xmlSlateModuleConfigDoc = new XmlDocument();		// temporary doc for importing config data
        public XmlDocument xmlSlateModuleTypesListDoc = new XmlDocument();  // list of slate modules
        /// <summary>
        /// Reloaded for every selected module inside LoadDefaultModuleData's loop, and by
        /// ReadSlateModuleXML. After loading it holds only the definition of the last module
        /// processed.
        /// </summary>
        public XmlDocument xmlSlateModuleDoc = new XmlDocument();			// each selected module   
        public XmlDocument xmlSlateEnumDoc = new XmlDocument();             // slate enums 
        public XmlDocument xmlSlateUnitsDoc = new XmlDocument();            // slate units 
        /// <summary>
        /// SaveModuleRegisterListToXML and ExportModuleRegisterListToXML each replace this field
        /// with a new document, and ReadConfigXMLFile loads into it. Its content therefore depends
        /// on which of these ran last.
        /// </summary>
        public XmlDocument xmlConfigurationDoc = new XmlDocument();			// configuration for all selected modules
        /// <summary>
        /// Loaded from SystemData.xml in the database folder. FindFeatureData searches its
        /// /doc/data/feature rows by FID, and the IOType element of the matching row becomes the IO
        /// type register value.
        /// </summary>
        public XmlDocument xmlSystemDataDoc = new XmlDocument();			// contians feature input data
        public XmlDocument xmlBindingInfoDoc = new XmlDocument();
        public string sStationName = "";
        public string sDeviceName = "";
        /// <summary>
        /// Device and database folders come from the device info file. Every later file read or
        /// write, the compile log included, is built from them, so ReadDeviceInfoXML has to succeed
        /// before anything else runs.
        /// </summary>
        public string sDevicePath = "";
        public string sDatabasePath = "";
        /// <summary>
        /// Scratch nodes used by the save and export routines while they build a document. Their
        /// values only mean something during one of those calls.
        /// </summary>
        public XmlNode ConfigRootNode;
        public XmlNode XmlModule;
        

        //****************************************************************
        // Compile Config File Routines Fixed Definitions
        //****************************************************************
        public int iConfigAddress;                                              // Current Position or write pointer to file
        /// <summary>
        /// CompileConfigurationFiles sets this to zero after writing the header, so the stored CRC
        /// covers only the register records. The header bytes still pass through it before that
        /// reset.
        /// </summary>
        public ushort crc;                                                      // updated by each byte of output data;
        /// <summary>
        /// Each Write helper feeds every byte it writes, in file order, through ComputeChecksum
        /// together with the running crc and stores the result back in crc.
        /// </summary>
        public Crc16 Crc16Calc = new Crc16();
        /// <summary>
        /// The Write helpers compare against ENDIAN_BIG only. Any other value writes the low byte
        /// first.
        /// </summary>
        public int ENDIAN_LITTLE = 1;
        public int ENDIAN_BIG = 0;
        /// <summary>
        /// Set only on the -compile path. It switches ShowError from message boxes to lines in the
        /// compile log and makes it set bCommandLineError.
        /// </summary>
        public bool bCommandLine = false;
        public bool bCommandLineError = false;
        /// <summary>
        /// Stream of the module file being compiled. OpenConfigFile creates it, SeekConfigPosition
        /// moves back to the header in it, and CloseConfigFile closes it once per module.
        /// </summary>
        public Stream streamConfigFile;
        /// <summary>
        /// Set by ConfigDebugOutCreate. ConfigDebugOut appends to this path, so
        /// ConfigDebugOutCreate must run for a module before any Write helper logs to it.
        /// </summary>
        public string sConfigDebugFileName;
        /// <summary>
        /// Gates DebugClear and DebugOut. While it is false, nothing is written to debug.txt.
        /// </summary>
        public bool bDebugOn = false;
        /// <summary>
        /// Set by ReadToolINI when the INI file has the exact line showallconfig=on.
        /// CreateModuleFeatureConfigCategoryList then also lists the curve point and IO setup
        /// categories it otherwise hides.
        /// </summary>
        public bool bShowAllConfig = false;


        //****************************************************************
        // Enumeration List of Register Types - Used by Module Code
        //****************************************************************
        public const string MR_TYPE_BOOL = "bool";
        /// <summary>
        /// Each type name is paired with the number written as the register type field of a
        /// compiled record. The names must match the R_DataType text of module definitions exactly,
        /// because GetRegisterTypeEnum, GetRegisterTypeSize, GetRegisterTypeSupported,
        /// WriteConfigValue and the range defaults in LoadDefaultModuleData all switch on them.
        /// </summary>
        public const int MR_TYPE_BOOL_ENUM = 1;
        public const string MR_TYPE_ENUMSINGLE = "EnumSingle";
        public const int MR_TYPE_ENUMSINGLE_ENUM = 2;
        public const string MR_TYPE_ENUMMULTI = "EnumMulti";
        public const int MR_TYPE_ENUMMULTI_ENUM = 3;
        public const string MR_TYPE_U8 = "U8";
        public const int MR_TYPE_U8_ENUM = 4;
        public const string MR_TYPE_S8 = "S8";
        public const int MR_TYPE_S8_ENUM = 5;
        public const string MR_TYPE_U16 = "U16";
        public const int MR_TYPE_U16_ENUM = 6;
        public const string MR_TYPE_S16 = "S16";
        public const int MR_TYPE_S16_ENUM = 7;
        public const string MR_TYPE_U32 = "U32";
        public const int MR_TYPE_U32_ENUM = 8;
        public const string MR_TYPE_S32 = "S32";
        public const int MR_TYPE_S32_ENUM = 9;
        public const string MR_TYPE_F32 = "F32";
        public const int MR_TYPE_F32_ENUM = 12;
        public const string MR_TYPE_STRING = "String";
        public const int MR_TYPE_STRING_ENUM = 14;
        public const string MR_TYPE_LABELVALUE = "UTF8";
        public const int MR_TYPE_LABELVALUE_ENUM = 15;
        public const string MR_TYPE_SAFETYPACKAGE = "SafetyPackage";
        /// <summary>
        /// GetRegisterTypeSupported returns false for this type, so CompileConfigurationFiles
        /// leaves such registers out of the file and out of the register count.
        /// </summary>
        public const int MR_TYPE_SAFETYPACKAGE_ENUM = 17;

        //****************************************************************
        // User configured modules to be included in build
        //****************************************************************
        private int iSelectedModuleCount = 0;
        /// <summary>
        /// Selected modules in the order of the selection file. The two dictionaries below map a
        /// UUID or a module number to an index in this list. When a UUID or number repeats, the
        /// first entry keeps the mapping, although every entry stays in the list.
        /// </summary>
        public List<ModuleData> listSelectedModuleData = new List<ModuleData>();
        public Dictionary<string, int> dictSelectedModuleData = new Dictionary<string, int>();
        /// <summary>
        /// Used by GetSlateTextString to find a module's type from its number.
        /// ReadSelectedModuleListXML adds to it without clearing it first.
        /// </summary>
        public Dictionary<int, int> dictSelectedModuleDatabyNumber = new Dictionary<int, int>();

        /// <summary>
        /// One entry of the module types list. sModuleIdentifier is the key matched against a
        /// selected module's type, and sModuleFileName is the definition file, relative to the
        /// database folder.
        /// </summary>
        public class ModuleTypeData
        {
            public string sModuleName = "";
            public string sModuleDescription = "";
            public string sModuleIdentifier = "";
            public string sModuleType = "";
            public string sModuleVersion = "";
            public string sModuleRevision = "";
            public string sModuleFileName = "";
            public string sModuleStringsFileName = "";
            public string sModuleOSnumber = "";
        }

        /// <summary>
        /// One selected module. sModuleID is "m" followed by the number text, for example module 3
        /// gives "m3", and it prefixes every register and feature key. sModuleUUID links the module
        /// to saved settings, bindings and edited strings.
        /// </summary>
        public class ModuleData
        {
            public int iModuleNumber = 0;
            public bool bModuleLoaded = false;
            public string sModuleID = "";
            public string sModuleName = "";
            public string sModuleDescription = "";
            public string sModuleType = "";
            public string sModuleOption = "";
            public string sModuleUUID = "";
        }

        //****************************************************************
        // List of available module types - module definition config files 
        //****************************************************************
        private int iModuleTypesCount = 0;
        public List<ModuleTypeData> listModuleTypes = new List<ModuleTypeData>();
        /// <summary>
        /// Maps a type identifier to its index in listModuleTypes. Add throws on a repeated
        /// identifier, which sends ReadModuleTypesListXML into its catch, and that catch empties
        /// both collections.
        /// </summary>
        public Dictionary<string, int> dictModuleTypes = new Dictionary<string, int>();

        //****************************************************************
        // List of Module Register Data for each module
        //****************************************************************
        public List<ModuleRegisterData> listModuleRegisterData = new List<ModuleRegisterData>();
        /// <summary>
        /// The key is the module ID followed by the register ID, and the value is the index in
        /// listModuleRegisterData. UpdateRegisterValue and GetModuleRegister rebuild the key as
        /// "m", the number, "r" and the register number, for example "m2r15". This only finds
        /// registers whose IDs are "r" followed by a number.
        /// </summary>
        public Dictionary<string, int> dictModuleRegisterData = new Dictionary<string, int>();
        /// <summary>
        /// Marker stored in RegisterValueChanged while a register keeps its definition default or a
        /// binding-derived value. The save and export routines write only registers without this
        /// marker.
        /// </summary>
        public static string sValueNotChanged = "?not?changed?";
        /// <summary>
        /// One configurable register of one selected module, built from an RT_CONFIG feature of the
        /// module definition. RegisterValue is what the compiler writes, RegisterValueDefault is
        /// what a reset restores, and RegisterValueChanged decides whether the register is saved.
        /// </summary>
        public class ModuleRegisterData
        {
            public string ModuleUUID = "";
            public string ModuleID = "";				// primary key m1 for config module; m2=first io card..
            public string RegisterID = "";				// primary key
            public string RegisterName = "";			//display label
            public string RegisterType = "";			//only used for categorizing
            public string RegisterDescription = "";
            public string RegisterValue = "";			//only used when saving to file; MUST refresh on ANY data load
            public string RegisterValueDefault = "";	//only used when a unit data value is changed
            public string RegisterValueChanged = "";	//only used when a unit data value is changed
            public string RegisterEnum = "";			//only used when saving to file
            public string RegisterEnumTextValue = "";
            public string RegisterDataType = "";		//only used when saving to file
            public string RegisterCategory = "";
            public string RegisterCategorySort = "";
            /// <summary>
            /// Limits are kept as text. LoadDefaultModuleData takes them from the definition or
            /// derives them from the data type, and for string types RegisterMaxSize also serves as
            /// the maximum.
            /// </summary>
            public string RegisterMaxSize = "0";
            public string RegisterMinValue = "0";
            public string RegisterMaxValue = "0";
            public string RegisterUnits = "No Units";
            public string RegisterUnitsCategory = "Unit - less";
            public string RegisterUnitsCode = "0";
            public string RegisterEnumHelp = "";
            /// <summary>
            /// Copied from the definition's RT_IsVerified text. It has no initializer, so it stays
            /// null until LoadDefaultModuleData fills it.
            /// </summary>
            public string RegisterSafetyVerified;
            public bool bChangedFlag = false;
        }

        //****************************************************************
        // List of Module Features for each module
        //****************************************************************
        public List<ModuleFeatureData> listModuleFeatureData = new List<ModuleFeatureData>();
        /// <summary>
        /// The key is the module ID, the feature id and the feature type joined with "$".
        /// ConfigureRegisterForFeature rebuilds the same key from a binding's resource id and
        /// feature type ID.
        /// </summary>
        public Dictionary<string, int> dictModuleFeatureData = new Dictionary<string, int>();

        /// <summary>
        /// An IO feature of one module. Each Register field holds a register number as text, where
        /// "0" means the feature has no such register. UpdateRegisterValue ignores "0" and "-1"
        /// numbers.
        /// </summary>
        public class ModuleFeatureData
        {
            public string ModuleUUID = "";
            public string ModuleID = "";               // primary key m1 for config module; m2=first io card...
            public string sFeatureID = "";             // cpr_fx_type
            public string sFeatureName = "";           
            public string sFeatureType = "";           // fid
            public string sFeatureResource = "";       // rx_type
            public string sIOTypeRegister = "0";
            public string sIOSubTypeRegister = "0";
            public string sDriveRegister = "0";
            public string sLowInRegister = "0";
            public string sHighInRegister = "0";
            public string sLowOutRegister = "0";
            public string sHighOutRegister = "0";
            public string sLowLimitRegister = "0";
            public string sHighLimitRegister = "0";
            public string sLimitOptionsRegister = "0";
            public string sUnitsRegister = "0";
            public string sRawInputRegister = "0";
            public string sEngineeringInputRegister = "0";
            public string sEngineeringOutputRegister = "0";
            public string sEngineeringOutputRegisterCopy = "0";
            public string sRelinquishDefaultRegister = "0";
            public string sWireSheetPriorityRegister = "0";
            public string sWireSheetDataOutRegister = "0";
            public string sCloudPriorityRegister = "0";
            public string sCloudDataOutRegister = "0";
        }

        //****************************************************************
        // List of Module Category Names for selected module
        //****************************************************************
        public SortedDictionary<string, CategoryData> dictModuleCategoryNames = new SortedDictionary<string, CategoryData>();

        /// <summary>
        /// The dictionary key for each entry is the sort text, "$" and the category name. The
        /// sorted dictionary therefore orders categories by their sort text first, and the
        /// numbering used by GetCategoryNamefromIndex follows that order.
        /// </summary>
        public class CategoryData
        {
            public string CategoryName;
            public string CategorySort;
            public int CategoryNumber;

            public CategoryData(string sCategoryName, string sCategorySort)
            {
                CategoryName = sCategoryName;
                CategorySort = sCategorySort;
            }
        }

        //****************************************************************
        // Block Map used by wiresheet to connect Register Settings w/UUIDs
        //****************************************************************
        public List<WiresheetBlockData> listWiresheetBlocks = new List<WiresheetBlockData>();
        /// <summary>
        /// Maps a block name to its index in listWiresheetBlocks. When a name repeats, the first
        /// block keeps the mapping.
        /// </summary>
        public Dictionary<string, int> dictWiresheetBlocks = new Dictionary<string, int>();
        /// <summary>
        /// Maps a block UUID to its index, skipping blocks whose UUID is "~none~".
        /// ConfigureRegisterForFeature uses it to find the priority and relinquish values for a
        /// binding's block.
        /// </summary>
        public Dictionary<string, int> dictWiresheetIOBlocks = new Dictionary<string, int>();

        /// <summary>
        /// One block from the block map. The BACnet type, priority and relinquish values default to
        /// "0" when their elements are absent.
        /// </summary>
        public class WiresheetBlockData
        {
            public string sBlockName = "";
            public string sBlockType = "";
            public string sBlockUnits = "";
            public string sBlockUUID = "";
            public string sBlockBACnetType = "0";
            public string sBlockPriorityValue = "0";
            public string sBlockRelinquishValue = "0";
        }

        //****************************************************************
        // Default Shipped Strings - Read Only - source = modulestrings.XML
        //****************************************************************
        public List<DefaultModuleStringData> listDefaultModuleStrings = new List<DefaultModuleStringData>();
        /// <summary>
        /// The key is the string's module element, "$" and its string id. GetSlateTextString looks
        /// it up with a selected module's type, so the module element of the default strings must
        /// hold module type names.
        /// </summary>
        public Dictionary<string, int> dictDefaultModuleStrings = new Dictionary<string, int>();

        public class DefaultModuleStringData
        {
            /// <summary>
            /// The string id with its first four characters dropped, rounded down to a multiple of
            /// 1000 (see ReadModuleStringsXML).
            /// </summary>
            public int iStringType;
            public string sModuleID = "";
            public string sStringID = "";
            public string sStringValue = "";
        }

        //****************************************************************
        // Edit Lists for  user editted strings  
        //****************************************************************
        public List<EditModuleData> listEditModuleData = new List<EditModuleData>();
        /// <summary>
        /// Maps a module number, as text, to an index in listEditModuleData.
        /// </summary>
        public Dictionary<string, int> dictEditModuleData = new Dictionary<string, int>();

        public class EditModuleData
        {
            public string sModuleName = "";
            public string sModuleID = "";
            public string sModuleType = "";
            public string sModuleNumber = "";
        }

        public List<EditModuleStringData> listEditModuleStrings = new List<EditModuleStringData>();
        /// <summary>
        /// The key is the module number, "$" and the ten-digit string id built by
        /// GetSlateTextString and SetSlateTextString.
        /// </summary>
        public Dictionary<string, int> dictEditModuleStrings = new Dictionary<string, int>();
        
        public class EditModuleStringData
        {
            public int iStringType;
            /// <summary>
            /// Index in listEditModuleData of the module that owns the string. It stays -1 until a
            /// reader or SetSlateTextString sets it.
            /// </summary>
            public int iModuleIndex = -1;
            public string sStringID = "";
            public string sStringValue = "";
            public string sModuleNumber = "";
        }

        //****************************************************************
        // Fixed Definitions - Do not change
        //****************************************************************
        public const string ISO_LANGUAGE_ENGLISH_TEXT = "English";
        public const string ISO_LANGUAGE_ENGLISH_CODE = "en";
        public const string ISO_LANGUAGE_SPANISH_TEXT = "Spanish";
        public const string ISO_LANGUAGE_SPANISH_CODE = "es";
        public const string ISO_LANGUAGE_FRENCH_TEXT = "French";
        public const string ISO_LANGUAGE_FRENCH_CODE = "fr";

        public Dictionary<string, string> dictLanguage = new Dictionary<string, string>();
        
        //****************************************************************
        // Slate Custom Text Profiles
        //****************************************************************
        public List<ProfileData> listProfileData = new List<ProfileData>();
        public List<int> listProfiles = new List<int>();

        public class ProfileData
        {
            public int iProfileOrder;
            public string sProfileName = "";
            public string sProfileID = "";
            public string sProfileLanguageID = "";
            public string sProfileType = "";
        }


        /// <summary>
        /// The command line is checked before InitializeComponent, so on the -compile path no
        /// controls are ever created.
        /// </summary>
        public MainForm()
        {
            // Check for Command Line 
            string[] args = Environment.GetCommandLineArgs();
            if (args.Length > 1) 
            {
                // Runs the full load and compile inside the constructor and then ends the process.
                // The exit code is 0 whether or not errors were logged, and bCommandLineError only
                // decides which status line goes to standard error.
                if (args[1] == "-compile")
                {
                    bCommandLine = true;
                    CommandLineCompile();
                    if (bCommandLineError)
                    {
                        StdOut("Completed with Errors");
                    }
                    else
                    {
                        StdOut("Completed succesfully");
                    }
                    Environment.Exit(0);
                    return;
                }
                else
                {
                    // Any other first argument ends the process with exit code 2 without showing
                    // the window.
                    Environment.Exit(2);
                    return;
                }
            }
       
            InitializeComponent();
            StartPosition = FormStartPosition.CenterScreen;
            this.Text = "SLATE Module Configuration " + sVersion;
        }

        /// <summary>
        /// The loads run in dependency order, each reporting its own failure through ShowError and
        /// letting the next one continue; without the device info the form closes at once.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // The window starts on top of other windows. Each list and button handler that opens
            // another form clears TopMost before doing so.
            TopMost = true;
            DebugClear();

            // The compile and wizard buttons start hidden and the configure button disabled. The
            // selection handlers below enable or show them as rows are picked.
            buttonCompile.Visible = false;
            buttonConfigModule.Enabled = false;
            buttonWizard.Visible = false;
         
            // Every later path is built from the device info, so without it the form closes before
            // it is shown.
            if (!ReadDeviceInfoXML())
            {
                Close();
                return;
            }

            // The AX tool version only labels saved files and compile listings. ReadToolINI runs
            // only on this window path, so the command-line compile always uses the default
            // category filter.
            ReadAXToolVersionXML();
            ReadToolINI();

            // Selected modules and module types must be loaded before LoadDefaultModuleData builds
            // registers from them. Units and system data must be loaded before
            // MergeIOBlockConfigData, which maps unit names to codes and looks up feature rows.
            ReadSelectedModuleListXML();    // this has the user selected modules to build in
            ReadModuleTypesListXML();       // this has the module definition file names for all modules
            ReadSlateEnumXML();             // enumeration strings
            ReadSlateUnitsXML();            // engineering unit strings
            ReadSystemDataXML();

            // The order of these four steps fixes precedence: definition defaults first, then
            // block map values and binding-derived IO settings, then saved user values. Each later
            // step overwrites the earlier ones for the same register.
            LoadDefaultModuleData();
            ReadBlockMapListXML();
            MergeIOBlockConfigData();
            LoadUserModuleConfigData();         // setting data

            // Profiles, default strings and the module list only serve the window, so
            // CommandLineCompile skips them.
            ReadTextStringProfilesXML();        //profiles
            ReadModuleStringsXML();             // system default strings
            LoadListViewWithModules();          // display modules for configuration
        }

        private void CommandLineCompile()
        {
            // The device info must be read before the first CompileDebugOut, because the log path
            // is sDevicePath plus the log name. That is why its progress line is logged after the
            // read has already happened.
            if (!ReadDeviceInfoXML())
            {
                ShowError("No Device Information File");
                return;
            }

            CompileDebugOut("");
            CompileDebugOut("Slate Module Configuration Program Version " + sConfigToolVersion);
            CompileDebugOut("");
            CompileDebugOut("ReadDeviceInfoXML...");

            // The same load steps as MainForm_Load in the same order, minus the INI, profile,
            // string and list view steps that only the window needs.
            CompileDebugOut("ReadAXToolVersionXML...");
            ReadAXToolVersionXML();
            CompileDebugOut("ReadSelectedModuleListXML...");
            ReadSelectedModuleListXML();    // this has the user selected modules to build in
            CompileDebugOut("ReadModuleTypesListXML...");
            ReadModuleTypesListXML();       // this has the module definition file names for all modules
            CompileDebugOut("ReadSlateEnumXML...");
            ReadSlateEnumXML();             // enumeration strings
            CompileDebugOut("ReadSlateUnitsXML...");
            ReadSlateUnitsXML();            // engineering unit strings
            CompileDebugOut("ReadSystemDataXML...");
            ReadSystemDataXML();
            CompileDebugOut("LoadDefaultModuleData...");
            LoadDefaultModuleData();            // configure List Xdoc for selected modules w/default values
            CompileDebugOut("ReadBlockMapListXML...");
            ReadBlockMapListXML();
            CompileDebugOut("MergeIOBlockConfigData...");
            MergeIOBlockConfigData();
            CompileDebugOut("LoadUserModuleConfigData...");
            LoadUserModuleConfigData();         // setting data

            // The compile runs even after earlier steps reported errors. On this path those errors
            // only set bCommandLineError and add lines to the log.
            CompileDebugOut("CompileConfigurationFiles");
            CompileConfigurationFiles();
            CompileDebugOut("");
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        public void ShowError(string sErrorText)
        {
            // On the command line the error goes to the compile log and flags the run. Control
            // returns to the caller, which carries on with its next step.
            if (bCommandLine)
            {
                ErrorOut(sErrorText);
                bCommandLineError = true;
                return;
            }

            // Abort closes the form. Retry and Ignore both just return, and the caller continues
            // after its failed step, because nothing here repeats that step.
            if (MessageBox.Show(sErrorText, "Configuration Error", MessageBoxButtons.AbortRetryIgnore) == DialogResult.Abort)
            {
                Close();
            }
        }

        private void ErrorOut(string sText)
        {
            // Command-line errors share the compile log with the progress lines, marked by the
            // "Error: " prefix.
            CompileDebugOut("Error: " + sText);
        }


        private void StdOut(string sText)
        {
            // Status lines go to the standard error stream, not to standard output.
            Console.Error.WriteLine(sText);
        }

        //****************************************************************
        // File utility calls to read version info stuff
        //****************************************************************
        private void CompileDebugOut(string sText)
        {
            
            // The log file is opened, appended to and closed for every line, so lines written
            // before a crash stay on disk.
            using (StreamWriter sw = new StreamWriter(this.sDevicePath + this.sCompileOutputText, true))
            {
                sw.WriteLine(sText);
            }
        }

        private void DebugClear()
        {
            // Truncates debug.txt at the start of a session, but only while bDebugOn is set.
            if (!bDebugOn)
            {
                return;
            }
            using (StreamWriter sw = new StreamWriter(this.sDevicePath + "debug.txt", false))
            {
                sw.WriteLine("");
            }
        }

        private void DebugOut(string sText)
        {
            if (!bDebugOn)
            {
                return;
            }
            using (StreamWriter sw = new StreamWriter(this.sDevicePath + "debug.txt", true))
            {
                sw.WriteLine(sText);
            }
        }

        private bool ReadAXToolVersionXML()
        {
            try
            {
                // A missing file or a missing versionnumber element lands in the catch, and
                // sAXToolVersion keeps "~unknown~". That value then goes into saved files and
                // compile listings.
                xmlVersionInfoDoc.Load(sDatabasePath +sVersionInfoDocXML);
                XmlNode docNode = xmlVersionInfoDoc.DocumentElement;

                sAXToolVersion = docNode["versionnumber"].InnerText;
                return true;
            }
            catch (Exception e)
            {
                ShowError("ReadAXToolVersionXML " + e.Message);
                return false;
            }
        }

        private void ReadToolINI()
        {
            // The INI file is optional and sits beside the executable, not in the device folder.
            string sIniFileName = this.sExecutionPath + "\\" + sToolINIFile;
            if (!File.Exists(sIniFileName))
            {
                return;
            }

            string[] sFileLines = File.ReadAllLines(sIniFileName);
            foreach (string sLine in sFileLines)
            {
                // Only an exact, case-sensitive line is recognised. Surrounding spaces or other
                // casing leave bShowAllConfig false.
                if (sLine == "showallconfig=on")
                {
                    bShowAllConfig = true;
                }
            }
        }


        /********************************************************************/
        /* ReadDeviceInfoXML                                                                      */
        /* read device location info XML found in the application directory                 */
        /********************************************************************/
        private bool ReadDeviceInfoXML()
        {
            try
            {
                // All four elements are required. Indexing a missing element yields null, and
                // reading InnerText on it throws into the catch, which reports the error and
                // returns false.
                xmlDeviceInfoDoc.Load(sExecutionPath + "\\" + sDeviceInfoDocXML);
                XmlNode docNode = xmlDeviceInfoDoc.DocumentElement;

                sStationName = docNode["station_name"].InnerText;
                sDeviceName = docNode["device_name"].InnerText;
                sDevicePath = docNode["device_path"].InnerText;
                sDatabasePath = docNode["database_path"].InnerText;
                return true;
            }
            catch (Exception e)
            {
                ShowError("Can't Read Device Info File, execute program from Niagara AX" + e.Message);
                return false;
            }
        }

        /********************************************************************/
        /* ReadSelectedModuleListXML                                                              */
        /* read list of modules selected for this device by this build 
         * load all data into lists for access and modification  */
        /********************************************************************/
        private void ReadSelectedModuleListXML()
        {
            // On the window path a missing selection file shows a message and asks the application
            // to exit. On the command line the check is skipped, so the load failure below goes to
            // ShowError instead.
            if (!bCommandLine && !File.Exists(sDevicePath + sSelectedModuleDocXML))
            {
                MessageBox.Show("No Modules Selected. Select modules with 'Module Selection' button", "SLATE Module Configuration");
                Application.Exit();
            }

            XmlDocument SelectedModuleListDoc = new XmlDocument();
            listSelectedModuleData.Clear();
            dictSelectedModuleData.Clear();
            iSelectedModuleCount = 0;
            try
            {
                SelectedModuleListDoc.Load(sDevicePath + sSelectedModuleDocXML);
                // Each module element must have number, name, description, type, option and uuid
                // children. A missing one throws, and the catch discards every module read so far.
                XmlNodeList nodes = SelectedModuleListDoc.SelectNodes("/doc/module");
                
                foreach (XmlNode node in nodes)
                {
                    ModuleData objModuleData = new ModuleData();
                    objModuleData.iModuleNumber = Convert.ToInt32(node["number"].InnerText);
                    // The ID uses the number text as written in the file. For example, a number
                    // element of 4 gives "m4".
                    objModuleData.sModuleID = "m" + node["number"].InnerText;
                    objModuleData.sModuleName = node["name"].InnerText;
                    objModuleData.sModuleDescription = node["description"].InnerText;
                    objModuleData.sModuleType = node["type"].InnerText;
                    objModuleData.sModuleOption = node["option"].InnerText;
                    objModuleData.iModuleNumber = Convert.ToInt32(node["number"].InnerText);
                    objModuleData.sModuleUUID = node["uuid"].InnerText;
                    listSelectedModuleData.Add(objModuleData);
                    // When a UUID repeats, the first module keeps the lookup, but the repeated
                    // entry still goes into the list and still counts toward the indices.
                    if (!dictSelectedModuleData.ContainsKey(objModuleData.sModuleUUID))
                    {
                        dictSelectedModuleData.Add(objModuleData.sModuleUUID, iSelectedModuleCount);
                    }
                    if (!dictSelectedModuleDatabyNumber.ContainsKey(objModuleData.iModuleNumber))
                    {
                        dictSelectedModuleDatabyNumber.Add(objModuleData.iModuleNumber, iSelectedModuleCount);
                    }
                    iSelectedModuleCount++;
                }
            }
            catch (Exception e)
            {
                // Any failure leaves no selected modules. Every later step then has nothing to
                // build, and the list view stays empty.
                ShowError("No Modules Selected!" + e.Message);
                listSelectedModuleData.Clear();
                dictSelectedModuleData.Clear();
                iSelectedModuleCount = 0;
                return;
            }
        }


        /********************************************************************/
        /* ReadModuleTypesListXML                                                           */
        /* read file based on  XPath /doc/data that contains a list of slate modules (file name 
         * "Slate.ModuleList.xml")
         * slate module list contains the modules available for this project
         *  load all data into lists for access */
        /********************************************************************/
        private void ReadModuleTypesListXML()
        {
            XmlDocument ModuleListDoc = new XmlDocument();
            listModuleTypes.Clear();
            dictModuleTypes.Clear();
            iModuleTypesCount = 0;
            try
            {
                ModuleListDoc.Load(sDatabasePath + sModuleTypesDocXML);
                // Every listed child element is required for each module type. A failure empties
                // both collections, and LoadDefaultModuleData then reports every selected module
                // as an unknown type.
                XmlNodeList nodes = ModuleListDoc.SelectNodes("/doc/data/module");

                foreach (XmlNode node in nodes)
                {
                    ModuleTypeData objModuleTypeData = new ModuleTypeData();
                    objModuleTypeData.sModuleName = node["name"].InnerText;
                    objModuleTypeData.sModuleDescription = node["description"].InnerText;
                    objModuleTypeData.sModuleIdentifier = node["identifier"].InnerText;
                    objModuleTypeData.sModuleType = node["moduletype"].InnerText;
                    objModuleTypeData.sModuleVersion = node["moduleversion"].InnerText;
                    objModuleTypeData.sModuleRevision = node["modulerevision"].InnerText;
                    objModuleTypeData.sModuleFileName = node["file"].InnerText;
                    objModuleTypeData.sModuleOSnumber = node["osnumber"].InnerText;

                    listModuleTypes.Add(objModuleTypeData);
                    // The post-increment stores the index the entry just received in the list. For
                    // example, the third type maps to 2.
                    dictModuleTypes.Add(objModuleTypeData.sModuleIdentifier, iModuleTypesCount++);
                }
            }
            catch (Exception e)
            {
                ShowError("ReadModuleTypesListXML Error : " + e.Message);
                listModuleTypes.Clear();
                dictModuleTypes.Clear();
                iModuleTypesCount = 0;
            }
        }

        /********************************************************************/
        /* LoadDefaultModuleData                                            */
        /* read module definition xml for each selected module, setup all default settings
         * uses standard module list and module definition path                                  */
        /********************************************************************/
        private void LoadDefaultModuleData()
        {
            // Both counters run across all modules, so dictionary values stay valid indices into
            // lists that hold the registers and features of every selected module together.
            listModuleRegisterData.Clear();
            dictModuleRegisterData.Clear();
            int iModuleRegisterNumber = 0;
            listModuleFeatureData.Clear();
            dictModuleFeatureData.Clear();
            int iModuleFeatureNumber = 0;

            try
            {
                for (int i = 0; i < listSelectedModuleData.Count; i++)
                {
                    // A module whose type is not in the types list is reported and skipped. The
                    // other modules still load.
                    if (!dictModuleTypes.ContainsKey(listSelectedModuleData[i].sModuleType))
                    {
                        ShowError("LoadDefaultModuleData Error : Module is unknown type : " + listSelectedModuleData[i].sModuleType);
                        continue;
                    }

                    int iIndex = dictModuleTypes[listSelectedModuleData[i].sModuleType];
                    string sModuleFile = listModuleTypes[iIndex].sModuleFileName;

                    // The shared document is reloaded for each module. The definition file name
                    // comes from the type entry and is read from the database folder.
                    xmlSlateModuleDoc.Load(sDatabasePath + sModuleFile);

                    XmlNodeList nodes = xmlSlateModuleDoc.SelectNodes("/doc/data/feature");
                    int iRegIndex = nodes.Count;

                    foreach (XmlNode node in nodes)
                    {
                        //****************************************************************
                        // Load Config type Features into Register List
                        //****************************************************************
                        XmlNode regFields = node["register_fields"];
                        // Features with no register_fields, or whose R_Type does not start with
                        // RT_CONFIG, are not configuration registers. Of those, only features that
                        // have an r_io_type element are kept, as IO features, and the rest are
                        // ignored.
                        if ((regFields == null) || !regFields["R_Type"].InnerText.StartsWith("RT_CONFIG"))
                        {
                            XmlNode iotype = node["r_io_type"];
                            if (iotype != null)
                            {
                                // Every r_* element listed below is required once r_io_type is
                                // present. A missing one throws out of the whole method.
                                ModuleFeatureData objFeature = new ModuleFeatureData();
                                objFeature.ModuleUUID = listSelectedModuleData[i].sModuleUUID;
                                objFeature.ModuleID = listSelectedModuleData[i].sModuleID;                  // primary key m1 for config module; m2=first io card..
                                objFeature.sFeatureID = node["id"].InnerText;               //cpr_fx_type
                                objFeature.sFeatureName = node["description"].InnerText;
                                objFeature.sFeatureType = node["type"].InnerText;           // fid
                                objFeature.sFeatureResource = node["resources"].InnerText;  // rx_type
                                objFeature.sIOTypeRegister = node["r_io_type"].InnerText;
                                objFeature.sIOSubTypeRegister = node["r_io_subtype"].InnerText; 
                                objFeature.sDriveRegister = node["r_drive"].InnerText; 
                                objFeature.sLowInRegister = node["r_low_in"].InnerText;
                                objFeature.sHighInRegister = node["r_high_in"].InnerText;
                                objFeature.sLowOutRegister = node["r_low_out"].InnerText;
                                objFeature.sHighOutRegister = node["r_high_out"].InnerText;
                                objFeature.sLowLimitRegister = node["r_low_limit"].InnerText;
                                objFeature.sHighLimitRegister = node["r_high_limit"].InnerText;
                                objFeature.sLimitOptionsRegister = node["r_options"].InnerText;
                                objFeature.sUnitsRegister = node["r_units"].InnerText;
                                objFeature.sRawInputRegister = node["r_raw_in"].InnerText;
                                objFeature.sEngineeringInputRegister = node["r_eng_in"].InnerText;
                                objFeature.sEngineeringOutputRegister = node["r_eng_out"].InnerText;
                                objFeature.sEngineeringOutputRegisterCopy = node["r_eng_out_copy"].InnerText;
                                objFeature.sRelinquishDefaultRegister = node["r_relinq_def"].InnerText;
                                objFeature.sWireSheetPriorityRegister = node["r_ws_priority"].InnerText;
                                objFeature.sWireSheetDataOutRegister = node["r_ws_data_out"].InnerText;
                                objFeature.sCloudPriorityRegister = node["r_c_priority"].InnerText;
                                objFeature.sCloudDataOutRegister = node["r_c_data_out"].InnerText;

                                listModuleFeatureData.Add(objFeature);

                                // For example, module "m2" with feature id "5" and type "FID_Vin"
                                // gives "m2$5$FID_Vin".
                                string sFeatureKey = objFeature.ModuleID + "$" //primary key
                                                + objFeature.sFeatureID + "$"
                                                + objFeature.sFeatureType;
                                if (!dictModuleFeatureData.ContainsKey(sFeatureKey))
                                {
                                    dictModuleFeatureData.Add(sFeatureKey, iModuleFeatureNumber);
                                }
                                else
                                {
                                    // A duplicate feature is still added to the list, but the
                                    // lookup keeps pointing at the first one. The counter still
                                    // advances so later indices match list positions.
                                    ShowError("LoadDefaultModuleData Error : Duplicate Feature : " + sFeatureKey);
                                }
                                iModuleFeatureNumber++;
                            }
                            continue;
                        }
                        // Configuration registers need register_fields with RT_IsVerified,
                        // R_Description, R_Value, R_ValueMax, R_ValueMin, R_DataType, R_EnumID,
                        // categoryName and categorySort, plus a configuration element with a
                        // value. Of these, only R_MaxSize and the data/units elements are
                        // optional.
                        if (regFields["R_Type"].InnerText.StartsWith("RT_CONFIG"))
                        {
                            XmlNode configuration = node["configuration"];

                            ModuleRegisterData objModuleRegisterData = new ModuleRegisterData();
                            objModuleRegisterData.ModuleUUID = listSelectedModuleData[i].sModuleUUID;
                            objModuleRegisterData.ModuleID = listSelectedModuleData[i].sModuleID;
                            objModuleRegisterData.RegisterSafetyVerified = regFields["RT_IsVerified"].InnerText;
                            objModuleRegisterData.RegisterID = node["id"].InnerText;
                            objModuleRegisterData.RegisterName = node["description"].InnerText;
                            objModuleRegisterData.RegisterType = node["type"].InnerText;
                            objModuleRegisterData.RegisterDescription = regFields["R_Description"].InnerText;
                            // The current value and the default both start from the definition's
                            // configuration value. The changed marker says no user value exists
                            // yet.
                            objModuleRegisterData.RegisterValue = configuration["value"].InnerText;
                            objModuleRegisterData.RegisterValueDefault = configuration["value"].InnerText;
                            objModuleRegisterData.RegisterValueChanged = sValueNotChanged;
                            objModuleRegisterData.RegisterUnitsCategory = "Unit - less";
                            objModuleRegisterData.RegisterUnits = "No Units";
                            // "256" is the code this file treats as no units:
                            // GetUnitsAbbrFromNumber returns an empty text for it, and the unit
                            // lookups fall back to it.
                            objModuleRegisterData.RegisterUnitsCode = "256";
                            XmlNode data = node["data"];
                            if (data != null)
                            {
                                XmlNode units = data["units"];
                                if (units != null)
                                {
                                    // The units name is taken only when the category is something
                                    // other than "Unit - less". The BACnet code is taken in every
                                    // case where a units element exists.
                                    objModuleRegisterData.RegisterUnitsCategory = units["category"].InnerText;
                                    if (objModuleRegisterData.RegisterUnitsCategory != "Unit - less")
                                    {
                                        objModuleRegisterData.RegisterUnits = units["name"].InnerText;
                                    }
                                    objModuleRegisterData.RegisterUnitsCode = units["bacnetcode"].InnerText;
                                }
                            }
                            string sRegisterValue = regFields["R_Value"].InnerText;
                            if (regFields["R_MaxSize"] != null)
                            {
                                objModuleRegisterData.RegisterMaxSize = regFields["R_MaxSize"].InnerText;
                            }
                            string sMaxValue = regFields["R_ValueMax"].InnerText;
                            string sMinValue = regFields["R_ValueMin"].InnerText;
                            objModuleRegisterData.RegisterDataType = regFields["R_DataType"].InnerText;
                            // Explicit limits win only when both are non-empty. Otherwise the
                            // range follows the data type: U8 gives 0 to 255, S8 gives -128 to
                            // 127, U16 gives 0 to 65535, S16 gives -32768 to 32767. Types not
                            // listed keep "0" and "0".
                            if ((sMaxValue.Length > 0) && (sMinValue.Length > 0))
                            {
                                objModuleRegisterData.RegisterMinValue = sMinValue;
                                objModuleRegisterData.RegisterMaxValue = sMaxValue;
                            }
                            else
                            {
                                // String, UTF8 label and safety package registers range from 0 to
                                // RegisterMaxSize. That is "0" unless R_MaxSize was present.
                                if ((objModuleRegisterData.RegisterDataType == MR_TYPE_STRING)||
                                    (objModuleRegisterData.RegisterDataType == MR_TYPE_LABELVALUE)||
                                    (objModuleRegisterData.RegisterDataType == MR_TYPE_SAFETYPACKAGE))
                                {
                                    objModuleRegisterData.RegisterMinValue = "0";
                                    objModuleRegisterData.RegisterMaxValue = objModuleRegisterData.RegisterMaxSize;
                                }
                                else
                                {
                                    if (objModuleRegisterData.RegisterDataType == MR_TYPE_BOOL)
                                    {
                                        objModuleRegisterData.RegisterMinValue = "0";
                                        objModuleRegisterData.RegisterMaxValue = "1";
                                    }
                                    else
                                    {
                                        if (objModuleRegisterData.RegisterDataType == MR_TYPE_U8)
                                        {
                                            objModuleRegisterData.RegisterMinValue = Byte.MinValue.ToString();
                                            objModuleRegisterData.RegisterMaxValue = Byte.MaxValue.ToString();
                                        }
                                        else
                                        {
                                            if (objModuleRegisterData.RegisterDataType == MR_TYPE_S8)
                                            {
                                                objModuleRegisterData.RegisterMinValue = SByte.MinValue.ToString();
                                                objModuleRegisterData.RegisterMaxValue = SByte.MaxValue.ToString();
                                            }
                                            else
                                            {
                                                if (objModuleRegisterData.RegisterDataType == MR_TYPE_U16)
                                                {
                                                    objModuleRegisterData.RegisterMinValue = UInt16.MinValue.ToString();
                                                    objModuleRegisterData.RegisterMaxValue = UInt16.MaxValue.ToString();
                                                }
                                                else
                                                {
                                                    if (objModuleRegisterData.RegisterDataType == MR_TYPE_S16)
                                                    {
                                                        objModuleRegisterData.RegisterMinValue = Int16.MinValue.ToString();
                                                        objModuleRegisterData.RegisterMaxValue = Int16.MaxValue.ToString();
                                                    }
                                                    else
                                                    {
                                                        if (objModuleRegisterData.RegisterDataType == MR_TYPE_U32)
                                                        {
                                                            objModuleRegisterData.RegisterMinValue = UInt32.MinValue.ToString();
                                                            objModuleRegisterData.RegisterMaxValue = UInt32.MaxValue.ToString();
                                                        }
                                                        else
                                                        {
                                                            if (objModuleRegisterData.RegisterDataType == MR_TYPE_S32)
                                                            {
                                                                objModuleRegisterData.RegisterMinValue = Int32.MinValue.ToString();
                                                                objModuleRegisterData.RegisterMaxValue = Int32.MaxValue.ToString();
                                                            }
                                                            else
                                                            {
                                                                if (objModuleRegisterData.RegisterDataType == MR_TYPE_F32)
                                                                {
                                                                    objModuleRegisterData.RegisterMinValue = Single.MinValue.ToString();
                                                                    objModuleRegisterData.RegisterMaxValue = Single.MaxValue.ToString();
                                                                }

                                                            }

                                                        }

                                                    }

                                                }

                                            }

                                        }

                                    }
                                }
                            }
                            // "~none~" marks a register without an enumeration. The compiler and
                            // LoadOldUserConfig test for exactly this text.
                            if (regFields["R_EnumID"].InnerText.Length == 0)
                            {
                                objModuleRegisterData.RegisterEnum = "~none~";
                            }
                            else
                            {
                                objModuleRegisterData.RegisterEnum = regFields["R_EnumID"].InnerText;
                                // For enumerated registers, a default of "0" or empty is raised to
                                // "1", both as the default and as the current value.
                                if ((objModuleRegisterData.RegisterValueDefault == "0")||
                                    (objModuleRegisterData.RegisterValueDefault == ""))
                                {
                                    objModuleRegisterData.RegisterValueDefault = "1";
                                    objModuleRegisterData.RegisterValue = "1";
                                }
                            }
                            objModuleRegisterData.RegisterCategory = regFields["categoryName"].InnerText;
                            objModuleRegisterData.RegisterCategorySort = regFields["categorySort"].InnerText;
                            listModuleRegisterData.Add(objModuleRegisterData);

                            // For example, module ID "m2" and register ID "r15" give "m2r15", the
                            // form UpdateRegisterValue and GetModuleRegister rebuild.
                            string sRegisterKey = listSelectedModuleData[i].sModuleID           //primary key
                                                + objModuleRegisterData.RegisterID;
                            if (!dictModuleRegisterData.ContainsKey(sRegisterKey))
                            {
                                dictModuleRegisterData.Add(sRegisterKey, iModuleRegisterNumber);
                            }
                            else
                            {
                                // As with features, a duplicate stays in the list, but the lookup
                                // keeps the first register with that key.
                                ShowError("LoadDefaultModuleData Error: Duplicate Register Key - " + sRegisterKey);
                            }
                            iModuleRegisterNumber++;                            
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, such as a missing definition file or element, clears the
                // registers and features of every module, including those already loaded without
                // problems.
                ShowError("LoadDefaultModuleData Error : " + e.Message);
                listModuleRegisterData.Clear();
                dictModuleRegisterData.Clear();
                listModuleFeatureData.Clear();
                dictModuleFeatureData.Clear();
            }
        }

        /// <summary>
        /// Rebuilds the shared category dictionary for one module and returns how many distinct
        /// categories it holds. ConfigureModule uses that count as the number of screens.
        /// </summary>
        public int CreateModuleFeatureConfigCategoryList(string sModuleUUID)    // called by config form to create it's category list
        {
            dictModuleCategoryNames.Clear();
            int iNumCategories = 0;
            foreach (ModuleRegisterData objModuleRegister in listModuleRegisterData)
            {
                for (int i = 0; i < listModuleRegisterData.Count; i++)
                {
                    string sCategory = listModuleRegisterData[i].RegisterCategory;
                    string sCategorySort = listModuleRegisterData[i].RegisterCategorySort;
                    // The key puts the sort text first. For example, sort "02" and name "Limits"
                    // give "02$Limits". The dictionary check keeps each category once, however
                    // many registers share it.
                    string sDictionaryKey = sCategorySort + '$' + sCategory;
                    if (listModuleRegisterData[i].ModuleUUID == sModuleUUID)
                    {
                        if (bShowAllConfig == true) 
                        {
                            if (!dictModuleCategoryNames.ContainsKey(sDictionaryKey))
                            {
                                dictModuleCategoryNames.Add(sDictionaryKey, new CategoryData(listModuleRegisterData[i].RegisterCategory, listModuleRegisterData[i].RegisterCategorySort));
                                iNumCategories++ ;
                            }
                        }
                        else
                        {
                            // Unless showallconfig is on, categories whose names contain "Curve
                            // Point Data" or "Configured Input/Output Setup" get no screen.
                            if (!sCategory.Contains("Curve Point Data") && 
                                !sCategory.Contains("Configured Input/Output Setup") && 
                                !dictModuleCategoryNames.ContainsKey(sDictionaryKey))
                            {
                                dictModuleCategoryNames.Add(sDictionaryKey, new CategoryData(listModuleRegisterData[i].RegisterCategory, listModuleRegisterData[i].RegisterCategorySort));
                                iNumCategories++;
                            }
                        }
                    }
                }
            }
            return iNumCategories;
        }

        /// <summary>
        /// The index is 1-based and follows the sorted key order. For example, with keys
        /// "01$General" and "02$Limits", index 2 gives "Limits". An index of 0 or past the end
        /// gives "~none~".
        /// </summary>
        public string GetCategoryNamefromIndex(int iCategoryIndex)
        {
            string displayLabel = "~none~";
            int iCnt = 1;
            foreach (KeyValuePair<string, CategoryData> pair in dictModuleCategoryNames)
            {
                if (iCnt == iCategoryIndex)
                {
                    displayLabel = pair.Value.CategoryName;
                    break;
                }
                iCnt++;
            }
            return displayLabel;
        }



        //****************************************************************
        // Routines to Control SLATE binding file driven 
        // uses custom select io types to handle adding values to device file
        //****************************************************************
        private void MergeIOBlockConfigData()
        {
            // The bindings file is optional. Without it, no register gets binding-derived values.
            if (!File.Exists(sDevicePath + sModuleBindingsDocXML))
            {
                return;
            }
            if (xmlSystemDataDoc == null)
            {
                return;
            }
            try
            {
                xmlBindingInfoDoc.Load(sDevicePath + sModuleBindingsDocXML);

                if (xmlBindingInfoDoc == null)
                {
                    return;
                }

                // read all blocks in file from data file
                XmlNodeList blockNodes = xmlBindingInfoDoc.SelectNodes("/doc/block");
                int iNumRegSettings = blockNodes.Count;
                foreach (XmlNode blockNode in blockNodes)
                {
                    // Each block needs blockid and featuretypeid elements. A missing one throws
                    // out of the loop, and the remaining blocks are not applied. Errors inside
                    // ConfigureRegisterForFeature are caught there instead, so the loop goes on.
                    string sBlockUUID         = blockNode["blockid"].InnerText;
                    string sFeatureTypeID     = blockNode["featuretypeid"].InnerText;

                    ConfigureRegisterForFeature(sFeatureTypeID, blockNode);
                }
            }
            catch (Exception e)
            {
                ShowError("MergeIOBlockConfigData " + e.Message);
                return;
            }
        }

        private XmlNode FindFeatureData(string sFeatureTypeID)
        {
            if (xmlSystemDataDoc == null)
            {
                return null;
            }

            // Returns the first feature row whose FID equals the requested type, or null when no
            // row matches.
            XmlNodeList nodes = xmlSystemDataDoc.SelectNodes("/doc/data/feature");
            int iCnt = nodes.Count;
            foreach (XmlNode node in nodes)
            {
                if (node["FID"].InnerText == sFeatureTypeID)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Maps the binding's limit option text to register values: "CLAMP" gives "1", "INVALID"
        /// gives "0", and any other text gives "2". ConfigureRegisterForFeature treats "2"
        /// specially.
        /// </summary>
        private string GetLimitsOption(string sLimitsOption)
        {
            if (sLimitsOption == "CLAMP") 
            {
                return "1";
            }
            if (sLimitsOption == "INVALID")
            {
                return "0";
            }
            return "2";
        }

        /// <summary>
        /// Exact-name lookup in the units table. An unknown name, an empty name included, gives the
        /// no-units code "256".
        /// </summary>
        public string GetUnitsNumberFromUnitsName(string sUnitsName)
        {
            if (xmlSlateUnitsDoc == null)
            {
                return "256";
            }
            XmlNodeList nodes = xmlSlateUnitsDoc.SelectNodes("/doc/data/Unit");
            int iCnt = nodes.Count;
            foreach (XmlNode node in nodes)
            {

                if (node["U_Name"].InnerText == sUnitsName)
                {
                    return node["U_BACnetCode"].InnerText;
                }
            }
            return "256";
        }

        /// <summary>
        /// "256" gives an empty abbreviation without searching. Codes not in the table also give an
        /// empty text.
        /// </summary>
        public string GetUnitsAbbrFromNumber(string sUnitNumber)
        {
            if (sUnitNumber == "256")
            {
                return "";
            }
            XmlNodeList nodes = xmlSlateUnitsDoc.SelectNodes("/doc/data/Unit");
            foreach (XmlNode node in nodes)
            {
                if (node["U_BACnetCode"].InnerText == sUnitNumber)
                {
                    return node["U_ShortName"].InnerText;
                }
            }
            return ""; 
        }

        public string GetUnitsAbbrFromName(string sUnitName)
        {
            XmlNodeList nodes = xmlSlateUnitsDoc.SelectNodes("/doc/data/Unit");
            foreach (XmlNode node in nodes)
            {

                if (node["U_Name"].InnerText == sUnitName)
                {
                    return node["U_ShortName"].InnerText;
                }
            }
            return "";
        }

        /// <summary>
        /// Lists each category once, in the order it first appears in the units table, and selects
        /// the first one.
        /// </summary>
        public void LoadComboboxWithUnitsCategories(ComboBox objComboBox)  
        {
            Dictionary<string, int> dictCategory = new Dictionary<string, int>();
            objComboBox.Items.Clear();
            dictCategory.Clear();
            if (xmlSlateUnitsDoc == null)
            {
                return;
            }
            XmlNodeList nodes = xmlSlateUnitsDoc.SelectNodes("/doc/data/Unit");
            foreach (XmlNode node in nodes)
            {
                string sCat = node["U_Category"].InnerText;
                if (!dictCategory.ContainsKey(sCat))
                {
                    objComboBox.Items.Add(sCat);
                    dictCategory.Add(sCat, 0);
                }
            }

            if (objComboBox.Items.Count > 0)
            {
                objComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Fills the type box with the names of units in the selected category, matched exactly,
        /// and selects the first name. The category box needs a selected item first.
        /// </summary>
        public void LoadComboboxWithUnitsTypes(ComboBox objComboBoxUnitsCategory, ComboBox objComboBoxUnitsType)
        {
            objComboBoxUnitsType.Items.Clear();
            if (xmlSlateUnitsDoc == null)
            {
                return;
            }

            if (objComboBoxUnitsCategory.Items.Count == 0)
            {
                return;
            }
            string sCategory = objComboBoxUnitsCategory.SelectedItem.ToString();
            XmlNodeList nodes = xmlSlateUnitsDoc.SelectNodes("/doc/data/Unit");
            foreach (XmlNode node in nodes)
            {
                string sCat = node["U_Category"].InnerText;
                if (sCat == sCategory)
                {
                    objComboBoxUnitsType.Items.Add(node["U_Name"].InnerText);
                }
            }

            if (objComboBoxUnitsType.Items.Count > 0)
            {
                objComboBoxUnitsType.SelectedIndex = 0;
            }
        }

        public void SetUnitComboBoxValue(ComboBox objComboBoxUnitsCategory, ComboBox objComboBoxUnitsType, string sValue)
        {
            objComboBoxUnitsType.Items.Clear();
            if (xmlSlateUnitsDoc == null)
            {
                return;
            }
            // Codes "256" and "0" both show the unit-less category with "VAL-float" selected.
            if ((sValue == "256") || (sValue == "0"))
            {
                objComboBoxUnitsCategory.SelectedItem = "Unit - less";
                LoadComboboxWithUnitsTypes(objComboBoxUnitsCategory, objComboBoxUnitsType);
                objComboBoxUnitsType.SelectedItem = "VAL-float";
                return;
            }
            XmlNodeList nodes = xmlSlateUnitsDoc.SelectNodes("/doc/data/Unit");
            foreach (XmlNode node in nodes)
            {
                // The first unit with the given BACnet code sets both boxes. The type list is
                // refilled for the new category before the name is selected.
                if (node["U_BACnetCode"].InnerText == sValue)
                {
                    string sCat = node["U_Category"].InnerText;
                    string sName = node["U_Name"].InnerText;
                    objComboBoxUnitsCategory.SelectedItem = sCat;
                    LoadComboboxWithUnitsTypes(objComboBoxUnitsCategory, objComboBoxUnitsType);
                    objComboBoxUnitsType.SelectedItem = sName;
                    return;
                }
            }
            // A code not found in the table falls back to the same unit-less display as code
            // "256".
            objComboBoxUnitsCategory.SelectedItem = "Unit - less";
            LoadComboboxWithUnitsTypes(objComboBoxUnitsCategory, objComboBoxUnitsType);
            objComboBoxUnitsType.SelectedItem = "VAL-float";
        }

        /********************************************************************/
        /* ConfigureRegisterForFeature                                    */
        /* Use the Feature Type, look up the feature and return register Offsets
        /* using the module index lookup key get the module Number
        /* use module number and Register Offset to find Register Data */
        /********************************************************************/
        private void ConfigureRegisterForFeature(string sFeatureTypeID, XmlNode xmlBindingElement)
        {
            // Feature types without a row in the system data are ignored, so their bindings change
            // no register.
            XmlNode featureData = FindFeatureData(sFeatureTypeID);
            if (featureData == null)
            {
                return;
            }
            try
            {
                string sModuleUUID = xmlBindingElement["moduleUUID"].InnerText;
                // Bindings for modules that are not selected are skipped.
                if (!dictSelectedModuleData.ContainsKey(sModuleUUID))
                {
                    return;
                }
                int iModuleIndex = dictSelectedModuleData[sModuleUUID];
                string sModuleNumber = listSelectedModuleData[iModuleIndex].iModuleNumber.ToString();
                string sModuleID = "m" + sModuleNumber;
                string sModuleRegisterOffset = xmlBindingElement["resourceid"].InnerText;

                string sModuleResource = "";
                // The number of leading characters dropped from the resource id depends on the
                // digit count of the module number. A one-digit module such as "m3" drops two
                // characters, and "m12" drops three. The remainder must equal a feature id from
                // the module definition.
                if (sModuleID.Length > 2)
                {
                    sModuleResource = sModuleRegisterOffset.Substring(3); //skip mx:r 
                }
                else
                {
                    sModuleResource = sModuleRegisterOffset.Substring(2); //skip sb.x:r 
                }

                // Rebuilt in the same form LoadDefaultModuleData used, for example "m3$5$FID_Vin".
                // Features the module definition does not declare stop here.
                string sFeatureKey = sModuleID + "$" + sModuleResource + "$" + sFeatureTypeID;
                if (!dictModuleFeatureData.ContainsKey(sFeatureKey))  //if we don't support this feature, return
                {
                    return;
                }

                // Each *Selected value starts at "0". Parameters a feature type does not set below
                // are therefore written as "0" to any register the feature names.
                int iFeatureIndex = dictModuleFeatureData[sFeatureKey];
                string sIOTypeRegister = listModuleFeatureData[iFeatureIndex].sIOTypeRegister;
                string sIOTypeSelected = "0";
                string sIOSubTypeRegister = listModuleFeatureData[iFeatureIndex].sIOSubTypeRegister;
                string sIOSubTypeSelected = "0";
                string sDriveRegister = listModuleFeatureData[iFeatureIndex].sDriveRegister;
                string sDriveSelected = "0";
                string sLowInRegister = listModuleFeatureData[iFeatureIndex].sLowInRegister;
                string sLowInSelected = "0";
                string sHighInRegister = listModuleFeatureData[iFeatureIndex].sHighInRegister;
                string sHighInSelected = "0";
                string sLowOutRegister = listModuleFeatureData[iFeatureIndex].sLowOutRegister;
                string sLowOutSelected = "0";
                string sHighOutRegister = listModuleFeatureData[iFeatureIndex].sHighOutRegister;
                string sHighOutSelected = "0";
                string sLowLimitRegister = listModuleFeatureData[iFeatureIndex].sLowLimitRegister;
                string sLowLimitSelected = "0";
                string sHighLimitRegister = listModuleFeatureData[iFeatureIndex].sHighLimitRegister;
                string sHighLimitSelected = "0";
                string sLimitOptionsRegister = listModuleFeatureData[iFeatureIndex].sLimitOptionsRegister;
                string sLimitsOptionsSelected = "0";
                string sUnitsRegister = listModuleFeatureData[iFeatureIndex].sUnitsRegister;
                string sUnitsSelected = "0";
                string sRelinquishDefaultRegister = listModuleFeatureData[iFeatureIndex].sRelinquishDefaultRegister;
                string sWireSheetPriorityRegister = listModuleFeatureData[iFeatureIndex].sWireSheetPriorityRegister;

                // Priority and relinquish registers are only written when the feature has both of
                // them and the binding's block UUID is in the block map. Otherwise they keep their
                // earlier values.
                if ((sRelinquishDefaultRegister != "0") &&
                    (sWireSheetPriorityRegister != "0"))    // if these are zero, no block.
                {
                    string sBlockUUID = xmlBindingElement["blockUUID"].InnerText;
                    if (dictWiresheetIOBlocks.ContainsKey(sBlockUUID))
                    {
                        int iBlockIndex = dictWiresheetIOBlocks[sBlockUUID];

                        UpdateRegisterValue(sModuleID,
                                sRelinquishDefaultRegister,
                                listWiresheetBlocks[iBlockIndex].sBlockRelinquishValue);

                        UpdateRegisterValue(sModuleID,
                                sWireSheetPriorityRegister,
                                listWiresheetBlocks[iBlockIndex].sBlockPriorityValue);
                    }
                }

                // Each case reads only the binding parameters its feature type uses. For example,
                // FID_Vout sets the IO type, low out and high out, while FID_TACHin sets low in,
                // both limits, the limit option and the units. Unknown feature types only reset
                // registers to "0".
                switch (sFeatureTypeID)
                {
                    case "FID_BRin":
                    case "FID_POTin":
                        sIOTypeSelected = featureData["IOType"].InnerText;
                        // The IO type always comes from the system data row. All other values come
                        // from the binding element, whose named children must be present for the
                        // case taken.
                        sDriveSelected = xmlBindingElement["param5"].InnerText;     // enum to support NTC sensor types
                        sLowInSelected = xmlBindingElement["param1"].InnerText;
                        sHighInSelected = xmlBindingElement["param2"].InnerText;
                        sLowOutSelected = xmlBindingElement["param3"].InnerText;
                        sHighOutSelected = xmlBindingElement["param4"].InnerText;
                        sLowLimitSelected = xmlBindingElement["SensorLimitLow"].InnerText;
                        sHighLimitSelected = xmlBindingElement["SensorLimitHigh"].InnerText;
                        sLimitsOptionsSelected = GetLimitsOption(xmlBindingElement["SensorLimitOption"].InnerText); 
                        sUnitsSelected = GetUnitsNumberFromUnitsName(xmlBindingElement["unitsname"].InnerText);
                        break;

                    case "FID_NTCin":
                        sIOTypeSelected = featureData["IOType"].InnerText;
                        sIOSubTypeSelected = xmlBindingElement["reg_iosubtypecode"].InnerText;
                        sLowInSelected = xmlBindingElement["param1"].InnerText;
                        sHighInSelected = xmlBindingElement["param2"].InnerText;
                        sLowOutSelected = xmlBindingElement["param3"].InnerText;
                        sHighOutSelected = xmlBindingElement["param4"].InnerText;
                        sLowLimitSelected = xmlBindingElement["SensorLimitLow"].InnerText;
                        sHighLimitSelected = xmlBindingElement["SensorLimitHigh"].InnerText;
                        sLimitsOptionsSelected = GetLimitsOption(xmlBindingElement["SensorLimitOption"].InnerText);
                        sUnitsSelected = GetUnitsNumberFromUnitsName(xmlBindingElement["unitsname"].InnerText);
                        break;

                    case "FID_RTDin":
                    case "FID_TCin":
                        sIOTypeSelected = featureData["IOType"].InnerText;
                        sIOSubTypeSelected = xmlBindingElement["reg_iosubtypecode"].InnerText;
                        sDriveSelected = xmlBindingElement["param5"].InnerText;    // enum to support NTC sensor types
                        sLowInSelected = xmlBindingElement["param1"].InnerText;
                        sHighInSelected = xmlBindingElement["param2"].InnerText;
                        sLowOutSelected = xmlBindingElement["param3"].InnerText;
                        sHighOutSelected = xmlBindingElement["param4"].InnerText;
                        sLowLimitSelected = xmlBindingElement["SensorLimitLow"].InnerText;
                        sHighLimitSelected = xmlBindingElement["SensorLimitHigh"].InnerText;
                        sLimitsOptionsSelected = GetLimitsOption(xmlBindingElement["SensorLimitOption"].InnerText);
                        sUnitsSelected = GetUnitsNumberFromUnitsName(xmlBindingElement["unitsname"].InnerText);
                        break;

                    case "FID_Vin":
                    case "FID_Cin":
                    case "FID_PWMin":
                        sIOTypeSelected = featureData["IOType"].InnerText;
                        sLowInSelected = xmlBindingElement["param1"].InnerText;
                        sHighInSelected = xmlBindingElement["param2"].InnerText;
                        sLowOutSelected = xmlBindingElement["param3"].InnerText;
                        sHighOutSelected = xmlBindingElement["param4"].InnerText;
                        sLowLimitSelected = xmlBindingElement["SensorLimitLow"].InnerText;
                        sHighLimitSelected = xmlBindingElement["SensorLimitHigh"].InnerText;
                        sLimitsOptionsSelected = GetLimitsOption(xmlBindingElement["SensorLimitOption"].InnerText);
                        sUnitsSelected = GetUnitsNumberFromUnitsName(xmlBindingElement["unitsname"].InnerText);
                        break;

                    case "FID_Rin":
                        sIOTypeSelected = featureData["IOType"].InnerText;
                        sDriveSelected = xmlBindingElement["param5"].InnerText;    // enum to support NTC sensor types
                        sLowInSelected = xmlBindingElement["param1"].InnerText;
                        sHighInSelected = xmlBindingElement["param2"].InnerText;
                        sLowOutSelected = xmlBindingElement["param3"].InnerText;
                        sHighOutSelected = xmlBindingElement["param4"].InnerText;
                        sLowLimitSelected = xmlBindingElement["SensorLimitLow"].InnerText;
                        sHighLimitSelected = xmlBindingElement["SensorLimitHigh"].InnerText;
                        sLimitsOptionsSelected = GetLimitsOption(xmlBindingElement["SensorLimitOption"].InnerText);
                        sUnitsSelected = GetUnitsNumberFromUnitsName(xmlBindingElement["unitsname"].InnerText);
                        break;

                    case "FID_TACHin":
                        sIOTypeSelected = featureData["IOType"].InnerText;
                        sLowInSelected = xmlBindingElement["param1"].InnerText;
                        sLowLimitSelected = xmlBindingElement["SensorLimitLow"].InnerText;
                        sHighLimitSelected = xmlBindingElement["SensorLimitHigh"].InnerText;
                        sLimitsOptionsSelected = GetLimitsOption(xmlBindingElement["SensorLimitOption"].InnerText);
                        sUnitsSelected = GetUnitsNumberFromUnitsName(xmlBindingElement["unitsname"].InnerText);
                        break;

                    case "FID_VTHin":
                        sIOTypeSelected = featureData["IOType"].InnerText;
                        sLowInSelected = xmlBindingElement["param1"].InnerText;
                        sHighInSelected = xmlBindingElement["param2"].InnerText;
                        sLowOutSelected = xmlBindingElement["param3"].InnerText;
                        break;

                    case "FID_Vout":
                    case "FID_Cout":
                        sIOTypeSelected = featureData["IOType"].InnerText;
                        sLowOutSelected = xmlBindingElement["param3"].InnerText;
                        sHighOutSelected = xmlBindingElement["param4"].InnerText;
                        break;

                    case "FID_PWMout":
                        sIOTypeSelected = featureData["IOType"].InnerText;
                        sLowOutSelected = xmlBindingElement["param3"].InnerText;
                        sDriveSelected = xmlBindingElement["param5"].InnerText;    // enum to support NTC sensor types
                        break;

                    case "FID_LINEin":
                        sIOTypeSelected = featureData["IOType"].InnerText;
                        sHighOutSelected = xmlBindingElement["param3"].InnerText;
                        break;

                    case "FID_RLYout":
                        sIOTypeSelected = featureData["IOType"].InnerText;
                        sLowOutSelected = xmlBindingElement["param3"].InnerText;
                        break;

                    default:
                        break;
                }

                // Every register the feature names is written, including those left at "0" by the
                // switch. Register numbers "0" and "-1" are skipped inside UpdateRegisterValue.
                UpdateRegisterValue(sModuleID,
                        sIOTypeRegister,
                        sIOTypeSelected);

                UpdateRegisterValue(sModuleID,
                        sIOSubTypeRegister,
                        sIOSubTypeSelected);

                UpdateRegisterValue(sModuleID,
                        sDriveRegister,
                        sDriveSelected);

                UpdateRegisterValue(sModuleID,
                        sLowInRegister,
                        sLowInSelected);

                UpdateRegisterValue(sModuleID,
                        sHighInRegister,
                        sHighInSelected);

                UpdateRegisterValue(sModuleID,
                        sLowOutRegister,
                        sLowOutSelected);

                UpdateRegisterValue(sModuleID,
                        sHighOutRegister,
                        sHighOutSelected);


                // Option "2" (any limit option text other than CLAMP or INVALID) is written as
                // option "1" with both limits "0". For FID_LINEin, or any other option, the chosen
                // values go in as they are. Feature types that never read a limit option write "0"
                // to all three.
                if ((sFeatureTypeID != "FID_LINEin") && (sLimitsOptionsSelected == "2"))
                {
                    UpdateRegisterValue(sModuleID,
                            sLimitOptionsRegister,
                            "1");

                    UpdateRegisterValue(sModuleID,
                            sLowLimitRegister,
                            "0");

                    UpdateRegisterValue(sModuleID,
                            sHighLimitRegister,
                            "0");
                }
                else
                {
                    UpdateRegisterValue(sModuleID,
                            sLimitOptionsRegister,
                            sLimitsOptionsSelected);

                    UpdateRegisterValue(sModuleID,
                            sLowLimitRegister,
                            sLowLimitSelected);

                    UpdateRegisterValue(sModuleID,
                            sHighLimitRegister,
                            sHighLimitSelected);                   
                }

                UpdateRegisterValue(sModuleID,
                        sUnitsRegister,
                        sUnitsSelected);


                
            }
            catch (Exception e)
            {
                // A missing element in this binding is reported, and only this binding's remaining
                // writes are lost. MergeIOBlockConfigData carries on with the next block.
                ShowError("ConfigureRegisterForFeature " + e.Message);
            }
        }

        private void UpdateRegisterValue(string sModule, string sRegister, string sValue)
        {
            // "0" and "-1" are register numbers meaning the feature has no such register.
            if ((sRegister == "0") ||
                (sRegister == "-1"))
            {
                return;
            }
            // For example, module "m2" and register "15" give "m2r15", the key
            // LoadDefaultModuleData stored.
            string sRegisterKey = sModule + "r" + sRegister;
            if (dictModuleRegisterData.ContainsKey(sRegisterKey))
            {
                int iRegisterIndex = dictModuleRegisterData[sRegisterKey];
                // Only the value is set. RegisterValueChanged keeps its marker, so a
                // binding-derived value is compiled but is not written to the saved configuration
                // XML.
                listModuleRegisterData[iRegisterIndex].RegisterValue = sValue;
            }
            else
            {
                ShowError("Module Register Not Found. MR = " + sRegisterKey);
            }
        }


        /********************************************************************/
        /* ReadDeviceModuleListXML                                                               */
        /********************************************************************/
        private void ReadDeviceModuleListXML()
        {
            try
            {
                // Loads the whole selection file as a document. The parsed module list comes from
                // ReadSelectedModuleListXML instead.
                xmlDeviceModuleListDoc.Load(sDevicePath + sSelectedModuleDocXML);
            }
            catch (Exception e)
            {
                ShowError("No Modules Selected!" + e.Message);
            }
        }

        /********************************************************************/
        /* ReadSlateModuleListXML                                                                 */
        /********************************************************************/
        private void ReadSlateModuleListXML()
        {
            try
            {
                // ReadSlateModuleXML searches this document, so this load must run before it.
                xmlSlateModuleListDoc.Load(sDatabasePath + sModuleTypesDocXML);
            }
            catch (Exception e)
            {
                ShowError("ReadSlateModuleListXML XML Error : " + e.Message);
            }
        }

        /********************************************************************/
        /* ReadSlateEnumXML                                                              */
        /********************************************************************/
        private void ReadSlateEnumXML()
        {
            try
            {
                // GetComboBoxEnums, LoadComboBoxEnums, GetEnumFromValue and
                // GetEnumValueFromEnumText all search this document. A failed load is reported,
                // and those lookups then fall back to their not-found results.
                xmlSlateEnumDoc.Load(sDatabasePath + sEnumTypesDocXML);
            }
            catch (Exception e)
            {
                ShowError("ReadSlateEnumXML XML Error : " + e.Message);
            }
        }


        /********************************************************************/
        /* ReadSlateUnitsXML                                                            */
        /********************************************************************/
        private void ReadSlateUnitsXML()
        {
            try
            {
                // Every units lookup and units combo box helper searches this document. Once it
                // has loaded, unknown units resolve to "256" or an empty text.
                xmlSlateUnitsDoc.Load(sDatabasePath + sUnitTypesDocXML);
            }
            catch (Exception e)
            {
                ShowError("ReadSlateUnitsXML XML Error : " + e.Message);
            }
        }

        private void ReadSystemDataXML()
        {
            try
            {
                // Unlike the other files, this name is written out here rather than kept in a
                // field.
                xmlSystemDataDoc.Load(sDatabasePath + "SystemData.xml");
            }
            catch (Exception e)
            {
                ShowError("ReadSystemDataXML" + e.Message);
            }
        }

        /********************************************************************/
        /* ReadSlateModuleXML                                                             */
        /********************************************************************/
        private bool ReadSlateModuleXML(string sModuleType)
        {
            if (xmlSlateModuleListDoc == null) 
            {
                return false;
            }

            try
            {
                // Finds the first module type with the given identifier and loads its definition
                // into the shared xmlSlateModuleDoc. It returns false when no entry matches or the
                // load fails.
                XmlNodeList nodes = xmlSlateModuleListDoc.SelectNodes("/doc/data/module");
                int iCnt = nodes.Count;
                foreach (XmlNode node in nodes)
                {
                    if (node["identifier"].InnerText == sModuleType)
                    {
                        xmlSlateModuleDoc.Load(sDatabasePath + node["file"].InnerText);
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                ShowError("ReadSlateModuleXML XML Error : " + e.Message);
            }
            return false;
        }

        /********************************************************************/
        /* ReadBlockMapListXML                                                          */
        /* read IO Block Map XDoc with UUID to Block mapping data for each IO block
        /* Create Lists with for fast load and update to Modules during configuration phase*/
        /********************************************************************/
        private void ReadBlockMapListXML()
        {
            XmlDocument BlocksListDoc = new XmlDocument();
            listWiresheetBlocks.Clear();
            dictWiresheetBlocks.Clear();
            dictWiresheetIOBlocks.Clear();
            int iBlockNumber = 0;
            // The block map is optional. The lists are cleared first, so a missing file leaves
            // them empty rather than stale.
            if (!File.Exists(sDevicePath + sBlockMapDocXML))
            {
                return;
            }
            try
            {
                BlocksListDoc.Load(sDevicePath + sBlockMapDocXML);

                XmlNodeList nodes = BlocksListDoc.SelectNodes("/doc/block");
                foreach (XmlNode node in nodes)
                {
                    WiresheetBlockData objBlockInfo = new WiresheetBlockData();
                    objBlockInfo.sBlockName = node["blockname"].InnerText;
                    objBlockInfo.sBlockType = node["blocktype"].InnerText;
                    objBlockInfo.sBlockUnits = node["blockunits"].InnerText;
                    objBlockInfo.sBlockUUID = node["blockUUID"].InnerText;
                    objBlockInfo.sBlockBACnetType = "0";
                    // BACnet type, priority and relinquish are optional and default to "0". The
                    // name, type, units and UUID elements are required.
                    if (node["blockBACnetType"] != null)
                    {
                        objBlockInfo.sBlockBACnetType = node["blockBACnetType"].InnerText;
                    }
                    objBlockInfo.sBlockPriorityValue = "0";
                    if (node["blockpriority"] != null)
                    {
                        objBlockInfo.sBlockPriorityValue = node["blockpriority"].InnerText;
                    }
                    objBlockInfo.sBlockRelinquishValue = "0";
                    if (node["blockrelinquish"] != null)
                    {
                        objBlockInfo.sBlockRelinquishValue = node["blockrelinquish"].InnerText;
                    }
                    
                    listWiresheetBlocks.Add(objBlockInfo);
                    // When a name repeats, the first block keeps the lookup. Every block still
                    // goes into the list, so counter and list positions stay aligned.
                    if (!dictWiresheetBlocks.ContainsKey(objBlockInfo.sBlockName))
                    {
                        dictWiresheetBlocks.Add(objBlockInfo.sBlockName,iBlockNumber);
                    }
                    // A repeated block UUID makes Add throw, and the catch empties all three
                    // collections.
                    if (objBlockInfo.sBlockUUID != "~none~")
                    {
                        dictWiresheetIOBlocks.Add(objBlockInfo.sBlockUUID, iBlockNumber);
                    }
                    iBlockNumber++;
                }
            }
            catch (Exception e)
            {
                ShowError("ReadBlockMapListXML Error : " + e.Message);
                listWiresheetBlocks.Clear();
                dictWiresheetBlocks.Clear();
                dictWiresheetIOBlocks.Clear();
                iBlockNumber = 0;
            }
        }

        /********************************************************************/
        /* ReadConfigXMLFile                                                                      */
        /********************************************************************/
        private void ReadConfigXMLFile() 
        {
            try
            {
                // Loads the saved settings file into xmlConfigurationDoc. The next save or export
                // replaces that document with a new one.
                xmlConfigurationDoc.Load(sDevicePath + sConfigurationDocXML);
            }
            catch (Exception e)
            {
                ShowError("ReadConfigXMLFile XML Error : " + e.Message);
            }
        }

        /********************************************************************/
        /*  LoadUserModuleConfigData                                                    */
        /* Builds register list and updates from online register file                         */
        /********************************************************************/
        private void LoadUserModuleConfigData() 
        {
            // A device with no saved settings file keeps the defaults and binding values.
            if (!File.Exists(sDevicePath + sConfigurationDocXML))
            {
                return;
            }
            try
            {
                xmlSlateModuleConfigDoc.Load(sDevicePath + sConfigurationDocXML);

                XmlNode docNode = xmlSlateModuleConfigDoc.DocumentElement;
                XmlNode versionNode = docNode["version"];
                string sConfigToolVersion = versionNode["configuration_tool_version"].InnerText;
                // Parsed with the invariant culture, so a saved "0.42" reads the same under any
                // regional decimal separator.
                float fToolVersion = Convert.ToSingle(sConfigToolVersion, System.Globalization.CultureInfo.InvariantCulture);

                // Files from tools older than 0.24 hold settings grouped in categories.
                // LoadOldUserConfig reads that layout, and the save right after rewrites the file
                // in the current layout.
                if (fToolVersion < 0.24f)
                {
                    LoadOldUserConfig();
                    SaveModuleRegisterListToXML();
                    return;
                }

                //****************************************************************
                // Read all module register settings for each selected module
                //****************************************************************

                XmlNodeList nodes = xmlSlateModuleConfigDoc.SelectNodes("/doc/module");
                foreach (XmlNode node in nodes)
                {
                    XmlNode infoNode = node["info"];
                    string sModuleName = infoNode["name"].InnerText;

                    string sModuleUUID = infoNode["uuid"].InnerText;
                    // Saved modules whose UUID is not among the selected modules are ignored,
                    // along with their registers.
                    if (dictSelectedModuleData.ContainsKey(sModuleUUID))
                    {
                        int iIndex = dictSelectedModuleData[sModuleUUID];
                        int iModuleNumber = listSelectedModuleData[iIndex].iModuleNumber;

                        XmlNodeList registers = node.SelectNodes("register");
                        foreach (XmlNode member in registers)
                        {
                            string sRegisterID = member["id"].InnerText;                //id
                            string sRegisterValue = member["value"].InnerText;

                            // The key uses the module number currently assigned to that UUID, not
                            // a number stored in the file. A module that was renumbered therefore
                            // keeps its settings.
                            string sRegisterKey = "m" + iModuleNumber.ToString() + sRegisterID;
                            if (dictModuleRegisterData.ContainsKey(sRegisterKey))
                            {
                                 int iRegisterIndex = dictModuleRegisterData[sRegisterKey];
                                 // Both fields are set, so a loaded value counts as changed and is
                                 // written again on the next save.
                                 listModuleRegisterData[iRegisterIndex].RegisterValue = sRegisterValue;
                                 listModuleRegisterData[iRegisterIndex].RegisterValueChanged = sRegisterValue;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ShowError("LoadModuleConfigData Error : " + e.Message);
            }
        }

        private void LoadOldUserConfig()
        {
            try
            {
                // The backup is made only once. An existing .bak file is kept rather than
                // overwritten by a later conversion.
                if (!File.Exists(sDevicePath + sConfigurationDocXML + ".bak")) 
                {
                    File.Copy(sDevicePath + sConfigurationDocXML, sDevicePath + sConfigurationDocXML + ".bak");
                }
                xmlSlateModuleConfigDoc.Load(sDevicePath + sConfigurationDocXML);
                XmlNodeList nodes = xmlSlateModuleConfigDoc.SelectNodes("/doc/module");
                foreach (XmlNode node in nodes)
                {
                    XmlNode infoNode = node["info"];
                    string sModuleUUID = infoNode["uuid"].InnerText;
                    if (dictSelectedModuleData.ContainsKey(sModuleUUID))
                    {
                        int iIndex = dictSelectedModuleData[sModuleUUID];
                        int iModuleNumber = listSelectedModuleData[iIndex].iModuleNumber;
                        //****************************************************************
                        // Read all registers in each category                          
                        //****************************************************************
                        XmlNodeList categories = node.SelectNodes("category");
                        foreach (XmlNode category in categories)
                        {
                            XmlNodeList configs = category.SelectNodes("config");
                            foreach (XmlNode config in configs)
                            {
                                string sRegisterID = config["id"].InnerText;                //id
                                string sRegisterValue = config["value"].InnerText;  

                                string sRegisterKey = "m" + iModuleNumber.ToString() + sRegisterID;
                                // Empty values and registers the current definitions do not have
                                // are skipped.
                                if ((sRegisterValue.Length > 0) && (dictModuleRegisterData.ContainsKey(sRegisterKey)))
                                {
                                    int iRegisterIndex = dictModuleRegisterData[sRegisterKey];
                                    // Enumerated registers store "0" as "1", matching the enum
                                    // default rule in LoadDefaultModuleData.
                                    if ((listModuleRegisterData[iRegisterIndex].RegisterEnum != "~none~") && (sRegisterValue == "0"))
                                    {
                                        sRegisterValue = "1";
                                    }
                                    // A value is taken only when it differs from both the current
                                    // value and the default. Values equal to the default stay
                                    // unmarked and drop out of the converted file.
                                    if ((listModuleRegisterData[iRegisterIndex].RegisterValue != sRegisterValue) &&
                                        (listModuleRegisterData[iRegisterIndex].RegisterValueDefault != sRegisterValue))
                                    {
                                        listModuleRegisterData[iRegisterIndex].RegisterValue = sRegisterValue;
                                        listModuleRegisterData[iRegisterIndex].RegisterValueChanged = sRegisterValue;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ShowError("LoadConfigToLists Error : " + e.Message);
            }
        }

        private void ReadModuleStringsXML()
        {
            XmlDocument ModuleStringsListDoc = new XmlDocument();
            listDefaultModuleStrings.Clear();
            dictDefaultModuleStrings.Clear();
            int iStringNumber = 0;
            try
            {
                ModuleStringsListDoc.Load(sDatabasePath + sModuleStringsDocXML);

                XmlNodeList nodes = ModuleStringsListDoc.SelectNodes("/doc/strings/string");
                int iCnt = nodes.Count;
                foreach (XmlNode node in nodes)
                {
                    DefaultModuleStringData objStringInfo = new DefaultModuleStringData();
                    objStringInfo.sModuleID = node["module"].InnerText;
                    objStringInfo.sStringID = node["id"].InnerText;
                    objStringInfo.sStringValue = node["value"].InnerText;
                    // Drops the first four characters of the id and rounds down to a thousand. For
                    // an id laid out like the ten-digit key of GetSlateTextString, "0012003004"
                    // gives "003004", then 3004, then 3000. A shorter or non-numeric id throws,
                    // and the catch clears every default string.
                    string sStringTypeID = objStringInfo.sStringID.Substring(4);
                    int iStringTypeID = Convert.ToInt32(sStringTypeID);
                    iStringTypeID = (iStringTypeID/1000)*1000;
                    objStringInfo.iStringType = iStringTypeID;
                    listDefaultModuleStrings.Add(objStringInfo);
                    string sDictionarykey = objStringInfo.sModuleID + "$" + objStringInfo.sStringID;
                    // When a module and id pair repeats, the first string keeps the lookup.
                    if (!dictDefaultModuleStrings.ContainsKey(sDictionarykey))
                    {
                        dictDefaultModuleStrings.Add(sDictionarykey, iStringNumber);
                    }
                    iStringNumber++;
                }
            }
            catch (Exception e)
            {
                ShowError("ReadModuleStringsXML Error : " + e.Message);
                listDefaultModuleStrings.Clear();
                dictDefaultModuleStrings.Clear();
                iStringNumber = 0;
            }
        }

        /********************************************************************/
        /* SaveModuleRegisterListToXML                                                          */
        /* stores all values into XML for each Register.Value directly from listRegisters 
         * (datatype, not needed to restore, ) */
        /********************************************************************/
        public void SaveModuleRegisterListToXML()
        {
            try
            {
                // A new document replaces the shared one on every save.
                xmlConfigurationDoc = new XmlDocument();
                ConfigRootNode = xmlConfigurationDoc.CreateElement("doc");
                xmlConfigurationDoc.AppendChild(ConfigRootNode);

                XmlNode versionNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "version", null);
                XmlNode axtoolversion = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "axtool_version", null);
                axtoolversion.InnerText = sAXToolVersion;
                XmlNode configtoolversion = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "configuration_tool_version", null);
                configtoolversion.InnerText = sConfigToolVersion;
                versionNode.AppendChild(axtoolversion);
                versionNode.AppendChild(configtoolversion);
                ConfigRootNode.AppendChild(versionNode);

                // Produces the layout LoadUserModuleConfigData reads back: a version element, then
                // one module element per selected module with info/uuid and register children
                // holding id and value.
                foreach (ModuleData module in listSelectedModuleData)
                {
                    XmlModule = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "module", null);

                    XmlNode infoNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "info", null);
                    XmlNode nameNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "name", null);
                    nameNode.InnerText = module.sModuleName;
                    XmlNode descriptionNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "description", null);
                    descriptionNode.InnerText = module.sModuleDescription;
                    XmlNode typeNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "type", null);
                    typeNode.InnerText = module.sModuleType;
                    XmlNode optionNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "option", null);
                    optionNode.InnerText = module.sModuleOption;
                    XmlNode moduleNumberNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "number", null);
                    moduleNumberNode.InnerText = module.iModuleNumber.ToString();
                    XmlNode moduleUUIDNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "uuid", null);
                    moduleUUIDNode.InnerText = module.sModuleUUID;

                    infoNode.AppendChild(nameNode);
                    infoNode.AppendChild(descriptionNode);
                    infoNode.AppendChild(typeNode);
                    infoNode.AppendChild(optionNode);
                    infoNode.AppendChild(moduleNumberNode);
                    infoNode.AppendChild(moduleUUIDNode);

                    bool bFileHeaderWritten = false;
                    foreach (ModuleRegisterData objModuleRegisterData in listModuleRegisterData)
                    {
                        // Only registers carrying a user value are written. Registers left at
                        // their default or set only from bindings are rebuilt from the definitions
                        // and bindings on the next load.
                        if ((objModuleRegisterData.ModuleUUID == module.sModuleUUID) &&
                            (objModuleRegisterData.RegisterValueChanged != sValueNotChanged))
                        {
                            // The info element is added to the module with its first changed
                            // register. A module with no changes is left out of the file entirely.
                            if (!bFileHeaderWritten) 
                            {
                                bFileHeaderWritten = true;
                                XmlModule.AppendChild(infoNode);
                            }
                            XmlNode registerNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "register", null);
                            XmlNode idNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "id", null);
                            idNode.InnerText = objModuleRegisterData.RegisterID;
                            XmlNode nameRegisterNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "name", null);
                            nameRegisterNode.InnerText = objModuleRegisterData.RegisterName;
                            XmlNode descriptionRegisterNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "description", null);
                            descriptionRegisterNode.InnerText = objModuleRegisterData.RegisterDescription;
                            XmlNode valueRegisterNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "value", null);
                            valueRegisterNode.InnerText = objModuleRegisterData.RegisterValue;
                            XmlNode enumTextValueRegisterNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "enum_text_value", null);
                            enumTextValueRegisterNode.InnerText = objModuleRegisterData.RegisterEnumTextValue;
                            XmlNode enumTypeRegisterNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "enum_type", null);
                            enumTypeRegisterNode.InnerText = objModuleRegisterData.RegisterEnum;
                            XmlNode dataTypeRegisterNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "data_type", null);
                            dataTypeRegisterNode.InnerText = objModuleRegisterData.RegisterDataType;

                            registerNode.AppendChild(idNode);
                            registerNode.AppendChild(nameRegisterNode);
                            registerNode.AppendChild(descriptionRegisterNode);
                            registerNode.AppendChild(valueRegisterNode);
                            registerNode.AppendChild(enumTextValueRegisterNode);
                            registerNode.AppendChild(enumTypeRegisterNode);
                            registerNode.AppendChild(dataTypeRegisterNode);

                            XmlModule.AppendChild(registerNode);
                        }
                    }
                    if(bFileHeaderWritten)
                    {
                        this.ConfigRootNode.AppendChild(XmlModule);
                    }
                }

                // Overwrites the device's settings file. On failure the error is reported, and the
                // in-memory values are kept.
                xmlConfigurationDoc.Save(sDevicePath + sConfigurationDocXML);
            }
            catch (Exception e)
            {
                ShowError("SaveModuleRegisterListToXML Error : " + e.Message);
            }
        }

        /********************************************************************/
        /* ResetModuleToDefaults                                                            */
        /* sets module register values to xxx.defaultvalue                      */
        /********************************************************************/
        public void ResetModuleToDefaults(string sModuleNumber)
        {
            // Restores every register of module "m" plus the number to its definition default and
            // clears the enum text and the changed marker. Binding-derived values are replaced by
            // defaults too.
            int iCount = listModuleRegisterData.Count;
            for (int i = 0; i < iCount; i++)
            {
                if (listModuleRegisterData[i].ModuleID == "m" + sModuleNumber)
                {
                    listModuleRegisterData[i].RegisterValue = listModuleRegisterData[i].RegisterValueDefault;
                    listModuleRegisterData[i].RegisterEnumTextValue = "";
                    listModuleRegisterData[i].RegisterValueChanged = sValueNotChanged;

                }
            }
        }
 
        /********************************************************************/
        /* ImportModuleRegisterListToXML                                                          */
        /* stores all values into XML for each Register.Value directly from listRegisters 
         * (datatype, not needed to restore, ) */
        /********************************************************************/
        public bool ImportModuleRegisterListToXML(string sModuleType, string sModuleNumber, string sFileNamePath)
        {
            // A missing file is reported straight to the user. ShowError is not used here, so the
            // command-line flag is not involved.
            if (!File.Exists(sFileNamePath))
            {
                MessageBox.Show("Could not open Module Configuration File : " + sFileNamePath, "SLATE Module Import Configuration");
                return false;
            }
            try
            {
                //reset all registers to default values for target module
                ResetModuleToDefaults(sModuleNumber);
                // Importing into module 1 also resets module 0. FBE files write into module 0
                // below.
                if (sModuleNumber == "1")
                {
                    ResetModuleToDefaults("0");
                    
                }

                xmlSlateModuleConfigDoc.Load(sFileNamePath);

                XmlNode docNode = xmlSlateModuleConfigDoc.DocumentElement;
                XmlNode versionNode = docNode["version"];
                XmlNodeList nodes = xmlSlateModuleConfigDoc.SelectNodes("/doc/module");
                foreach (XmlNode node in nodes)
                {
                    XmlNode infoNode = node["info"];
                    string sModuleTypeImported = infoNode["type"].InnerText;
                    // Only the first dot-separated part of the target type is compared. For
                    // example, target "ABC.2" accepts an imported type containing "ABC".
                    string[] sModuleTypeTemplate = sModuleType.Split('.');

                    // An FBE file may also be imported into an SB module. Its registers then go to
                    // module 0, as the key change below shows.
                    if (sModuleTypeImported.Contains(sModuleTypeTemplate[0]) ||
                        (sModuleTypeImported.StartsWith("FBE") && (sModuleType.StartsWith("SB"))))
                    {
                        XmlNodeList registers = node.SelectNodes("register");
                        foreach (XmlNode register in registers)
                        {
                            string sRegisterID = register["id"].InnerText;                //id
                            string sRegisterValue = register["value"].InnerText;

                            string sRegisterKey = "m" + sModuleNumber + sRegisterID;
                            // An FBE file's registers are keyed on module 0, whatever target
                            // number was passed in.
                            if (sModuleTypeImported.StartsWith("FBE"))
                            {
                                sRegisterKey = "m0" + sRegisterID;
                            }

                            // Registers the target module does not define are skipped. Matched
                            // ones are marked changed, so they are saved.
                            if (dictModuleRegisterData.ContainsKey(sRegisterKey))
                            {
                                int iRegisterIndex = dictModuleRegisterData[sRegisterKey];
                                listModuleRegisterData[iRegisterIndex].RegisterValue = sRegisterValue;
                                listModuleRegisterData[iRegisterIndex].RegisterValueChanged = sRegisterValue;
                            }
                        }
                    }
                    else
                    {
                        // The reset above has already run, and modules earlier in the file have
                        // already been applied when a later module's type is rejected.
                        MessageBox.Show("Import configuration file type " + sModuleTypeImported + "  doesn't match module type " + sModuleType, "SLATE Module Import Configuration");
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                // The exception text is kept in a local and not shown. The user only sees a
                // generic message naming the file.
                string sException = e.Message;
                MessageBox.Show("An internal error occured trying to import Module Configuration : File " +sFileNamePath + " may not be a SLATE module configuration file", "SLATE Module Import Configuration");
                return false;
            }
            return true;
        }

        /********************************************************************/
        /* ExportModuleRegisterListToXML                                                          */
        /* stores all values into XML for each Register.Value directly from listRegisters 
         * (datatype, not needed to restore, ) */
        /********************************************************************/
        public void ExportModuleRegisterListToXML( string sModuleNumber, string sFileNamePath)
        {
            try
            {
                xmlConfigurationDoc = new XmlDocument();
                ConfigRootNode = xmlConfigurationDoc.CreateElement("doc");
                xmlConfigurationDoc.AppendChild(ConfigRootNode);

                XmlNode versionNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "version", null);
                XmlNode axtoolversion = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "axtool_version", null);
                axtoolversion.InnerText = sAXToolVersion;
                XmlNode configtoolversion = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "configuration_tool_version", null);
                configtoolversion.InnerText = sConfigToolVersion;
                versionNode.AppendChild(axtoolversion);
                versionNode.AppendChild(configtoolversion);
                ConfigRootNode.AppendChild(versionNode);

                foreach (ModuleData module in listSelectedModuleData)
                {
                    // Module 0 is exported along with module 1, so a module 1 export can hold two
                    // module elements.
                    if ((module.iModuleNumber.ToString() == sModuleNumber)||
                        ((module.iModuleNumber == 0)&&(sModuleNumber == "1")))      // allow fbe to export as sb
                    {
                        XmlModule = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "module", null);

                        // Unlike the saved settings file, the info element here has no number or
                        // uuid. ImportModuleRegisterListToXML matches by type and writes to the
                        // module number it is given, so it needs neither.
                        XmlNode infoNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "info", null);
                        XmlNode nameNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "name", null);
                        nameNode.InnerText = module.sModuleName;
                        XmlNode descriptionNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "description", null);
                        descriptionNode.InnerText = module.sModuleDescription;
                        XmlNode typeNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "type", null);
                        typeNode.InnerText = module.sModuleType;
                        XmlNode optionNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "option", null);
                        optionNode.InnerText = module.sModuleOption;

                        infoNode.AppendChild(nameNode);
                        infoNode.AppendChild(descriptionNode);
                        infoNode.AppendChild(typeNode);
                        infoNode.AppendChild(optionNode);

                        bool bFileHeaderWritten = false;
                        foreach (ModuleRegisterData objModuleRegisterData in listModuleRegisterData)
                        {
                            if ((objModuleRegisterData.ModuleUUID == module.sModuleUUID) &&
                                (objModuleRegisterData.RegisterValueChanged != sValueNotChanged))
                            {
                                if (!bFileHeaderWritten)
                                {
                                    bFileHeaderWritten = true;
                                    XmlModule.AppendChild(infoNode);
                                }
                                XmlNode registerNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "register", null);
                                XmlNode idNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "id", null);
                                idNode.InnerText = objModuleRegisterData.RegisterID;
                                XmlNode nameRegisterNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "name", null);
                                nameRegisterNode.InnerText = objModuleRegisterData.RegisterName;
                                XmlNode descriptionRegisterNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "description", null);
                                descriptionRegisterNode.InnerText = objModuleRegisterData.RegisterDescription;
                                XmlNode valueRegisterNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "value", null);
                                valueRegisterNode.InnerText = objModuleRegisterData.RegisterValue;
                                XmlNode enumTextValueRegisterNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "enum_text_value", null);
                                enumTextValueRegisterNode.InnerText = objModuleRegisterData.RegisterEnumTextValue;
                                XmlNode enumTypeRegisterNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "enum_type", null);
                                enumTypeRegisterNode.InnerText = objModuleRegisterData.RegisterEnum;
                                XmlNode dataTypeRegisterNode = xmlConfigurationDoc.CreateNode(XmlNodeType.Element, "data_type", null);
                                dataTypeRegisterNode.InnerText = objModuleRegisterData.RegisterDataType;

                                registerNode.AppendChild(idNode);
                                registerNode.AppendChild(nameRegisterNode);
                                registerNode.AppendChild(descriptionRegisterNode);
                                registerNode.AppendChild(valueRegisterNode);
                                registerNode.AppendChild(enumTextValueRegisterNode);
                                registerNode.AppendChild(enumTypeRegisterNode);
                                registerNode.AppendChild(dataTypeRegisterNode);

                                XmlModule.AppendChild(registerNode);
                            }
                        }
                        if (bFileHeaderWritten)
                        {
                            this.ConfigRootNode.AppendChild(XmlModule);
                        }
                    }
                }

                // Written to the path the caller chose. Errors are reported with the same title
                // SaveModuleRegisterListToXML uses.
                xmlConfigurationDoc.Save(sFileNamePath);
            }
            catch (Exception e)
            {
                ShowError("SaveModuleRegisterListToXML Error : " + e.Message);
            }
        }

        private void ReadTextStringProfilesXML()
        {
            XmlDocument ProfilesListDoc = new XmlDocument();
            // A missing profiles file is first created with the default profiles, so the load
            // below finds one.
            if (!File.Exists(sDevicePath + sSlateTextProfilesDocXML))
            {
                CreateSlateTextProfiles();
            }
            listProfileData.Clear();
            int iProfileNumber = 0;
            try
            {
                ProfilesListDoc.Load(sDevicePath + sSlateTextProfilesDocXML);

                XmlNodeList nodes = ProfilesListDoc.SelectNodes("/doc/text_profile");
                foreach (XmlNode node in nodes)
                {
                    // SYSTEM profiles stay in the file but are not listed. Only the name, language
                    // and type are read for the others.
                    if (node["profile_type"].InnerText != "SYSTEM")
                    {
                        ProfileData objProfileInfo = new ProfileData();
                        objProfileInfo.sProfileName = node["profile_name"].InnerText;
                        objProfileInfo.sProfileLanguageID = node["profile_language_id"].InnerText;
                        objProfileInfo.sProfileType = node["profile_type"].InnerText;
                        listProfileData.Add(objProfileInfo);
                        iProfileNumber++;
                    }
                }
            }
            catch (Exception e)
            {
                ShowError("ReadTextStringProfilesXML Error : " + e.Message);
                listProfileData.Clear();
                iProfileNumber = 0;
            }
        }

        private void CreateSlateTextProfiles()
        {
            listProfileData.Clear();
            int iProfileNumber = 0;

            // The defaults are English, Spanish and French OEM profiles. SaveSlateTextProfiles
            // appends the system profile when writing.
            ProfileData objProfileInfo = new ProfileData();
            objProfileInfo.sProfileName = "English";
            objProfileInfo.sProfileLanguageID = "en";
            objProfileInfo.sProfileType = "OEM";
            listProfileData.Add(objProfileInfo);
            iProfileNumber++;

            objProfileInfo = new ProfileData();
            objProfileInfo.sProfileName = "Spanish";
            objProfileInfo.sProfileLanguageID = "es";
            objProfileInfo.sProfileType = "OEM";
            listProfileData.Add(objProfileInfo);
            iProfileNumber++;

            objProfileInfo = new ProfileData();
            objProfileInfo.sProfileName = "French";
            objProfileInfo.sProfileLanguageID = "fr";
            objProfileInfo.sProfileType = "OEM";
            listProfileData.Add(objProfileInfo);
            iProfileNumber++;

            SaveSlateTextProfiles();
        }

        private void SaveSlateTextProfiles()
        {
            try
            {
                XmlDocument xmlTextProfilesDoc = new XmlDocument();
                XmlNode ConfigRootNode = xmlTextProfilesDoc.CreateElement("doc");
                xmlTextProfilesDoc.AppendChild(ConfigRootNode);

                for (int i = 0; i < listProfileData.Count; i++)
                {
                    XmlNode textprofileNode = xmlTextProfilesDoc.CreateNode(XmlNodeType.Element, "text_profile", null);
                    XmlNode nameNode = xmlTextProfilesDoc.CreateNode(XmlNodeType.Element, "profile_name", null);
                    nameNode.InnerText = listProfileData[i].sProfileName;
                    XmlNode profilelanguageidNode = xmlTextProfilesDoc.CreateNode(XmlNodeType.Element, "profile_language_id", null);
                    profilelanguageidNode.InnerText = listProfileData[i].sProfileLanguageID;
                    XmlNode profiletypeNode = xmlTextProfilesDoc.CreateNode(XmlNodeType.Element, "profile_type", null);
                    profiletypeNode.InnerText = listProfileData[i].sProfileType;
                    XmlNode profiledbeNode = xmlTextProfilesDoc.CreateNode(XmlNodeType.Element, "profile_db_name", null);
                    // For example, language "es" and type "OEM" give "SlateStrings_es_OEM.db".
                    profiledbeNode.InnerText = "SlateStrings_" + listProfileData[i].sProfileLanguageID + "_" +
                                                    listProfileData[i].sProfileType + ".db";
 
                    textprofileNode.AppendChild(nameNode);
                    textprofileNode.AppendChild(profilelanguageidNode);
                    textprofileNode.AppendChild(profiletypeNode);
                    textprofileNode.AppendChild(profiledbeNode);

                    ConfigRootNode.AppendChild(textprofileNode);
                }

                // The system profile is added at the end of every file this writes, whatever is in
                // listProfileData.
                XmlNode systemProfileNode = xmlTextProfilesDoc.CreateNode(XmlNodeType.Element, "text_profile", null);
                XmlNode systemNameNode = xmlTextProfilesDoc.CreateNode(XmlNodeType.Element, "profile_name", null);
                systemNameNode.InnerText = "English System Default";
                XmlNode systemLanguageIdNode = xmlTextProfilesDoc.CreateNode(XmlNodeType.Element, "profile_language_id", null);
                systemLanguageIdNode.InnerText = "en";
                XmlNode systemTypeNode = xmlTextProfilesDoc.CreateNode(XmlNodeType.Element, "profile_type", null);
                systemTypeNode.InnerText = "SYSTEM";
                XmlNode systemDbNameNode = xmlTextProfilesDoc.CreateNode(XmlNodeType.Element, "profile_db_name", null);
                systemDbNameNode.InnerText = "SlateStringsDB.db";

                systemProfileNode.AppendChild(systemNameNode);
                systemProfileNode.AppendChild(systemLanguageIdNode);
                systemProfileNode.AppendChild(systemTypeNode);
                systemProfileNode.AppendChild(systemDbNameNode);

                ConfigRootNode.AppendChild(systemProfileNode);

                xmlTextProfilesDoc.Save(sDevicePath + sSlateTextProfilesDocXML);
            }
            catch (Exception e)
            {
                // Errors here go straight to a message box, not through ShowError.
                MessageBox.Show("SaveSlateTextProfiles XML Error : " + e.Message);
            }
        }

        public void ReadModuleEditStringsListXML(string sModuleEditStringsDocXML)
        {
            //Edit Lists for  user editted strings  
            listEditModuleStrings.Clear();
            dictEditModuleStrings.Clear();
            listEditModuleData.Clear();
            dictEditModuleData.Clear();
            // Without an edited strings file, the module list is built from the selected modules,
            // keyed by module number, and no edited strings exist yet.
            if (!File.Exists(sDevicePath + sModuleEditStringsDocXML))
            {
                for(int i = 0; i < listSelectedModuleData.Count; i++)
                {
                    EditModuleData objModuleInfo = new EditModuleData();
                    objModuleInfo.sModuleName = listSelectedModuleData[i].sModuleName;
                    objModuleInfo.sModuleID = listSelectedModuleData[i].sModuleID;
                    objModuleInfo.sModuleType = listSelectedModuleData[i].sModuleType;
                    objModuleInfo.sModuleNumber = listSelectedModuleData[i].iModuleNumber.ToString();
                    if (!dictEditModuleData.ContainsKey(objModuleInfo.sModuleNumber))
                    {
                        listEditModuleData.Add(objModuleInfo);
                        dictEditModuleData.Add(objModuleInfo.sModuleNumber, i);
                    }
                }
                return;
            }
            XmlDocument ModuleEditStringsListDoc = new XmlDocument();
            int iStringNumber = 0;
            try
            {
                ModuleEditStringsListDoc.Load(sDevicePath + sModuleEditStringsDocXML);

                XmlNodeList moduleNodes = ModuleEditStringsListDoc.SelectNodes("/doc/module");
                int iModuleCount = 0;
                foreach (XmlNode node in moduleNodes)
                {
                    string sModuleID = node["module_id"].InnerText;
                    // module_id holds the module UUID, as SaveSlateModuleTextXML writes it.
                    // Modules no longer selected are dropped, along with their strings, because
                    // those strings find no module number below.
                    if (dictSelectedModuleData.ContainsKey(sModuleID))
                    {
                        EditModuleData objModuleInfo = new EditModuleData();
                        objModuleInfo.sModuleName = node["module_name"].InnerText;
                        objModuleInfo.sModuleID = node["module_id"].InnerText;
                        objModuleInfo.sModuleType = node["module_type"].InnerText;
                        objModuleInfo.sModuleNumber = node["module_number"].InnerText;
                        // When a module number repeats, only the first module is kept.
                        // iModuleCount counts only kept modules, so it stays equal to the list
                        // index.
                        if (!dictEditModuleData.ContainsKey(objModuleInfo.sModuleNumber))
                        {
                            listEditModuleData.Add(objModuleInfo);
                            dictEditModuleData.Add(objModuleInfo.sModuleNumber, iModuleCount);
                            iModuleCount++;
                        }
                    }
                }

                // String elements need module_number, string_id and string_value children. Strings
                // for unknown module numbers are skipped.
                XmlNodeList stringNodes = ModuleEditStringsListDoc.SelectNodes("/doc/string");
                int iCnt = stringNodes.Count;
                foreach (XmlNode node in stringNodes)
                {
                    string sModuleNumber = node["module_number"].InnerText;
                    if (dictEditModuleData.ContainsKey(sModuleNumber))
                    {
                        int iModuleIndex = dictEditModuleData[sModuleNumber];
                        EditModuleStringData objStringInfo = new EditModuleStringData(); 
                        objStringInfo.iModuleIndex = iModuleIndex;
                        objStringInfo.sStringID = node["string_id"].InnerText;
                        objStringInfo.sStringValue = node["string_value"].InnerText;
                        objStringInfo.sModuleNumber = sModuleNumber;
                        
                        listEditModuleStrings.Add(objStringInfo);
                        string sDictionarykey = sModuleNumber + "$" + objStringInfo.sStringID;
                        // A repeated module and id pair makes Add throw. The catch then clears the
                        // strings but keeps the module list.
                        dictEditModuleStrings.Add(sDictionarykey, iStringNumber);
                        iStringNumber++;
                    }
                }
            }
            catch (Exception e)
            {
                ShowError("ReadModuleEditStringsListXML Error : " + e.Message);
                listEditModuleStrings.Clear();
                dictEditModuleStrings.Clear();
            }
        }

        /********************************************************************/
        /* SaveSlateModuleTextXML                                                                 */
        /********************************************************************/
        public void SaveSlateModuleTextXML(string sTextXMLFileName)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                XmlDocument xmlTextStringsDoc = new XmlDocument();
                XmlNode ConfigRootNode = xmlTextStringsDoc.CreateElement("doc");
                xmlTextStringsDoc.AppendChild(ConfigRootNode);
                int Cnt = listSelectedModuleData.Count;
                for (int i = 0; i < Cnt; i++)
                {
                    XmlNode moduleNode = xmlTextStringsDoc.CreateNode(XmlNodeType.Element, "module", null);
                    XmlNode moduleNameNode = xmlTextStringsDoc.CreateNode(XmlNodeType.Element, "module_name", null);
                    moduleNameNode.InnerText = listSelectedModuleData[i].sModuleName;
                    XmlNode moduleIDNode = xmlTextStringsDoc.CreateNode(XmlNodeType.Element, "module_id", null);
                    // The UUID goes into module_id, the form ReadModuleEditStringsListXML compares
                    // against the selected modules.
                    moduleIDNode.InnerText = listSelectedModuleData[i].sModuleUUID;
                    XmlNode moduleTypeNode = xmlTextStringsDoc.CreateNode(XmlNodeType.Element, "module_type", null);
                    moduleTypeNode.InnerText = listSelectedModuleData[i].sModuleType;
                    XmlNode moduleNumberNode = xmlTextStringsDoc.CreateNode(XmlNodeType.Element, "module_number", null);
                    moduleNumberNode.InnerText = listSelectedModuleData[i].iModuleNumber.ToString();
                    moduleNode.AppendChild(moduleNameNode);
                    moduleNode.AppendChild(moduleIDNode);
                    moduleNode.AppendChild(moduleTypeNode);
                    moduleNode.AppendChild(moduleNumberNode);
                    ConfigRootNode.AppendChild(moduleNode);
                }
                Cnt = listEditModuleStrings.Count;
                for (int i = 0; i < Cnt; i++)
                {
                    // Empty strings are not written. Clearing a string's text through
                    // SetSlateTextString therefore removes it from the file, and lookups fall back
                    // to the default text after the next read.
                    if (listEditModuleStrings[i].sStringValue.Length > 0)
                    {
                        XmlNode stringNode = xmlTextStringsDoc.CreateNode(XmlNodeType.Element, "string", null);
                        XmlNode moduleNumberNode = xmlTextStringsDoc.CreateNode(XmlNodeType.Element, "module_number", null);
                        moduleNumberNode.InnerText = listEditModuleStrings[i].sModuleNumber;
                        XmlNode idNode = xmlTextStringsDoc.CreateNode(XmlNodeType.Element, "string_id", null);
                        idNode.InnerText = listEditModuleStrings[i].sStringID;
                        XmlNode valueNode = xmlTextStringsDoc.CreateNode(XmlNodeType.Element, "string_value", null);
                        valueNode.InnerText = listEditModuleStrings[i].sStringValue;
                        stringNode.AppendChild(moduleNumberNode);
                        stringNode.AppendChild(idNode);
                        stringNode.AppendChild(valueNode);

                        ConfigRootNode.AppendChild(stringNode);
                    }
                }
                xmlTextStringsDoc.Save(sDevicePath + sTextXMLFileName);
            }
            catch (Exception e)
            {
                MessageBox.Show("SaveSlateModuleTextXML XML Error : " + e.Message);
            }
            Cursor.Current = Cursors.Default;
        }

        public String GetSlateTextString(int iModule, int iRegister, int iType, int iEnum)
        {
            // Packs register, type and enumeration into ten digits. For example, register 12, type
            // 3 and enum 4 give 12003004, written as "0012003004". The long cast keeps large
            // register numbers from overflowing int.
            long lDictionarykey = (long)iRegister*1000000 + iType*1000 + iEnum;
            string sDictionarykey = lDictionarykey.ToString("D10");
            // An edited string for this module number wins. Otherwise the default string for the
            // module's type is used, and an empty text is returned when neither exists.
            if (dictEditModuleStrings.ContainsKey(iModule.ToString() + "$" + sDictionarykey))
            {
                int iStringIndex = dictEditModuleStrings[iModule.ToString() + "$" + sDictionarykey];
                return listEditModuleStrings[iStringIndex].sStringValue;
            }
            else
            {
                if (dictSelectedModuleDatabyNumber.ContainsKey(iModule))
                {
                    int iModuleIndex = dictSelectedModuleDatabyNumber[iModule];
                    string sModuleType = listSelectedModuleData[iModuleIndex].sModuleType;
                    if (dictDefaultModuleStrings.ContainsKey(sModuleType + "$" + sDictionarykey))
                    {
                        int iStringIndex = dictDefaultModuleStrings[sModuleType + "$" + sDictionarykey];
                        return listDefaultModuleStrings[iStringIndex].sStringValue;
                    }
                }
            }
            return "";
        }

        public void SetSlateTextString(int iModule, int iRegister, int iType, int iEnum, string sTextString)
        {
            long lDictionarykey = (long)iRegister * 1000000 + iType * 1000 + iEnum;
            string sDictionarykey = lDictionarykey.ToString("D10");
            // The same ten-digit key as GetSlateTextString, so a value set here is what that
            // method returns for the same arguments.
            if (dictEditModuleStrings.ContainsKey(iModule.ToString() + "$" + sDictionarykey))
            {
                int iStringIndex = dictEditModuleStrings[iModule.ToString() + "$" + sDictionarykey];
                listEditModuleStrings[iStringIndex].sStringValue = sTextString;
                return;
            }
            else
            {
                // A new string is added only for module numbers in the edit module list. Other
                // numbers are ignored without a message.
                if (dictEditModuleData.ContainsKey(iModule.ToString()))
                {
                    int iModuleIndex = dictEditModuleData[iModule.ToString()];
                    int iStringListIndex = listEditModuleStrings.Count;
                    EditModuleStringData objStringInfo = new EditModuleStringData();
                    objStringInfo.iModuleIndex = iModuleIndex;
                    // The ten-digit key is stored as the string ID, so the saved file and the
                    // lookups use the same text.
                    objStringInfo.sStringID = sDictionarykey;
                    objStringInfo.sStringValue = sTextString;
                    objStringInfo.sModuleNumber = iModule.ToString();

                    listEditModuleStrings.Add(objStringInfo);
                    string sDictionarykeyStringList = objStringInfo.sModuleNumber + "$" + objStringInfo.sStringID;
                    dictEditModuleStrings.Add(sDictionarykeyStringList, iStringListIndex);
                }
            }
        }

        public string[] GetComboBoxEnums(string sEnumID, string sValue, out string sValueText, out string sEnumHelp)
        {
            sValueText = "";
            sEnumHelp = "";
            if (xmlSlateEnumDoc == null)
            {
                return null;
            }
            try
            {
                XmlNodeList nodes = xmlSlateEnumDoc.SelectNodes("/doc/data/Enum");
                int iCnt = nodes.Count;
                int EnumCnt = 0;
                // Two passes over the same nodes: the first counts the entries to size the array,
                // the second fills it. Both skip the same excluded name, so the count and the
                // array stay the same length.
                foreach (XmlNode node in nodes)
                {
                    if (node["E_EnumID"].InnerText  == sEnumID)
                    {
                        string sName = node["E_Name"].InnerText;
                        if (sName != "500 ohm RTD  temperature sensor")
                        {
                            EnumCnt++;
                        }
                    }
                }
                string[] enumList = new string[EnumCnt];
                EnumCnt = 0;
                foreach (XmlNode node in nodes)
                {
                    if (node["E_EnumID"].InnerText == sEnumID)
                    {
                        string sName = node["E_Name"].InnerText;
                        if (sName != "500 ohm RTD  temperature sensor")
                        {
                            enumList[EnumCnt] = sName;
                            // sValueText gets the name of the entry whose value equals sValue. It
                            // stays empty when none match.
                            if (node["E_Value"].InnerText == sValue)
                            {
                                sValueText = node["E_Name"].InnerText;
                            }
                            // The help text lists each entry as "[ name ] - description" followed
                            // by a blank line, in table order.
                            sEnumHelp = sEnumHelp + "[ " + node["E_Name"].InnerText + " ] - " + node["E_Description"].InnerText + System.Environment.NewLine + System.Environment.NewLine;
                            EnumCnt++;
                        }
                    }
                }
                return enumList;
            }
            catch (Exception e)
            {
                ShowError("GetComboBoxEnums Error : " + e.Message);
                return null;
            }
        }

        public void LoadComboBoxEnums(ComboBox objComboBox, string sEnumID)
        {
            objComboBox.Items.Clear();
            if (xmlSlateEnumDoc == null)
            {
                return;
            }
            try
            {
            // Unlike GetComboBoxEnums, this lists every entry of the enumeration without
            // exclusions and selects the first.
            XmlNodeList nodes = xmlSlateEnumDoc.SelectNodes("/doc/data/Enum");
            foreach (XmlNode node in nodes)
            {
                if (node["E_EnumID"].InnerText == sEnumID)
                {
                    objComboBox.Items.Add(node["E_Name"].InnerText);
                }
            }
            if (objComboBox.Items.Count > 0)
            {
                objComboBox.SelectedIndex = 0;
            }
            }
            catch (Exception e)
            {
                ShowError("LoadComboBoxEnums Error : Enum ID = " + sEnumID + " " + e.Message);
            }
        }

        /********************************************************************/
        /* GetModuleRegister, SetModuleRegisterValue (the wizard forms)      */
        /********************************************************************/
        public ModuleRegisterData GetModuleRegister(string sModuleNumber, int iRegister)
        {
            // null when the module has no register of that number.
            int iIndex;
            if (dictModuleRegisterData.TryGetValue("m" + sModuleNumber + "r" + iRegister.ToString(), out iIndex))
            {
                return listModuleRegisterData[iIndex];
            }
            return null;
        }

        public void SetModuleRegisterValue(string sModuleNumber, int iRegister, string sValue)
        {
            // A value equal to the default is not saved, as on the configuration screens.
            ModuleRegisterData objRegister = GetModuleRegister(sModuleNumber, iRegister);
            // An unchanged value returns early, so the changed marker is left as it was.
            if ((objRegister == null) || (objRegister.RegisterValue == sValue))
            {
                return;
            }
            objRegister.RegisterValue = sValue;
            // Setting the value back to the default restores the marker, so the register drops out
            // of the saved file.
            objRegister.RegisterValueChanged = (sValue == objRegister.RegisterValueDefault) ? sValueNotChanged : sValue;
        }

        /********************************************************************/
        /* GetEnumFromValue                                                                 */
        /********************************************************************/
        public string GetEnumFromValue(string sEnumID, string sValue)
        {
            // "Enum Not Found" is returned when the document is null, when an error occurs and
            // when no entry matches. The compiler logs it as the enum text in those cases.
            if (xmlSlateEnumDoc == null)
            {
                return "Enum Not Found";
            }
            try
            { 
                XmlNodeList nodes = xmlSlateEnumDoc.SelectNodes("/doc/data/Enum");
                int iCnt = nodes.Count;
                foreach (XmlNode node in nodes)
                {
                    if ((node["E_EnumID"].InnerText == sEnumID) && (node["E_Value"].InnerText == sValue))
                    {
                        return node["E_Name"].InnerText;
                    }
                }
            }
            catch (Exception e)
            {
                ShowError("GetEnumFromValue Error : " + e.Message);
                return "Enum Not Found";
            }

            return "Enum Not Found";

        }

        /// <summary>
        /// Returns the value of the first entry with this exact name, or an empty text when none
        /// matches or an error occurs.
        /// </summary>
        public string GetEnumValueFromEnumText(string sEnumID, string sEnumText)
        {
            string sValue = "";
            if (xmlSlateEnumDoc == null)
            {
                return "";
            }
            try
            {
                XmlNodeList nodes = xmlSlateEnumDoc.SelectNodes("/doc/data/Enum");
                int iCnt = nodes.Count;
                foreach (XmlNode node in nodes)
                {
                    if ((node["E_EnumID"].InnerText == sEnumID) && (node["E_Name"].InnerText == sEnumText))
                    {
                        return node["E_Value"].InnerText;
                    }
                }
            }
            catch (Exception e)
            {
                ShowError("GetEnumValueFromEnumText Error : " + e.Message);
            }
            return sValue;
        }

        /********************************************************************/
        /* Form Control Event Routines                                            */
        /********************************************************************/
        private void LoadListViewWithModules()
        {
            // Columns are added on every call, so this runs once, from MainForm_Load.
            listView.Columns.Add("Module Name");
            listView.Columns[0].Width = 190;
            listView.Columns.Add("Module Type");
            listView.Columns[1].Width = 100;
            listView.Columns.Add("Module Number");
            listView.Columns[2].Width = 162;

            for (int i = 0; i < listSelectedModuleData.Count; i++)
            {
                string sModuleName = listSelectedModuleData[i].sModuleName;
                string sType = listSelectedModuleData[i].sModuleType;
                string sModuleNumber = listSelectedModuleData[i].iModuleNumber.ToString();
                string sModuleUUID = listSelectedModuleData[i].sModuleUUID;
                // Module 0 gets no row, so it cannot be opened for configuration. It is still
                // compiled, saved and exported with module 1.
                if (sModuleNumber != "0")
                {
                    // The UUID goes in as a fourth sub-item with no column. The handlers below
                    // read it from SubItems[3] to pass it to the forms.
                    listView.Items.Add(new ListViewItem(new[] { sModuleName, sType, sModuleNumber, sModuleUUID }));
                }
            }
        }

        private void listView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // The configure button is enabled only while a row is selected. ConfigureModule reads
            // SelectedIndices[0] and needs that row.
            ListView.SelectedIndexCollection selectedItems = listView.SelectedIndices;
            if (selectedItems.Count > 0)
            {
                buttonConfigModule.Enabled = true;
            }
            else
            {
                buttonConfigModule.Enabled = false;
            }
        }

        private void listView_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking a row opens its configuration, the same as the configure button.
            TopMost = false;
            ConfigureModule();
        }

        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            TopMost = false;
            ListView.SelectedIndexCollection selectedItems = listView.SelectedIndices;
            if (selectedItems.Count > 0)
            {
                int iSelectedIndex = selectedItems[0];
                // The type column decides the wizard: a type starting with "ANN" gets the
                // annunciator wizard, "LM" the limit wizard, and any other type, or no selection,
                // hides the button.
                if (listView.Items[iSelectedIndex].SubItems[1].Text.StartsWith("ANN"))
                {
                    buttonWizard.Text = "Use Annunciator Module Wizard";
                    buttonWizard.Visible = true;
                    return;
                }
                else
                {
                    if (listView.Items[iSelectedIndex].SubItems[1].Text.StartsWith("LM"))
                    {
                        buttonWizard.Text = "Use Limit Module Wizard";
                        buttonWizard.Visible = true;
                        return;
                    }
                }
            }
            buttonWizard.Visible = false;
        }

        private void buttonWizard_Click(object sender, EventArgs e)
        {
            TopMost = false;
            Cursor.Current = Cursors.WaitCursor;
            ListView.SelectedIndexCollection selectedItems = listView.SelectedIndices;
            // The button is visible only while an ANN or LM row is selected, so index 0 exists
            // here.
            int iSelectedIndex = selectedItems[0];
            if (listView.Items[iSelectedIndex].SubItems[1].Text.StartsWith("ANN"))
            {
                AnnunciatorWizardForm wizardForm = new AnnunciatorWizardForm();
                wizardForm.sModuleName = listView.Items[iSelectedIndex].SubItems[0].Text;
                wizardForm.sModuleType = listView.Items[iSelectedIndex].SubItems[1].Text;
                wizardForm.sModuleNumber = listView.Items[iSelectedIndex].SubItems[2].Text;
                wizardForm.sModuleUUID = listView.Items[iSelectedIndex].SubItems[3].Text;
                // Each wizard gets this form so it can read and set registers through the public
                // helpers, which work on the shared register list.
                wizardForm.fMainForm = this;
                wizardForm.StartPosition = FormStartPosition.CenterParent;
                wizardForm.ShowDialog();
            }
            else
            {
                if (listView.Items[iSelectedIndex].SubItems[1].Text.StartsWith("LM"))
                {
                    LimitWizardForm wizardForm = new LimitWizardForm();
                    wizardForm.sModuleName = listView.Items[iSelectedIndex].SubItems[0].Text;
                    wizardForm.sModuleType = listView.Items[iSelectedIndex].SubItems[1].Text;
                    wizardForm.sModuleNumber = listView.Items[iSelectedIndex].SubItems[2].Text;
                    wizardForm.sModuleUUID = listView.Items[iSelectedIndex].SubItems[3].Text;
                    wizardForm.fMainForm = this;
                    wizardForm.StartPosition = FormStartPosition.CenterParent;
                    wizardForm.ShowDialog();
                }
            }
            // Focus returns to the list so the selection stays shown after the dialog closes.
            listView.Focus();
        }

        private void buttonConfigModule_Click(object sender, EventArgs e)
        {
            TopMost = false;
            ConfigureModule();
        }

        private void ConfigureModule()
        {
            Cursor.Current = Cursors.WaitCursor;
            ConfigForm configForm = new ConfigForm();
            ListView.SelectedIndexCollection selectedItems = listView.SelectedIndices;
            int iSelectedIndex = selectedItems[0];
            configForm.sModuleName = listView.Items[iSelectedIndex].SubItems[0].Text;
            configForm.sModuleType = listView.Items[iSelectedIndex].SubItems[1].Text;
            configForm.sModuleNumber = listView.Items[iSelectedIndex].SubItems[2].Text;
            configForm.sModuleUUID = listView.Items[iSelectedIndex].SubItems[3].Text;
            // Screens are numbered from 1, matching GetCategoryNamefromIndex. The total is the
            // category count this call builds for the selected module's UUID.
            configForm.iScreenIndex = 1;
            configForm.iTotalScreens = CreateModuleFeatureConfigCategoryList(configForm.sModuleUUID); 
            configForm.fMainForm = this;
            // The screen title and controls are filled before ShowDialog, after fMainForm and the
            // category list are set.
            configForm.UpdateScreenTitle();
            configForm.UpdateControls();
            configForm.StartPosition = FormStartPosition.CenterParent;
            configForm.ShowDialog();
            listView.Focus();
        }

        private void listView_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            // Cancelling the event keeps every column at its set width.
            e.Cancel = true;
            e.NewWidth = listView.Columns[e.ColumnIndex].Width;

        }
        private void SaveData()
        {
        }

        private int gListViewLostFocusItem = -1;
        private void listView_Leave(object sender, EventArgs e)
        {
            // Remembers which item had focus when the list lost focus, for the drawing handler
            // below.
            if (listView.FocusedItem != null)
            {
                gListViewLostFocusItem = listView.FocusedItem.Index;
            }
        }

        private void listView_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // A selected item that had focus when the list lost focus is drawn black on light blue
            // once, and the marker is then reset. A selected item in a focused list uses the
            // system highlight colours, and unselected items use the list's own colours.
            if (e.Item.Selected)
            {
                if (gListViewLostFocusItem == e.Item.Index) // Item that had focus when the list lost focus
                {
                    e.Item.ForeColor = Color.Black;
                    e.Item.BackColor = Color.LightBlue;
                    gListViewLostFocusItem = -1;
                }
                else if (listView.Focused)  // list has focus
                {
                    e.Item.ForeColor = SystemColors.HighlightText;
                    e.Item.BackColor = SystemColors.Highlight;
                }
            }
            else
            {
                e.Item.ForeColor = listView.ForeColor;
                e.Item.BackColor = listView.BackColor;
            }

            e.DrawBackground();
            e.DrawText();
        }




        private void buttonCompile_Click(object sender, EventArgs e)
        {
            // Shows the wait cursor for the length of the compile.
            Cursor.Current = Cursors.WaitCursor;
            CompileConfigurationFiles();
            Cursor.Current = Cursors.Default;

        }

        /********************************************************************/
        /* CompileConfigurationFiles                                                                 */
        /********************************************************************/
        private void CompileConfigurationFiles()
        {
            // Module 1 is compiled little-endian and every other module big-endian. This choice
            // covers header fields and register values alike.
            int iEndian = ENDIAN_BIG;
            int iModuleRegisterCount = 0;
            string sRegisterKey = "";
            string sLastRegisterValue = "";

            try
            { 
                //clean up destination folder for config files
                DirectoryInfo dirinfo = new DirectoryInfo(sDevicePath);
                // Deletes every file matching "m??config.*", such as "m01config.dat" and
                // "m01config.txt", so files of modules no longer selected are removed before new
                // ones are written.
                FileInfo[] fileinfo = dirinfo.GetFiles("m??config.*"); 

                foreach (FileInfo deletefileinfo in fileinfo)
                {
                    deletefileinfo.Delete();
                }

                foreach (ModuleData node in listSelectedModuleData)
                {
                    if (node.iModuleNumber == 1)  //slot 1 cpu data is little endian.
                    {
                        iEndian = ENDIAN_LITTLE;
                    }
                    else
                    {
                        iEndian = ENDIAN_BIG;
                    }

                    int iModule = node.iModuleNumber;
                    CompileDebugOut("Compile Module " + iModule.ToString() + " - m" + iModule.ToString("D2") + "config.dat");
                    // The number is padded to two digits. For example, module 1 writes
                    // "m01config.dat" with a listing in "m01config.txt".
                    OpenConfigFile(sDevicePath + "m" + iModule.ToString("D2") + "config.dat");
                    ConfigDebugOutCreate(sDevicePath + "m" + iModule.ToString("D2") + "config.txt");

                    // write the config file header
                    iConfigAddress = 0;
                    iModuleRegisterCount = 0;

                    ConfigDebugOut("Module Config Header");
                    ConfigDebugOut("AX Tool Version " + this.sAXToolVersion);
                    ConfigDebugOut("Configuration Tool Version " + sConfigToolVersion);
                    ConfigDebugOut("");

                    // Header layout: offset 0 is the tag, 1 the kit version, 2 to 21 the 20-byte
                    // module type, 22 and 23 the register count, 24 and 25 the CRC, and 26 to 31
                    // are reserved. Register records start at offset 32.
                    ConfigDebugOut("Tag = 0x5C");
                    WriteConfigU8(0x5c);							// DO NOT CHANGE - Used by Module Code

                    ConfigDebugOut("Kit Version = " + KIT_VERSION.ToString());
                    WriteConfigU8((byte)KIT_VERSION);				
                    
                    ConfigDebugOut("Module Type = " + node.sModuleType);
                    WriteConfigStringFixed(node.sModuleType, MCFGK_MODULE_ID_LGTH);

                    ConfigDebugOut("Module Register Count = 0 [Written at the end of this file]");
                    // Count and CRC are written as zero placeholders here and overwritten once all
                    // records are written.
                    WriteConfigU16(0, iEndian);				// DO NOT CHANGE - Used by Module Code - Updated after Writing data below
                    
                    ConfigDebugOut("Module Register CRC = 0 [Written at the end of this file]");
                    WriteConfigU16(0, iEndian);				// DO NOT CHANGE - Used by Module Code - Updated after Writing data below
                                        
                    ConfigDebugOut("Reserved 6 Bytes");
                    WriteConfigU32(0, iEndian);				// DO NOT CHANGE - Used by Module Code
                    WriteConfigU16(0, iEndian);				// DO NOT CHANGE - Used by Module Code
                    ConfigDebugOut("");

                    // write all the config settings sequentially
                    ConfigDebugOut("Module Config Register Data");
                    ConfigDebugOut("");
                    // The CRC restarts here, so it covers the register records from offset 32 on
                    // but not the header.
                    crc = 0;

                    foreach (ModuleRegisterData objModule in listModuleRegisterData)
                    {
                        // Registers are written in list order, which is the definition file's
                        // order for this module.
                        if (objModule.ModuleUUID == node.sModuleUUID)
                        {

                            string sRegisterID = objModule.RegisterID;
                            // Drops the first character of the register ID. For example, "r15"
                            // gives "15", and 15 is written as the record's ID.
                            sRegisterID = sRegisterID.Substring(1);
                            int iRegisterID = Convert.ToInt32(sRegisterID);    //m1ID = 1;  m2 = 1001 ; m3 2001...
                            string sRegisterName = objModule.RegisterName;     // human readable
                            string sRegisterValue = objModule.RegisterValue;
                            string sRegisterEnumID = objModule.RegisterEnum;   // script enum for the register type
                            sRegisterKey = "m" + node.iModuleNumber.ToString() + "r" + sRegisterID;
                            sLastRegisterValue = sRegisterValue;               // reported if compiling this register fails
                            string sRegisterEnumText = "";
                            if (sRegisterEnumID != "~none~")
                            {
                                sRegisterEnumText = GetEnumFromValue(sRegisterEnumID, sRegisterValue);
                            }
                            // Register "1" always receives the module's own number as its value,
                            // whatever the stored setting is.
                            if (sRegisterID == "1")
                            {
                                sRegisterValue = node.iModuleNumber.ToString(); // Fix up cfg label to be correct               
                            }
                            string sRegisterType = objModule.RegisterDataType;
                            int iRegisterTypeEnum = GetRegisterTypeEnum(sRegisterType);       // enum for the register data type
                            int iRegisterSize = GetRegisterTypeSize(sRegisterType);                            //size of data
                            // String types report size 255 from GetRegisterTypeSize, which stands
                            // for the value's own length. For example, "ABC" gives size 3 and
                            // three data bytes with no terminator.
                            if (iRegisterSize == 255)
                            {
                                iRegisterSize = sRegisterValue.Length;
                            }
                            // Unsupported types write nothing and are not counted, so the stored
                            // count matches the number of records in the file.
                            if (GetRegisterTypeSupported(sRegisterType))
                            {
                                ConfigDebugOut("Register ID = " + sRegisterID + " - [" + sRegisterName + "]");
                                // A record is the ID (U16), the type number (U16), the size (U8),
                                // a zero byte, then the value. For example, a U16 register 15
                                // holding 300 in big-endian gives 00 0F 00 06 02 00 01 2C.
                                WriteConfigU16((ushort)iRegisterID, iEndian);

                                ConfigDebugOut("Register Type Enum = " + iRegisterTypeEnum.ToString() + " - [" + sRegisterType + "]");
                                WriteConfigU16((ushort)iRegisterTypeEnum, iEndian);

                                ConfigDebugOut("Register Size = " + iRegisterSize.ToString());
                                WriteConfigU8((byte)iRegisterSize);

                                ConfigDebugOut("Register Reserved = 0");
                                WriteConfigU8(0);

                                // A size of zero, such as an empty string, writes no value bytes
                                // after the record head.
                                if (iRegisterSize > 0)
                                {
                                    if (sRegisterEnumID == "~none~")
                                    {
                                        ConfigDebugOut("Register Value = " + sRegisterValue);
                                    }
                                    else
                                    {
                                        ConfigDebugOut("Register Value = " + sRegisterValue + " - enum [" + sRegisterEnumText+ "]");
                                    }
                                    WriteConfigValue(sRegisterValue, sRegisterType, iEndian);
                                }
                                ConfigDebugOut("");
                                iModuleRegisterCount++;
                            }
                            else
                            {
                                DebugOut("RegType Not Supported = " + sRegisterType);
                            }

                        }
                    }

                    // The CRC is captured before the patch below, because writing the count and
                    // CRC also passes through crc.
                    ushort config_crc = this.crc;

                    //return to record #22 = register count, crc
                    SeekConfigPosition(22);							// DO NOT CHANGE - Used by Module Code 
                    ConfigDebugOut("Register Count = " + iModuleRegisterCount.ToString());
                    WriteConfigU16((ushort)iModuleRegisterCount, iEndian);		// DO NOT CHANGE - Used by Module Code

                    ConfigDebugOut("Register Data CRC = 0x" + config_crc.ToString("X4"));
                    WriteConfigU16(config_crc, iEndian);				// DO NOT CHANGE - Used by Module Code

                    CloseConfigFile();
                }
            }
            catch (Exception e)
            {
                // A value that does not parse ends the whole compile. The message names the last
                // register's key and value, the open file is closed, and modules after it are not
                // written.
                ShowError("Compile Configuration XML Error : " + e.Message + " RegisterID = " + sRegisterKey + " RegisterValue = " + sLastRegisterValue);
                if (streamConfigFile != null)
                {
                    CloseConfigFile();
                }
            }
        }

        /// <summary>
        /// Unknown type names give 255. GetRegisterTypeSupported keeps such registers out of the
        /// file before this number is used.
        /// </summary>
        public int GetRegisterTypeEnum(string sRegType)
        {
            int iRegType = 255;
            switch (sRegType)
            {
                case MR_TYPE_BOOL: { iRegType = MR_TYPE_BOOL_ENUM; break; }
                case MR_TYPE_ENUMSINGLE: { iRegType = MR_TYPE_ENUMSINGLE_ENUM; break; }
                case MR_TYPE_ENUMMULTI: { iRegType = MR_TYPE_ENUMMULTI_ENUM; break; }
                case MR_TYPE_U8: { iRegType = MR_TYPE_U8_ENUM; break; }
                case MR_TYPE_S8: { iRegType = MR_TYPE_S8_ENUM; break; }
                case MR_TYPE_U16: { iRegType = MR_TYPE_U16_ENUM; break; }
                case MR_TYPE_S16: { iRegType = MR_TYPE_S16_ENUM; break; }
                case MR_TYPE_U32: { iRegType = MR_TYPE_U32_ENUM; break; }
                case MR_TYPE_S32: { iRegType = MR_TYPE_S32_ENUM; break; }
                case MR_TYPE_F32: { iRegType = MR_TYPE_F32_ENUM; break; }
                case MR_TYPE_STRING: { iRegType = MR_TYPE_STRING_ENUM; break; }
                case MR_TYPE_LABELVALUE: { iRegType = MR_TYPE_LABELVALUE_ENUM; break; }
                case MR_TYPE_SAFETYPACKAGE: { iRegType = MR_TYPE_SAFETYPACKAGE_ENUM; break; }
            }
            return iRegType;
        }

        /// <summary>
        /// Fixed sizes are in bytes. 255 marks the variable-length string types, and unknown names
        /// give 0.
        /// </summary>
        public int GetRegisterTypeSize(string sRegType)
        {
            int iRegSize = 0;
            switch (sRegType)
            {
                case MR_TYPE_BOOL: { iRegSize = 1; break; }
                case MR_TYPE_ENUMSINGLE: { iRegSize = 2; break; }
                case MR_TYPE_ENUMMULTI: { iRegSize = 2; break; }
                case MR_TYPE_U8: { iRegSize = 1; break; }
                case MR_TYPE_S8: { iRegSize = 1; break; }
                case MR_TYPE_U16: { iRegSize = 2; break; }
                case MR_TYPE_S16: { iRegSize = 2; break; }
                case MR_TYPE_U32: { iRegSize = 4; break; }
                case MR_TYPE_S32: { iRegSize = 4; break; }
                case MR_TYPE_F32: { iRegSize = 4; break; }
                case MR_TYPE_STRING: { iRegSize = 255; break; }
                case MR_TYPE_LABELVALUE: { iRegSize = 255; break; }
                case MR_TYPE_SAFETYPACKAGE: { iRegSize = 20; break; }

            }
            return iRegSize;
        }

        /// <summary>
        /// Every listed type except safety package is supported. Unknown names are not.
        /// </summary>
        public bool GetRegisterTypeSupported(string sRegType)
        {
            bool bRegTypeSupported = false;
            switch (sRegType)
            {
                case MR_TYPE_BOOL: { bRegTypeSupported = true; break; }
                case MR_TYPE_ENUMSINGLE: { bRegTypeSupported = true; break; }
                case MR_TYPE_ENUMMULTI: { bRegTypeSupported = true; break; }
                case MR_TYPE_U8: { bRegTypeSupported = true; break; }
                case MR_TYPE_S8: { bRegTypeSupported = true; break; }
                case MR_TYPE_U16: { bRegTypeSupported = true; break; }
                case MR_TYPE_S16: { bRegTypeSupported = true; break; }
                case MR_TYPE_U32: { bRegTypeSupported = true; break; }
                case MR_TYPE_S32: { bRegTypeSupported = true; break; }
                case MR_TYPE_F32: { bRegTypeSupported = true; break; }
                case MR_TYPE_STRING: { bRegTypeSupported = true; break; }
                case MR_TYPE_LABELVALUE: { bRegTypeSupported = true; break; }
                case MR_TYPE_SAFETYPACKAGE: { bRegTypeSupported = false; break; }
            }
            return bRegTypeSupported;
        }

        /********************************************************************/
        /* Config File Utility Routines                                                      */
        /********************************************************************/

        private void ConfigDebugOut(string sText)
        {
            // Opened, appended to and closed for every line, like the compile log.
            using (StreamWriter sw = new StreamWriter(sConfigDebugFileName, true))
            {
                sw.WriteLine(sText);
            }
        }

        private void ConfigDebugOutCreate(string ConfigDebugFileName)
        {
            sConfigDebugFileName = ConfigDebugFileName;
            // Truncates the listing for the module about to be compiled and remembers its path for
            // ConfigDebugOut.
            using (StreamWriter sw = new StreamWriter(sConfigDebugFileName, false))
            {
                sw.WriteLine("");
            }
        }

        public void OpenConfigFile(string sConfigFileName)
        {
            try
            {
                // FileMode.Create truncates an existing file. An open failure is reported, and the
                // writes that follow throw into the compile's catch.
                streamConfigFile = (new FileStream(sConfigFileName, System.IO.FileMode.Create, FileAccess.Write));
            }
            catch (Exception e)
            {
                ShowError("OpenConfigFile Error : " + e.Message);
            }
        }

        public void CloseConfigFile()
        {
            streamConfigFile.Close();
        }

        public void SeekConfigPosition(int Position)
        {
            // Moves the stream position. Writes after this overwrite bytes in place instead of
            // extending the file, and the address column follows the new position.
            streamConfigFile.Seek(Position, System.IO.SeekOrigin.Begin);
            iConfigAddress = Position;
        }

        public void WriteConfigValue(string sRegisterValue, string sRegisterType, int iEndianess)
        {
            // Values are parsed with Convert; F32 values take '.' as the decimal point in any
            // culture, as ConfigForm's ValidateData reads them. A value that does not parse or
            // does not fit the type throws, which ends the whole compile in
            // CompileConfigurationFiles' catch. The message there names the register key and the
            // value.
            switch (sRegisterType)
            {
                case MR_TYPE_BOOL:
                    {
                        byte byteValue = Convert.ToByte(sRegisterValue);
                        WriteConfigU8(byteValue);
                        break;
                    }
                case MR_TYPE_U8:
                    {
                        byte byteValue = Convert.ToByte(sRegisterValue);
                        WriteConfigU8(byteValue);
                        break;
                    }
                case MR_TYPE_S8:
                    {
                        // The signed value is cast to its two's-complement byte. For example, -1
                        // is written as FF.
                        byte byteValue = (byte)Convert.ToSByte(sRegisterValue);
                        WriteConfigU8(byteValue);
                        break;
                    }
                case MR_TYPE_ENUMSINGLE:
                    {
                        // Enumerated registers are stored as unsigned 16-bit numbers, in the same
                        // format as U16.
                        UInt16 intValue = Convert.ToUInt16(sRegisterValue);
                        WriteConfigU16(intValue, iEndianess);
                        break;
                    }
                case MR_TYPE_ENUMMULTI:
                    {
                        UInt16 intValue = Convert.ToUInt16(sRegisterValue);
                        WriteConfigU16(intValue, iEndianess);
                        break;
                    }
                case MR_TYPE_U16:
                    {
                        UInt16 intValue = Convert.ToUInt16(sRegisterValue);
                        WriteConfigU16(intValue, iEndianess);
                        break;
                    }
                case MR_TYPE_S16:
                    {
                        Int16 intValue = Convert.ToInt16(sRegisterValue);
                        WriteConfigS16(intValue, iEndianess);
                        break;
                    }
                case MR_TYPE_U32:
                    {
                        UInt32 intValue = Convert.ToUInt32(sRegisterValue);
                        WriteConfigU32(intValue, iEndianess);
                        break;
                    }
                case MR_TYPE_S32:
                    {
                        Int32 intValue = Convert.ToInt32(sRegisterValue);
                        WriteConfigS32(intValue, iEndianess);
                        break;
                    }
                case MR_TYPE_F32:
                    {
                        float fValue = Convert.ToSingle(sRegisterValue, System.Globalization.CultureInfo.InvariantCulture);
                        WriteConfigF32(fValue, iEndianess);
                        break;
                    }
                case MR_TYPE_STRING:
                    {
                        WriteConfigString(sRegisterValue);
                        break;
                    }
                case MR_TYPE_LABELVALUE:
                    {
                        WriteConfigString(sRegisterValue);
                        break;
                    }
                case MR_TYPE_SAFETYPACKAGE:
                    {
                        byte byteValue = Convert.ToByte(sRegisterValue);
                        WriteConfigU8(byteValue);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        public void WriteConfigU8(byte byteValue)
        {
            // One byte goes to the file, into the CRC and onto one listing line with its address.
            streamConfigFile.WriteByte(byteValue);
            crc = Crc16Calc.ComputeChecksum(byteValue, crc);
            ConfigDebugOut(iConfigAddress.ToString("X4") + ": " + byteValue.ToString("X2"));
            iConfigAddress++;
        }
        public void WriteConfigU16(ushort ushortValue, int iEndianess)
        {
            // BitConverter gives the bytes in host order, low byte first on little-endian hosts.
            // Big-endian output writes data[1] first. For example, 0x1234 is written as 12 34
            // big-endian and 34 12 little-endian, and the CRC takes the bytes in the order
            // written.
            byte[] data = BitConverter.GetBytes(ushortValue);
            if (iEndianess == ENDIAN_BIG)
            {
                streamConfigFile.WriteByte(data[1]);
                streamConfigFile.WriteByte(data[0]);
                crc = Crc16Calc.ComputeChecksum(data[1], crc);
                crc = Crc16Calc.ComputeChecksum(data[0], crc);
                ConfigDebugOut(iConfigAddress.ToString("X4") + ": " + data[1].ToString("X2") + " " + data[0].ToString("X2"));
                iConfigAddress += 2;
            }
            else
            {
                streamConfigFile.WriteByte(data[0]);
                streamConfigFile.WriteByte(data[1]);
                crc = Crc16Calc.ComputeChecksum(data[0], crc);
                crc = Crc16Calc.ComputeChecksum(data[1], crc);
                ConfigDebugOut(iConfigAddress.ToString("X4") + ": " + data[0].ToString("X2") + " " + data[1].ToString("X2"));
                iConfigAddress += 2;
            }
        }
        public void WriteConfigS16(Int16 shortValue, int iEndianess)
        {
            // Same byte handling as WriteConfigU16, applied to the two's-complement bytes. For
            // example, -2 is written as FF FE big-endian.
            byte[] data = BitConverter.GetBytes(shortValue);
            if (iEndianess == ENDIAN_BIG)
            {
                streamConfigFile.WriteByte(data[1]);
                streamConfigFile.WriteByte(data[0]);
                crc = Crc16Calc.ComputeChecksum(data[1], crc);
                crc = Crc16Calc.ComputeChecksum(data[0], crc);
                ConfigDebugOut(iConfigAddress.ToString("X4") + ": " + data[1].ToString("X2") + " " + data[0].ToString("X2"));
                iConfigAddress += 2;
            }
            else
            {
                streamConfigFile.WriteByte(data[0]);
                streamConfigFile.WriteByte(data[1]);
                crc = Crc16Calc.ComputeChecksum(data[0], crc);
                crc = Crc16Calc.ComputeChecksum(data[1], crc);
                ConfigDebugOut(iConfigAddress.ToString("X4") + ": " + data[0].ToString("X2") + " " + data[1].ToString("X2"));
                iConfigAddress += 2;
            }
        }
        public void WriteConfigU32(uint uintValue, int iEndianess)
        {
            // Big-endian output writes data[3] down to data[0]. For example, 0x01020304 is written
            // as 01 02 03 04 big-endian and 04 03 02 01 little-endian.
            byte[] data = BitConverter.GetBytes(uintValue);
            if (iEndianess == ENDIAN_BIG)
            {
                streamConfigFile.WriteByte(data[3]);
                streamConfigFile.WriteByte(data[2]);
                streamConfigFile.WriteByte(data[1]);
                streamConfigFile.WriteByte(data[0]);
                crc = Crc16Calc.ComputeChecksum(data[3], crc);
                crc = Crc16Calc.ComputeChecksum(data[2], crc);
                crc = Crc16Calc.ComputeChecksum(data[1], crc);
                crc = Crc16Calc.ComputeChecksum(data[0], crc);
                ConfigDebugOut(iConfigAddress.ToString("X4") + ": " + data[3].ToString("X2") + " " + data[2].ToString("X2") + " " + data[1].ToString("X2") + " " + data[0].ToString("X2"));
                iConfigAddress += 4;
            }
            else
            {
                streamConfigFile.WriteByte(data[0]);
                streamConfigFile.WriteByte(data[1]);
                streamConfigFile.WriteByte(data[2]);
                streamConfigFile.WriteByte(data[3]);
                crc = Crc16Calc.ComputeChecksum(data[0], crc);
                crc = Crc16Calc.ComputeChecksum(data[1], crc);
                crc = Crc16Calc.ComputeChecksum(data[2], crc);
                crc = Crc16Calc.ComputeChecksum(data[3], crc);
                ConfigDebugOut(iConfigAddress.ToString("X4") + ": " + data[0].ToString("X2") + " " + data[1].ToString("X2") + " " + data[2].ToString("X2") + " " + data[3].ToString("X2"));
                iConfigAddress += 4;
            }
        }
        public void WriteConfigS32(Int32 intValue, int iEndianess)
        {
            // Same byte order handling as WriteConfigU32, applied to the two's-complement bytes.
            byte[] data = BitConverter.GetBytes(intValue);
            if (iEndianess == ENDIAN_BIG)
            {
                streamConfigFile.WriteByte(data[3]);
                streamConfigFile.WriteByte(data[2]);
                streamConfigFile.WriteByte(data[1]);
                streamConfigFile.WriteByte(data[0]);
                crc = Crc16Calc.ComputeChecksum(data[3], crc);
                crc = Crc16Calc.ComputeChecksum(data[2], crc);
                crc = Crc16Calc.ComputeChecksum(data[1], crc);
                crc = Crc16Calc.ComputeChecksum(data[0], crc);
                ConfigDebugOut(iConfigAddress.ToString("X4") + ": " + data[3].ToString("X2") + " " + data[2].ToString("X2") + " " + data[1].ToString("X2") + " " + data[0].ToString("X2"));
                iConfigAddress += 4;
            }
            else
            {
                streamConfigFile.WriteByte(data[0]);
                streamConfigFile.WriteByte(data[1]);
                streamConfigFile.WriteByte(data[2]);
                streamConfigFile.WriteByte(data[3]);
                crc = Crc16Calc.ComputeChecksum(data[0], crc);
                crc = Crc16Calc.ComputeChecksum(data[1], crc);
                crc = Crc16Calc.ComputeChecksum(data[2], crc);
                crc = Crc16Calc.ComputeChecksum(data[3], crc);
                ConfigDebugOut(iConfigAddress.ToString("X4") + ": " + data[0].ToString("X2") + " " + data[1].ToString("X2") + " " + data[2].ToString("X2") + " " + data[3].ToString("X2"));
                iConfigAddress += 4;
            }
        }
        public void WriteConfigF32(float fValue, int iEndianess)
        {
            // The four bytes of the single-precision value are reordered the same way as a 32-bit
            // integer. For example, 1.0 is written as 3F 80 00 00 big-endian.
            byte[] data = BitConverter.GetBytes(fValue);
            if (iEndianess == ENDIAN_BIG)
            {
                streamConfigFile.WriteByte(data[3]);
                streamConfigFile.WriteByte(data[2]);
                streamConfigFile.WriteByte(data[1]);
                streamConfigFile.WriteByte(data[0]);
                crc = Crc16Calc.ComputeChecksum(data[3], crc);
                crc = Crc16Calc.ComputeChecksum(data[2], crc);
                crc = Crc16Calc.ComputeChecksum(data[1], crc);
                crc = Crc16Calc.ComputeChecksum(data[0], crc);
                ConfigDebugOut(iConfigAddress.ToString("X4") + ": " + data[3].ToString("X2") + " " + data[2].ToString("X2") + " " + data[1].ToString("X2") + " " + data[0].ToString("X2"));
                iConfigAddress += 4;
            }
            else
            {
                streamConfigFile.WriteByte(data[0]);
                streamConfigFile.WriteByte(data[1]);
                streamConfigFile.WriteByte(data[2]);
                streamConfigFile.WriteByte(data[3]);
                crc = Crc16Calc.ComputeChecksum(data[0], crc);
                crc = Crc16Calc.ComputeChecksum(data[1], crc);
                crc = Crc16Calc.ComputeChecksum(data[2], crc);
                crc = Crc16Calc.ComputeChecksum(data[3], crc);
                ConfigDebugOut(iConfigAddress.ToString("X4") + ": " + data[0].ToString("X2") + " " + data[1].ToString("X2") + " " + data[2].ToString("X2") + " " + data[3].ToString("X2"));
                iConfigAddress += 4;
            }
        }
        public void WriteConfigString(string sValue)
        {
            // ASCII encoding turns each character into one byte, so the byte count equals the
            // string length the compiler stored as the record size. Characters outside ASCII come
            // out as '?'.
            System.Text.ASCIIEncoding encoder = new System.Text.ASCIIEncoding();
            byte[] data = encoder.GetBytes(sValue);
            string sHexString = iConfigAddress.ToString("X4") + ": ";
            for (int i = 0; i < data.Length; i++)
            {
                streamConfigFile.WriteByte(data[i]);
                crc = Crc16Calc.ComputeChecksum(data[i], crc);
                sHexString = sHexString + data[i].ToString("X2") + " ";
            }
            ConfigDebugOut(sHexString);
            iConfigAddress += data.Length;
        }
        /// <summary>
        /// Writes exactly iMaxStringLength bytes: longer text is cut and shorter text is padded
        /// with zeros. For example, "ABC" with width 20 gives 41 42 43 and seventeen 00 bytes. The
        /// address column advances by the full width.
        /// </summary>
        public void WriteConfigStringFixed(string sValue, int iMaxStringLength)
        {
            System.Text.ASCIIEncoding encoder = new System.Text.ASCIIEncoding();
            byte[] data = encoder.GetBytes(sValue);
            int iStringLength = data.Length;
            if (iStringLength > iMaxStringLength)
            {
                iStringLength = iMaxStringLength;
            }
            string sHexString = iConfigAddress.ToString("X4") + ": ";
            for (int i = 0; i < iStringLength; i++)
            {
                streamConfigFile.WriteByte(data[i]);
                crc = Crc16Calc.ComputeChecksum(data[i], crc);
                sHexString = sHexString + data[i].ToString("X2") + " ";
            }
            if (iStringLength < iMaxStringLength)
            {
                for (int i = 0; i < (iMaxStringLength - iStringLength); i++)
                {
                    streamConfigFile.WriteByte(0);
                    crc = Crc16Calc.ComputeChecksum(0, crc);
                    sHexString += "00 ";
                }
            }
            ConfigDebugOut(sHexString);
            iConfigAddress += iMaxStringLength;
        }
    }
}
