using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Reflection;

namespace SlateNetworkVisibility
{
    public partial class fMain : Form
    {
        // Program DEBUG Mode
        public bool bCommandLine = false;
        public bool bCommandLineError = false;
        public bool bDebugOn = false;
        public bool bNetworkVisibilityDocExists = false;
        public static string sNetworkVisibilityToolVersion = "0.30";
        public static string sNetworkVisibilityToolVersionDate = "10-22-15";

        // AX Tool build version
        public string sAXToolVersion = "~unknown~";
        public string sVersion = "   [Version " + sNetworkVisibilityToolVersion + " " + sNetworkVisibilityToolVersionDate + "]";
        public string sCompilerVersion = "unknown";

        public string sExecutionPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        // Station and device info from SlateDeviceInfo.xml file created by AX ITool
        public string sStationName = "";
        public string sDeviceName = "";
        public string sDevicePath = "";
        public string sStationPath = "";
        public string sDatabasePath = "";

        // XML File Names
        public string sVersionInfoDocXML = "Version.xml";
        public string sDeviceInfoDocXML = "SlateDeviceInfo.xml";
        public string sNetworkVisibilityDocName = "SlateNetworkVisibility.xml";
        public string sNetworkVisibilityBACnetDocName = "SlateNetworkConfigBACnet.xml";
        public string sNetworkVisibilityModbusDocName = "SlateNetworkConfigModbus.xml";
        public string sModuleRegisterDocName = "SlateModReg.xml";
        public string sCompileOutputText = "SlateCompile.txt";        
        public string sBACnetObjectsDocName = "SlateBACnetObjects.xml";
        public string sModbusRegistersDocName = "SlateModbusRegisters.xml";
        public string sModuleBindingsDocXML = "modulebindings.xml";
        public string sBlockMapDocXML = "SlatePreCompileBlockIOMap.xml";
        public string sSelectedModuleDocXML = "modules.xml";
        public string sModuleTypesDocXML = "SlateModuleList.xml";
        public string sEnumTypesDocXML = "SlateEnums.xml";

        // AX Universal Tool XML document/node stuctures
        public XmlDocument xmlSlateModuleTypeListDoc = new XmlDocument(); 
        public XmlDocument xmlSlateModuleListDoc = new XmlDocument(); 
        public XmlDocument xmlSlateModuleDoc = new XmlDocument(); 
        public XmlDocument xmlSlateEnumDoc = new XmlDocument(); 
        public Dictionary<string, string> ModuleTypeFileNames = new Dictionary<string, string>();

        // Module register data types table
        public string MR_TYPE_BOOL = "bool";
        public int MR_TYPE_BOOL_ENUM = 1;
        public string MR_TYPE_ENUMSINGLE = "EnumSingle";
        public int MR_TYPE_ENUMSINGLE_ENUM = 2;
        public string MR_TYPE_ENUMMULTI = "EnumMulti";
        public int MR_TYPE_ENUMMULTI_ENUM = 3;
        public string MR_TYPE_U8 = "U8";
        public int MR_TYPE_U8_ENUM = 4;
        public string MR_TYPE_S8 = "S8";
        public int MR_TYPE_S8_ENUM = 5;
        public string MR_TYPE_U16 = "U16";
        public int MR_TYPE_U16_ENUM = 6;
        public string MR_TYPE_S16 = "S16";
        public int MR_TYPE_S16_ENUM = 7;
        public string MR_TYPE_U32 = "U32";
        public int MR_TYPE_U32_ENUM = 8;
        public string MR_TYPE_S32 = "S32";
        public int MR_TYPE_S32_ENUM = 9;
        public string MR_TYPE_F32 = "F32";
        public int MR_TYPE_F32_ENUM = 12;
        public string MR_TYPE_STRING = "String";
        public int MR_TYPE_STRING_ENUM = 14;
        public string MR_TYPE_LABELVALUE = "UTF8";
        public int MR_TYPE_LABELVALUE_ENUM = 15;
        public string MR_TYPE_SAFETYPACKAGE = "SafetyPackage";
        public int MR_TYPE_SAFETYPACKAGE_ENUM = 17;


        // Module Register Data Resouce Flags
        public int MR_FLAG_INVISIBLE = 0x8000;
        public int MR_FLAG_SHARED = 0x4000;
        public int MR_FLAG_NV = 0x0080;
        public int MR_FLAG_CFG = 0x0040;
        public int MR_FLAG_VERIFIED = 0x0020;
        public int MR_FLAG_OUT_ONLY = 0x0008;
        public int MR_FLAG_READ_ONLY = 0x0004;
        public int MR_FLAG_PUBLISHED = 0x0002;
        public int MR_FLAG_FBE_USED = 0x0001;

        // BACnet object types
        public int BACNET_TYPE_AI = 0;
        public int BACNET_TYPE_AO = 1;
        public int BACNET_TYPE_AV = 2;
        public int BACNET_TYPE_BI = 3;
        public int BACNET_TYPE_BO = 4;
        public int BACNET_TYPE_BV = 5;
        public int BACNET_TYPE_DEVICE = 8;
        public int BACNET_TYPE_MV = 19;
        public int BACNET_TYPE_SV = 40;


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

        public class ModuleData
        {
            public int iModuleNumber;

            public string sModuleID = "";
            public string sModuleName = "";
            public string sModuleDescription = "";
            public string sModuleType = "";
            public string sModuleOption = "";
            public string sModuleUUID = "";
        }


        public class ModuleRegisterData
        {
            public int iObjectID;
            public int iModuleNumber;
            public int iRegisterNumber;

            public string sObjectName = "";
            public string sObjectBACnetType = "";
            public string sObjectResource = "";
            
            public string sModuleUUID = "";
            public string sDataType = "";
            public string sUnits = "";
            public string sSize = "";
            public string sAccess = "";
            public string sFlags = "";
            public string sVisibilityFlags = "";

            public string sName = "";
            public string sSymbName = "";
            public string sCategory = "";
            public string sCategorySort = "";
            public string sDescription = "";
            public string sIOtype = "";
            public string sHidden = "";
            public string sReadOnly = "";
            public string sPassword = "";
            public string sRangeMin = "";
            public string sRangeMax = "";
            public string sSetting = "";
            public string sEnumType = "";
            public string sEnumCount = "";
        }

        public class ModuleFeatureData
        {
            public bool bFeatureIsRegister; 
            public string sFeatureID = "";
            public string sFeatureType = "";
            public string sFeatureDescription = "";
            public string sFeatureUnits = "";
            public string sFeatureResources = "";
            public string sFeatureRegister = "";
            public string sFeatureRegEngIn = "";
            public string sFeatureRegEngOut = "";
            public string sFeatureRegRelinquish = "";
            public string sFeatureRegWiresheetPriority = "";
            public string sFeatureRegWiresheetDataOut = "";
            public string sFeatureRegCloudPriority = "";
            public string sFeatureRegCloudDataOut = "";            
        }


        public class BlockBindingData
        {
            public string sBlockUUID = "";
            public string sModuleUUID = "";
            public string sModuleType = "";
            public string sBlockModRegFeatureID = "";
            public string sBlockModRegFeatureTypeID = "";
            public string sBlockRegisterRelinquish = "0";
            public string sBlockRegisterPriorityWireSheet = "0";
            public string sBlockRegisterPriorityCloud = "0";
            public string sBlockRegisterPriorityData = "0";            
        }

        public class WiresheetBlockData
        {
            public string sBlockName = "";
            public string sBlockType = "";
            public string sBlockUnits = "";
            public string sBlockUUID = "";
            public string sBlockBACnetType = "0";
            public string sBlockPriorityValue = "12";
            public string sBlockRelinquishValue = "0";
        }

        // Module selection data lists
        public List<ModuleData> listSelectedModuleData = new List<ModuleData>();
        public Dictionary<string, int> dictSelectedModuleData = new Dictionary<string, int>();
        public Dictionary<int, int> dictSelectedModuleDatabyNumber = new Dictionary<int, int>();
        public int iSelectedModuleCount = 0;

        // Module types information lists
        public List<ModuleTypeData> listModuleTypes = new List<ModuleTypeData>();
        public Dictionary<string, int> dictModuleTypes = new Dictionary<string, int>();
        public int iModuleTypesCount = 0;

        // Module features information lists
        public List<ModuleFeatureData> listModuleFeatures = new List<ModuleFeatureData>();
        public Dictionary<string, int> dictModuleFeatures = new Dictionary<string, int>();
        public int iModuleFeaturesCount = 0;

        // Module Registers information list
        public List<ModuleRegisterData> listModuleRegister = new List<ModuleRegisterData>();
        public Dictionary<string, int> dictModuleRegister = new Dictionary<string, int>();
        public SortedDictionary<string, int> dictSortModuleRegister = new SortedDictionary<string, int>();
        public SortedDictionary<string, int> dictSortModuleRegisterModbus = new SortedDictionary<string, int>();
        public SortedDictionary<string, int> dictSortModuleRegisterModbus2 = new SortedDictionary<string, int>();
        public int iModuleRegisterCount = 0;

        // Data type and module info dictionaries
        public Dictionary<string, int> dictRegisterDataTypes = new Dictionary<string, int>();
        public Dictionary<string, int> dictModules = new Dictionary<string, int>();

        // Bound Block information lists
        public List<BlockBindingData> listBlockBindings = new List<BlockBindingData>();
        public Dictionary<string, int> dictBlockBindings = new Dictionary<string, int>();

        public List<WiresheetBlockData> listWiresheetBlocks = new List<WiresheetBlockData>();
        public Dictionary<string, int> dictWiresheetBlocks = new Dictionary<string, int>();
        public Dictionary<string, int> dictWiresheetIOBlocks = new Dictionary<string, int>();



        //#####################################################################################
        //
        // fMain() - main Display Form
        //
        //#####################################################################################
        public fMain()
        {
            // If program is run on the command line with '-compile', compile the
            // network visibility files, report the result on standard error, then exit.


            string[] arguments = Environment.GetCommandLineArgs();

            if (arguments.Length > 1)
            {

                if (arguments[1] == "-compile")
                {
                    // Command is 'SlateNetworkVisibility.exe" -compile"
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
                }
                else
                {

                    Environment.Exit(2);    // unsupported Command

                }
            }
            
            InitializeComponent();
            StartPosition = FormStartPosition.CenterScreen;
            this.Text = "SLATE Network Visibility Program" + sVersion;           
        }


        //#####################################################################################
        //
        // buttonRegisterVisibility_Click()
        //
        //#####################################################################################
        private void buttonRegisterVisibility_Click(object sender, EventArgs e)
        {
            TopMost = false;
            fVisibility fVisibility = new fVisibility();
            fVisibility.fMainForm = this;
            fVisibility.StartPosition = FormStartPosition.CenterParent;
            this.Visible = false;
            fVisibility.ShowDialog();
            this.Visible = true;
        }


        //#####################################################################################
        //
        // buttonBACnet_Click()
        //
        //#####################################################################################
        private void buttonBACnet_Click(object sender, EventArgs e)
        {
            TopMost = false;
            fBACnet fBACnet = new fBACnet();
            fBACnet.fMainForm = this;
            fBACnet.StartPosition = FormStartPosition.CenterParent;
            this.Visible = false;
            fBACnet.ShowDialog();
            this.Visible = true;
        }


        //#####################################################################################
        //
        // buttonModBus_Click()
        //
        //#####################################################################################
        private void buttonModBus_Click(object sender, EventArgs e)
        {

            TopMost = false;
            fModBus fModBus = new fModBus();
            fModBus.fMainForm = this;
            fModBus.StartPosition = FormStartPosition.CenterParent;
            this.Visible = false;
            fModBus.ShowDialog();
            this.Visible = true;

        }


        //#####################################################################################
        //
        // buttonClose_Click()
        //
        //#####################################################################################
        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }


        //#####################################################################################
        //
        // buttonCompile_Click()
        //
        //#####################################################################################
        private void buttonCompile_Click(object sender, EventArgs e)
        {

            CommandLineCompile();

        }


        //#####################################################################################
        //
        // isDebugMode() - Check to see if we are running in DEBUG mode.
        //
        //#####################################################################################
        public static bool isDebugMode()
        {
            bool isInDebugMode = false;
#if DEBUG
            isInDebugMode = true;
#endif
            return isInDebugMode;
        }



        //#####################################################################################
        //
        // fMain_Load() - 
        //
        //#####################################################################################
        private void fMain_Load(object sender, EventArgs e)
        {
            TopMost = true;


            buttonCompile.Visible = false;


            if (isDebugMode())
            {
                buttonCompile.Visible = true;
            }

            if (!ReadDeviceInfoXML())
            {
                ShowError("No Device Information File");
                return;
            }
            if (File.Exists(sDevicePath + "SlateNetworkVisibilityBACnet.xml"))
            {
                File.Delete(sDevicePath + "SlateNetworkVisibilityBACnet.xml");
            }
            if (File.Exists(sDevicePath + "SlateNetworkVisibilityModbus.xml"))
            {
                File.Delete(sDevicePath + "SlateNetworkVisibilityModbus.xml");
            }
            ReadAXToolVersionXML(); // need to know compiler version for correct symbolic names
                       
            if (!File.Exists(sDevicePath + sModuleRegisterDocName))
            {
                buttonRegisterVisibility.Enabled = false;
                buttonBACnet.Enabled = false;
                buttonModBus.Enabled = false;
                System.Windows.Forms.MessageBox.Show("Build System before configuring network visibility", "SLATE Network Visibility Error");
                Close();
                return;
            }

            // In mosted cases command line compile happens after the build system builds the
            // module info data.Therefore the modul selection data is in the modules.xml file. 
            if (!bCommandLine && !File.Exists(sDevicePath + sSelectedModuleDocXML))
            {
                System.Windows.Forms.MessageBox.Show("No Modules Selected. Select modules with 'Module Selection' button", "SLATE Mocule Configuration");
                Close();
            }

        }




        //#####################################################################################
        //
        // CommandLineCompile()
        //
        //#####################################################################################
        private void CommandLineCompile()
        {
            if (!ReadDeviceInfoXML())
            {                
                ShowError("No Device Information File");
                return;
            }
            if (File.Exists(sDevicePath + "SlateNetworkVisibilityBACnet.xml"))
            {
                File.Delete(sDevicePath + "SlateNetworkVisibilityBACnet.xml");
            }
            if (File.Exists(sDevicePath + "SlateNetworkVisibilityModbus.xml"))
            {
                File.Delete(sDevicePath + "SlateNetworkVisibilityModbus.xml");
            }
            CompileDebugOut("");
            CompileDebugOut("Slate Network Visibility Program Version " + sNetworkVisibilityToolVersion);
            CompileDebugOut("");
            CompileDebugOut("ReadDeviceInfoXML...");

            CompileDebugOut("ReadAXToolVersionXML...");
            ReadAXToolVersionXML(); // need to know compiler version for correct symbolic names


            CompileDebugOut("ReadSelectedModuleListXML...");
            ReadSelectedModuleListXML();

            CompileDebugOut("ReadModuleTypesListXML...");
            ReadModuleTypesListXML();

            CompileDebugOut("ReadModuleFeaturesXML...");
            ReadModuleFeaturesXML();            

            CompileDebugOut("ReadModuleRegisterListXML...");
            ReadModuleRegisterListXML();

            CompileDebugOut("ReadBlockBindingListXML...");
            ReadBlockBindingListXML();

            CompileDebugOut("ReadBlockMapListXML...");
            ReadBlockMapListXML();

            CompileDebugOut("ReadSlateEnumXML...");
            ReadSlateEnumXML();

            CompileDebugOut("CreateRegisterDataTypeTable...");
            CreateRegisterDataTypeTable();

            CompileDebugOut("AssignRegisterNumbers...");
            AssignObjectIDs();


            CompileDebugOut("AssignObjectProperties...");
            AssignObjectProperties();


            CompileDebugOut("LoadSlateNetworkVisibilityXML...");
            LoadSlateNetworkVisibilityXML();

            CompileDebugOut("LoadSlateNetworkVisibilityBACnetXML...");
            LoadSlateNetworkVisibilityBACnetXML();

            SortModRegList();
            WriteWebModRegXML();

            CompileDebugOut("WriteBACnetObjectListXML...");
            WriteBACnetObjectListXML();

            CompileDebugOut("LoadSlateNetworkVisibilityXML...");
            LoadSlateNetworkVisibilityXML();

            CompileDebugOut("LoadSlateNetworkVisibilityModbusXML...");
            LoadSlateNetworkVisibilityModbusXML();


            CompileDebugOut("AssignRegisterNumbers...");
            AssignRegisterNumbers();  // need to do this after reading modbus register XML

            CompileDebugOut("AssignObjectProperties...");
            AssignObjectProperties();  // need to do this after reading strings and modbus register XML

            SaveSlateNetworkVisibilityModbusXML();  // need to save after changes

            CompileDebugOut("WriteModbusRegisterListXML...");
            WriteModbusRegisterListXML();


            CompileDebugOut("");

        }



        //#####################################################################################
        //
        // ShowError() - 
        //
        //#####################################################################################
        public void ShowError(string sErrorText)
        {

            if (bCommandLine)
            {
                ErrorOut(sErrorText);
                bCommandLineError = true;
                return;
            }
            if (System.Windows.Forms.MessageBox.Show(sErrorText, "SLATE Compiler Error", System.Windows.Forms.MessageBoxButtons.AbortRetryIgnore) == System.Windows.Forms.DialogResult.Abort)
            {
                Close();
            }

        }



        //#####################################################################################
        //
        // ErrorOut() - write error line to Error file
        //
        //#####################################################################################
        private void ErrorOut(string sText)
        {
            CompileDebugOut("Error: " + sText);
        }



        //#####################################################################################
        //
        // StdOut() - write line to std file
        //
        //#####################################################################################
        private void StdOut(string sText)
        {
            Console.Error.WriteLine(sText);
        }



        //#####################################################################################
        //
        // CompileDebugOut()
        //
        //#####################################################################################
        void CompileDebugOut(string sText)
        {
            using (StreamWriter w = new StreamWriter(sDevicePath + sCompileOutputText, true))
            {
                w.WriteLine(sText);
            }
        }



        //#####################################################################################
        //
        // ReadDeviceInfoXML()
        //
        //#####################################################################################
        private bool ReadDeviceInfoXML()
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            XmlNode xmlNode;
            string sString;

            try
            {
                xmlDoc.Load(Path.Combine(sExecutionPath, sDeviceInfoDocXML));
                xmlNode = xmlDoc.DocumentElement;

                sStationName = xmlNode["station_name"].InnerText;
                sDeviceName = xmlNode["device_name"].InnerText;
                sDevicePath = xmlNode["device_path"].InnerText;
                sStationPath = xmlNode["station_path"].InnerText;
                sDatabasePath = xmlNode["database_path"].InnerText;
                return true;

            }
            catch (Exception x)
            {
                sString = x.Message;
                ShowError("Can't Read Device Info File, execute program from Niagara AX" + sString);
                return false;
            }

        }



        //#####################################################################################
        //
        // ReadAXToolVersionXML()
        //
        // File Version.xml is in \SlateToolsProduction\database folder
        //
        //#####################################################################################
        private bool ReadAXToolVersionXML()
        {

            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;

            XmlNode xmlNode;
            string sVersionDocument;

            try
            {
                xmlDocument.Load(sDatabasePath + sVersionInfoDocXML);
                xmlNode = xmlDocument.DocumentElement;

                sAXToolVersion = xmlNode["versionnumber"].InnerText;
                return true;
            }
            catch (Exception x)
            {
                sVersionDocument = x.Message;
                ShowError("ReadAXToolVersionXML " + sVersionDocument);
                return false;
            }

        }


        //#####################################################################################
        //
        // ReadSelectedModuleListXML()
        //
        //#####################################################################################
        private void ReadSelectedModuleListXML()
        {
            XmlDocument xmlModuleTypeListDoc = new XmlDocument();
            xmlModuleTypeListDoc.XmlResolver = null;

            listSelectedModuleData.Clear();
            dictSelectedModuleData.Clear();
            iSelectedModuleCount = 0;

            try
            {
                xmlModuleTypeListDoc.Load(sDevicePath + sSelectedModuleDocXML);

                XmlNodeList xmlModuleNodes = xmlModuleTypeListDoc.SelectNodes("/doc/module");
                foreach (XmlNode xmlnode in xmlModuleNodes)
                {
                    ModuleData OneModuleData = new ModuleData();

                    OneModuleData.iModuleNumber = System.Convert.ToInt32(xmlnode["number"].InnerText);
                    OneModuleData.sModuleID = "m" + xmlnode["number"].InnerText;
                    OneModuleData.sModuleName = xmlnode["name"].InnerText;
                    OneModuleData.sModuleDescription = xmlnode["description"].InnerText;
                    OneModuleData.sModuleType = xmlnode["type"].InnerText;
                    OneModuleData.sModuleOption = xmlnode["option"].InnerText;
                    OneModuleData.iModuleNumber = System.Convert.ToInt32(xmlnode["number"].InnerText);
                    OneModuleData.sModuleUUID = xmlnode["uuid"].InnerText;

                    listSelectedModuleData.Add(OneModuleData);
                    if (!dictSelectedModuleData.ContainsKey(OneModuleData.sModuleUUID))
                    { dictSelectedModuleData.Add(OneModuleData.sModuleUUID, iSelectedModuleCount); }
                    if (!dictSelectedModuleDatabyNumber.ContainsKey(OneModuleData.iModuleNumber))
                    { dictSelectedModuleDatabyNumber.Add(OneModuleData.iModuleNumber, iSelectedModuleCount); }
                    iSelectedModuleCount++;
                }

            }
            catch (Exception x)
            {
                string sMsg = x.Message;
                ShowError("No Modules Selected!" + sMsg);
                listSelectedModuleData.Clear();
                dictSelectedModuleData.Clear();
                iSelectedModuleCount = 0;
            }
            return;

        }




        //#####################################################################################
        //
        // ReadModuleTypesListXML()
        //
        //#####################################################################################
        private void ReadModuleTypesListXML()
        {
            XmlDocument xmlModuleTypeListDoc = new XmlDocument();
            xmlModuleTypeListDoc.XmlResolver = null;

            listModuleTypes.Clear();
            dictModuleTypes.Clear();
            iModuleTypesCount = 0;

            try
            {
                xmlModuleTypeListDoc.Load(sDatabasePath + sModuleTypesDocXML);

                XmlNodeList xmlModuleNodes = xmlModuleTypeListDoc.SelectNodes("/doc/data/module");
                foreach (XmlNode xmlnode in xmlModuleNodes)
                {
                    ModuleTypeData OneModuleTypeData = new ModuleTypeData();

                    OneModuleTypeData.sModuleName = xmlnode["name"].InnerText;
                    OneModuleTypeData.sModuleDescription = xmlnode["description"].InnerText;
                    OneModuleTypeData.sModuleIdentifier = xmlnode["identifier"].InnerText;
                    OneModuleTypeData.sModuleType = xmlnode["moduletype"].InnerText;
                    OneModuleTypeData.sModuleVersion = xmlnode["moduleversion"].InnerText;
                    OneModuleTypeData.sModuleRevision = xmlnode["modulerevision"].InnerText;
                    OneModuleTypeData.sModuleFileName = xmlnode["file"].InnerText;
                    OneModuleTypeData.sModuleStringsFileName = xmlnode["strings"].InnerText;
                    OneModuleTypeData.sModuleOSnumber = xmlnode["osnumber"].InnerText;

                    listModuleTypes.Add(OneModuleTypeData);
                    dictModuleTypes.Add(OneModuleTypeData.sModuleIdentifier, iModuleTypesCount++);
                }

            }
            catch (Exception x)
            {
                string sMsg = x.Message;
                ShowError("ReadModuleTypesListXML Error : " + sMsg);
                listModuleTypes.Clear();
                dictModuleTypes.Clear();
                iModuleTypesCount = 0;

            }
        }



        //#####################################################################################
        //
        // ReadModuleFeaturesXML()
        //
        //#####################################################################################
        private void ReadModuleFeaturesXML()
        {
            XmlDocument xmlModuleTypeListDoc = new XmlDocument();
            xmlModuleTypeListDoc.XmlResolver = null;

            listModuleFeatures.Clear();
            dictModuleFeatures.Clear();
            iModuleFeaturesCount = 0;

            try
            {
                for (int i = 0; i < listModuleTypes.Count; i++)
                {
                    string sModuleFile = listModuleTypes[i].sModuleFileName;
                    string sModuleIdentifier = listModuleTypes[i].sModuleIdentifier;

                    if (File.Exists(sDatabasePath + sModuleFile))
                    {
                        xmlModuleTypeListDoc.Load(sDatabasePath + sModuleFile);

                        XmlNodeList xmlModuleNodes = xmlModuleTypeListDoc.SelectNodes("/doc/data/feature");
                        foreach (XmlNode xmlnode in xmlModuleNodes)
                        {

                            ModuleFeatureData OneModuleFeatureData = new ModuleFeatureData();

                            OneModuleFeatureData.sFeatureID = xmlnode["id"].InnerText;
                            OneModuleFeatureData.sFeatureDescription = xmlnode["description"].InnerText;
                            OneModuleFeatureData.sFeatureType = xmlnode["type"].InnerText;
                            OneModuleFeatureData.sFeatureResources = xmlnode["type"].InnerText;
                            OneModuleFeatureData.sFeatureUnits = "0";

                            if (xmlnode["r_units"] != null)
                            { OneModuleFeatureData.sFeatureUnits = xmlnode["r_units"].InnerText; }

                            OneModuleFeatureData.sFeatureRegEngIn = "0";
                            if (xmlnode["r_eng_in"] != null)
                            { OneModuleFeatureData.sFeatureRegEngIn = xmlnode["r_eng_in"].InnerText; }

                            OneModuleFeatureData.sFeatureRegEngOut = "0";
                            if (xmlnode["r_eng_out"] != null)
                            { OneModuleFeatureData.sFeatureRegEngOut = xmlnode["r_eng_out"].InnerText; }

                            OneModuleFeatureData.sFeatureRegRelinquish = "0";
                            if (xmlnode["r_relinq_def"] != null)
                            { OneModuleFeatureData.sFeatureRegRelinquish = xmlnode["r_relinq_def"].InnerText; }

                            OneModuleFeatureData.sFeatureRegWiresheetPriority = "0";
                            if (xmlnode["r_ws_priority"] != null)
                            { OneModuleFeatureData.sFeatureRegWiresheetPriority = xmlnode["r_ws_priority"].InnerText; }

                            OneModuleFeatureData.sFeatureRegWiresheetDataOut = "0";
                            if (xmlnode["r_ws_data_out"] != null)
                            { OneModuleFeatureData.sFeatureRegWiresheetDataOut = xmlnode["r_ws_data_out"].InnerText; }

                            OneModuleFeatureData.sFeatureRegCloudPriority = "0";
                            if (xmlnode["r_c_priority"] != null)
                            { OneModuleFeatureData.sFeatureRegCloudPriority = xmlnode["r_c_priority"].InnerText; }

                            OneModuleFeatureData.sFeatureRegCloudDataOut = "0";
                            if (xmlnode["r_c_data_out"] != null)
                            { OneModuleFeatureData.sFeatureRegCloudDataOut = xmlnode["r_c_data_out"].InnerText; }

                            OneModuleFeatureData.bFeatureIsRegister = false;
                            if (OneModuleFeatureData.sFeatureID.StartsWith("r"))
                            { OneModuleFeatureData.bFeatureIsRegister = true; }

                            OneModuleFeatureData.sFeatureRegister = "0";
                            if (OneModuleFeatureData.bFeatureIsRegister)
                            {
                                OneModuleFeatureData.sFeatureRegister = OneModuleFeatureData.sFeatureID;
                            }
                            else
                            {
                                if (OneModuleFeatureData.sFeatureRegWiresheetDataOut != "0")
                                { OneModuleFeatureData.sFeatureRegister = OneModuleFeatureData.sFeatureRegWiresheetDataOut; }
                                else if (OneModuleFeatureData.sFeatureRegEngOut != "0")
                                { OneModuleFeatureData.sFeatureRegister = OneModuleFeatureData.sFeatureRegEngOut; }
                                else if (OneModuleFeatureData.sFeatureRegEngIn != "0")
                                { OneModuleFeatureData.sFeatureRegister = OneModuleFeatureData.sFeatureRegEngIn; }
                            }

                            listModuleFeatures.Add(OneModuleFeatureData);
                            string sKey = sModuleIdentifier + "$" + OneModuleFeatureData.sFeatureType + "$" + OneModuleFeatureData.sFeatureID;
                            dictModuleFeatures.Add(sKey, iModuleFeaturesCount++);

                        }
                    }
                }

            }
            catch (Exception x)
            {
                string sMsg = x.Message;
                ShowError("ReadModuleTypesListXML Error : " + sMsg);
                listModuleFeatures.Clear();
                dictModuleFeatures.Clear();
                iModuleFeaturesCount = 0;
            }
        }





        //#####################################################################################
        //
        // ReadModuleRegisterListXML()
        //
        //#####################################################################################
        public void ReadModuleRegisterListXML()
        {

            // Clear the old tables because this might be second call if user selects different module
            // from the one which was built into AX Tool.

            listModuleRegister.Clear();
            iModuleRegisterCount = 0;
            dictModules.Clear();
            dictModuleRegister.Clear();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(sDevicePath + sModuleRegisterDocName);


                XmlNodeList xmlModuleVersionList = xmlDoc.SelectNodes("/doc/version");
                foreach (XmlNode xmlregversion in xmlModuleVersionList)
                {
                    sCompilerVersion = xmlregversion["compiler_version"].InnerText;
                }








                XmlNodeList xmlModuleNodes = xmlDoc.SelectNodes("/doc/module");
                int iModuleCount = xmlModuleNodes.Count;

                foreach (XmlNode xmlmodulenode in xmlModuleNodes)
                {
                    XmlNode xmlModuleInfo = xmlmodulenode["module_info"];
                    string sModuleNumber = xmlModuleInfo["module_number"].InnerText;
                    string sModuleName = xmlModuleInfo["module_name"].InnerText;
                    string sModuleUUID = xmlModuleInfo["module_uuid"].InnerText;

                    XmlNodeList xmlRegisterCategoryNodes = xmlmodulenode.SelectNodes("category");
                    foreach (XmlNode xmlregistercategorynode in xmlRegisterCategoryNodes)
                    {
                        XmlNode xmlRegisterCategoryInfo = xmlregistercategorynode["category_info"];

                        string sCategory = xmlRegisterCategoryInfo["category_name"].InnerText;
                        string sCategorySort = xmlRegisterCategoryInfo["category_sort"].InnerText;

                        XmlNodeList xmlRegisterNodes = xmlregistercategorynode.SelectNodes("register");
                        foreach (XmlNode xmlregisternode in xmlRegisterNodes)
                        {
                            XmlNode xmlRegisterInfo = xmlregisternode["register_info"];

                            string sRegisterNumber = xmlRegisterInfo["register_number"].InnerText;

                            ModuleRegisterData OneModuleRegisterData = new ModuleRegisterData();

                            OneModuleRegisterData.iObjectID = 0;

                            OneModuleRegisterData.iModuleNumber = System.Convert.ToInt32(sModuleNumber.Substring(1));
                            OneModuleRegisterData.sModuleUUID = sModuleUUID;
                            OneModuleRegisterData.iRegisterNumber = System.Convert.ToInt32(sRegisterNumber.Substring(1));
                            OneModuleRegisterData.sName = xmlRegisterInfo["register_name"].InnerText;
                            OneModuleRegisterData.sSymbName = xmlRegisterInfo["register_symbname"].InnerText;
                            OneModuleRegisterData.sCategory = sCategory;
                            OneModuleRegisterData.sCategorySort = sCategorySort;
                            OneModuleRegisterData.sDescription = xmlRegisterInfo["register_description"].InnerText;
                            OneModuleRegisterData.sDataType = xmlRegisterInfo["register_datatype"].InnerText;
                            OneModuleRegisterData.sSize = xmlRegisterInfo["register_size"].InnerText;
                            OneModuleRegisterData.sAccess = xmlRegisterInfo["register_access"].InnerText;
                            OneModuleRegisterData.sFlags = xmlRegisterInfo["register_flags"].InnerText;
                            OneModuleRegisterData.sVisibilityFlags = xmlRegisterInfo["register_visibility_flags"].InnerText;
                            OneModuleRegisterData.sUnits = xmlRegisterInfo["register_units"].InnerText;
                            OneModuleRegisterData.sIOtype = xmlRegisterInfo["register_io_type"].InnerText;
                            OneModuleRegisterData.sRangeMin = xmlRegisterInfo["register_min_value"].InnerText;
                            OneModuleRegisterData.sRangeMax = xmlRegisterInfo["register_max_value"].InnerText;
                            OneModuleRegisterData.sEnumType = xmlRegisterInfo["register_enum_type"].InnerText;
                            OneModuleRegisterData.sEnumCount = xmlRegisterInfo["register_enum_count"].InnerText;

                            // Added 10-08-15
                            // Only module 1 registers 1000 to 1999 stay visible,
                            // all other module registers are hidden
                            if (OneModuleRegisterData.iModuleNumber != 1 ||
                                OneModuleRegisterData.iRegisterNumber < 1000 || OneModuleRegisterData.iRegisterNumber >= 2000)
                            {
                                OneModuleRegisterData.sHidden = "Hidden";
                            }


                            listModuleRegister.Add(OneModuleRegisterData);


                            string sKey = OneModuleRegisterData.sModuleUUID + "$" + OneModuleRegisterData.sName  + "$" + OneModuleRegisterData.iRegisterNumber.ToString();
                            if (!dictModuleRegister.ContainsKey(sKey))
                            { dictModuleRegister.Add(sKey, iModuleRegisterCount); }
                            iModuleRegisterCount++;
                        }// Got to the next register in the category
                    }// Got to the next category in the module
                }// Got to the next module
            }
            catch (Exception x)
            {
                string sString;
                sString = x.Message;
                ShowError("ReadModuleRegisterListXML Error : " + sString);
                listModuleRegister.Clear();
                iModuleRegisterCount = 0;
            }

        }



        //#####################################################################################
        //
        //  ReadBlockBindingListXML()
        //
        //#####################################################################################
        private void ReadBlockBindingListXML()
        {
            XmlDocument xmlModuleTypeListDoc = new XmlDocument();
            xmlModuleTypeListDoc.XmlResolver = null;

            listBlockBindings.Clear();
            dictBlockBindings.Clear();
            int iBlockBindingCount = 0;

            try
            {
                if (!File.Exists(sDevicePath + sModuleBindingsDocXML))
                {
                    return;                    
                }
                xmlModuleTypeListDoc.Load(sDevicePath + sModuleBindingsDocXML);

                XmlNodeList xmlModuleNodes = xmlModuleTypeListDoc.SelectNodes("/doc/block");
                foreach (XmlNode xmlnode in xmlModuleNodes)
                {
                    BlockBindingData OneBlockBindingData = new BlockBindingData();

                    OneBlockBindingData.sBlockUUID = xmlnode["blockUUID"].InnerText;
                    OneBlockBindingData.sModuleUUID = xmlnode["moduleUUID"].InnerText;
                    OneBlockBindingData.sBlockModRegFeatureID = xmlnode["resourceid"].InnerText;
                    OneBlockBindingData.sBlockModRegFeatureTypeID = xmlnode["featuretypeid"].InnerText;

                    OneBlockBindingData.sModuleType = "unknown";
                    if (dictSelectedModuleData.ContainsKey(OneBlockBindingData.sModuleUUID))
                    {
                        int iModuleNumber = dictSelectedModuleData[OneBlockBindingData.sModuleUUID];
                        OneBlockBindingData.sModuleType = listSelectedModuleData[iModuleNumber].sModuleType;
                    }
                    OneBlockBindingData.sBlockRegisterRelinquish = "0";
                    if (xmlnode["reg_relinquish"] != null)
                    { OneBlockBindingData.sBlockRegisterRelinquish = xmlnode["reg_relinquish"].InnerText; }

                    OneBlockBindingData.sBlockRegisterPriorityWireSheet = "0";
                    if (xmlnode["reg_priority_wiresheet"] != null)
                    { OneBlockBindingData.sBlockRegisterPriorityWireSheet = xmlnode["reg_priority_wiresheet"].InnerText; }

                    OneBlockBindingData.sBlockRegisterPriorityCloud = "0";
                    if (xmlnode["reg_priority_cloud"] != null)
                    { OneBlockBindingData.sBlockRegisterPriorityCloud = xmlnode["reg_priority_cloud"].InnerText; }

                    OneBlockBindingData.sBlockRegisterPriorityData = "0";
                    if (xmlnode["reg_priority_data_out"] != null)
                    { OneBlockBindingData.sBlockRegisterPriorityData = xmlnode["reg_priority_data_out"].InnerText; }
                    

                    listBlockBindings.Add(OneBlockBindingData);
                    if (!dictBlockBindings.ContainsKey(OneBlockBindingData.sBlockUUID))
                    { dictBlockBindings.Add(OneBlockBindingData.sBlockUUID, iBlockBindingCount);}
                    iBlockBindingCount++;    
                }

            }
            catch (Exception x)
            {
                string sMsg = x.Message;
                ShowError("ReadBlockBindingListXML Error : " + sMsg);
                listBlockBindings.Clear();
                dictBlockBindings.Clear();
                iBlockBindingCount = 0;
            }
        }



        //#####################################################################################
        //
        // ReadBlockMapListXML()
        //
        //#####################################################################################
        private void ReadBlockMapListXML()
        {
            // Reads all wiresheet blocks from the pre-compile block I/O map
            
            XmlDocument xmlModuleTypeListDoc = new XmlDocument();
            xmlModuleTypeListDoc.XmlResolver = null;

            listWiresheetBlocks.Clear();
            dictWiresheetBlocks.Clear();
            dictWiresheetIOBlocks.Clear();
            int iNiagaraBlockCount = 0;

            try
            {
                xmlModuleTypeListDoc.Load(sDevicePath + sBlockMapDocXML);

                XmlNodeList xmlModuleNodes = xmlModuleTypeListDoc.SelectNodes("/doc/block");
                foreach (XmlNode xmlnode in xmlModuleNodes)
                {
                    WiresheetBlockData OneWiresheetBlockData = new WiresheetBlockData();

                    OneWiresheetBlockData.sBlockName = xmlnode["blockname"].InnerText;
                    OneWiresheetBlockData.sBlockType = xmlnode["blocktype"].InnerText;
                    OneWiresheetBlockData.sBlockUnits = xmlnode["blockunits"].InnerText;
                    OneWiresheetBlockData.sBlockUUID = xmlnode["blockUUID"].InnerText;

                    OneWiresheetBlockData.sBlockBACnetType = "0";
                    if (xmlnode["blockBACnetType"] != null)
                    { OneWiresheetBlockData.sBlockBACnetType = xmlnode["blockBACnetType"].InnerText; }

                    OneWiresheetBlockData.sBlockPriorityValue = "12";
                    if (xmlnode["blockpriority"] != null)
                    { OneWiresheetBlockData.sBlockPriorityValue = xmlnode["blockpriority"].InnerText; }

                    OneWiresheetBlockData.sBlockRelinquishValue = "0";
                    if (xmlnode["blockrelinquish"] != null)
                    { OneWiresheetBlockData.sBlockRelinquishValue = xmlnode["blockrelinquish"].InnerText; }                    

                    listWiresheetBlocks.Add(OneWiresheetBlockData);                    

                    if (!dictWiresheetBlocks.ContainsKey(OneWiresheetBlockData.sBlockName))
                    { dictWiresheetBlocks.Add(OneWiresheetBlockData.sBlockName, iNiagaraBlockCount); }
                    if (OneWiresheetBlockData.sBlockUUID != "~none~")
                    {dictWiresheetIOBlocks.Add(OneWiresheetBlockData.sBlockUUID, iNiagaraBlockCount);}
                    iNiagaraBlockCount++;

                }              

            }
            catch (Exception x)
            {
                string sMsg = x.Message;
                ShowError("ReadBlockMapListXML Error : " + sMsg);
                listWiresheetBlocks.Clear();
                dictWiresheetBlocks.Clear();
                dictWiresheetIOBlocks.Clear();
                iNiagaraBlockCount = 0;
            }
        }



        
        //#####################################################################################
        //
        // ReadSlateEnumXML()
        //
        //#####################################################################################
        private void ReadSlateEnumXML()
        {
            try
            {
                xmlSlateEnumDoc.XmlResolver = null;
                xmlSlateEnumDoc.Load(sDatabasePath + sEnumTypesDocXML);
            }
            catch (Exception x)
            {
                string sMsg = x.Message;
                ShowError("ReadSlateEnumXML XML Error : " + sMsg); 
            }

        }



        //#####################################################################################
        //
        // AssignObjectIDs()
        //
        // Assign a unique Object ID to each Module Register that is configured to be exported 
        // to a remote communications protocol
        // Physical I/O are numbered first, starting at 100
        // Network I/O are next in order after physical I/O objects
        // Module Registers are assigned objects IDs = module number * 10000 + register number
        //
        //#####################################################################################
        public void AssignObjectIDs()
        {
            int iObjectCounter = 100;

            // Give unique 'small' object numbers to physical and network I/O
            for (int i = 0; i < iModuleRegisterCount; i++)
            {
                if (listModuleRegister[i].sCategory == "Physical I/O")
                {
                    listModuleRegister[i].iObjectID = iObjectCounter++;
                }
            }
            for (int i = 0; i < iModuleRegisterCount; i++)
            {
                if (listModuleRegister[i].sCategory == "Network I/O")
                {
                    listModuleRegister[i].iObjectID = iObjectCounter++;
                }
            }

            for (int i = 0; i < iModuleRegisterCount; i++)
            {
                if (listModuleRegister[i].sIOtype == "Register")
                {
                    listModuleRegister[i].iObjectID = (listModuleRegister[i].iModuleNumber * 10000) + listModuleRegister[i].iRegisterNumber;
                }
            }
        }




        //#####################################################################################
        //
        // AssignRegisterNumbers()
        //
        // Assign Modbus register numbers to every visible Module Register that has none yet.
        // Numbering continues after the highest number already assigned, each register
        // taking as many addresses as its data size needs.
        // Physical I/O first, then Network I/O, then Module Registers.
        //
        //#####################################################################################
        public void AssignRegisterNumbers()
        {
            string sRegKey;
            int iRegVisibilityToolModNumber = 0;
            int iRegNum;
            // Forget what was read and regenerate all the numbers again.
            dictSortModuleRegisterModbus.Clear();

            sRegKey = "";
            int iMaxPreModified = 0;
            int iMaxPreModifiedRegSize = 1;
            // Give unique 'small' object numbers to physical and network CHs.            
            for (int i = 0; i < iModuleRegisterCount; i++)
            {
                if (listModuleRegister[i].sCategory == "Physical I/O" || listModuleRegister[i].sCategory == "Network I/O")
                {
                    sRegKey = "00" + listModuleRegister[i].iModuleNumber.ToString("D2") + listModuleRegister[i].iRegisterNumber.ToString("D4");
                }
                else
                {
                    sRegKey = listModuleRegister[i].iModuleNumber.ToString("D2") + listModuleRegister[i].iModuleNumber.ToString("D2") + listModuleRegister[i].iRegisterNumber.ToString("D4");
                }
                if (!dictSortModuleRegisterModbus.ContainsKey(sRegKey))
                { dictSortModuleRegisterModbus.Add(sRegKey, i); }

                if (listModuleRegister[i].iObjectID > 0 && listModuleRegister[i].iObjectID >= iMaxPreModified)
                {
                    iMaxPreModified = listModuleRegister[i].iObjectID;
                    iMaxPreModifiedRegSize = listModuleRegister[i].iObjectID;
                    iMaxPreModifiedRegSize += GetRegisterCount(listModuleRegister[i].sSize, listModuleRegister[i].sDataType);
                }

            }
            // Register numbering: First Physical I/O

            foreach (KeyValuePair<string, int> pair in dictSortModuleRegisterModbus)
            {
                iRegNum = pair.Value;
                if (listModuleRegister[iRegNum].sCategory == "Physical I/O" && listModuleRegister[iRegNum].sHidden != "Hidden" && listModuleRegister[iRegNum].iObjectID == 0)
                {
                    listModuleRegister[iRegNum].iObjectID = iMaxPreModifiedRegSize;
                    iMaxPreModifiedRegSize += GetRegisterCount(listModuleRegister[iRegNum].sSize, listModuleRegister[iRegNum].sDataType);
                }
            }

            // Network I/O after physical I/O
            foreach (KeyValuePair<string, int> pair in dictSortModuleRegisterModbus)
            {
                iRegNum = pair.Value;
                if (listModuleRegister[iRegNum].sCategory == "Network I/O" && listModuleRegister[iRegNum].sHidden != "Hidden" && listModuleRegister[iRegNum].iObjectID == 0)
                {
                    listModuleRegister[iRegNum].iObjectID = iMaxPreModifiedRegSize;
                    iMaxPreModifiedRegSize += GetRegisterCount(listModuleRegister[iRegNum].sSize, listModuleRegister[iRegNum].sDataType);
                }
            }

            // Register from module registers
            foreach (KeyValuePair<string, int> pair in dictSortModuleRegisterModbus)
            {
                iRegNum = pair.Value;
                if (listModuleRegister[iRegNum].sIOtype == "Register" && listModuleRegister[iRegNum].sHidden != "Hidden" && listModuleRegister[iRegNum].iObjectID == 0)
                {
                    listModuleRegister[iRegNum].iObjectID = iMaxPreModifiedRegSize;
                    iMaxPreModifiedRegSize += GetRegisterCount(listModuleRegister[iRegNum].sSize, listModuleRegister[iRegNum].sDataType);
                }
            }
        }




        //#####################################################################################
        //
        // GetRegisterCount()
        //
        // Return depends on the data type. String and UTF8 characters are 8 bits each. 
        // Modbus addresses are 16 bits so one MODBUS address holds two string (8 bit) characters.
        // This function returns the size of the data type in units of 16 bits. Which is how MODBUS registers count.
        // Values of 1 or 2 bytes take one MODBUS register, 4 byte values take two.
        // An unreadable size counts as one register.
        //#####################################################################################
        private int GetRegisterCount(string sRegisterSize, string sRegisterDataType)
        {
            int iRegisterSize = 0;
            try
            {
                iRegisterSize = Convert.ToInt32(sRegisterSize);
            }
            catch (Exception x)
            {
                String sString = x.Message;
                return 1;
            }

            if (sRegisterDataType == (MR_TYPE_STRING_ENUM).ToString() || sRegisterDataType == (MR_TYPE_LABELVALUE_ENUM).ToString())
            {
                int iRegisterCount = iRegisterSize / 2; // two chars per 16 bit address
                if (iRegisterCount * 2 == iRegisterSize)
                {
                    return iRegisterCount;
                }
                else
                {
                    return iRegisterCount + 1;
                }
            }
            if (iRegisterSize == 0 || iRegisterSize == 1 || iRegisterSize == 2)
            {
                return 1;
            }
            if (iRegisterSize == 4)
            {
                return 2;
            }

            return iRegisterSize;

        }





        //#####################################################################################
        //
        // AssignObjectProperties()
        //
        // BACnet Object Name is "m" + module number followed by the symbolic name, with ":"
        // replaced by "_" and a leading "VAR_" removed.
        // BACnet object type is selected depending on what data type and I/O type is.
        //
        // If data type is bool target object is BV
        // If data type is Enum target object is MV
        // If data type is String or UTF8 the target object is SV
        // All other data types target AV
        //
        // Binary and Modulating I/O types override this with BI, BO, AI or AO.
        // Network I/O bound to a binary wiresheet block becomes BV.
        //
        //#####################################################################################
        public void AssignObjectProperties()
        {
            for (int i = 0; i < iModuleRegisterCount; i++)
            {
                string sObjectName = listModuleRegister[i].sSymbName;
                                
                // Replace all ":" (colons) with "_" because ":" are not allowed in bacnet names
                sObjectName = sObjectName.Replace(":", "_");

                if (sObjectName.StartsWith("VAR_"))
                {
                    sObjectName = sObjectName.Substring(4);
                }

                string sObjectPathName = "";
                string sObjectBACnetType = BACNET_TYPE_AV.ToString();

                if (listModuleRegister[i].sDataType == (MR_TYPE_STRING_ENUM).ToString()) { sObjectBACnetType = BACNET_TYPE_SV.ToString(); }
                else if (listModuleRegister[i].sDataType == (MR_TYPE_LABELVALUE_ENUM).ToString()) { sObjectBACnetType = BACNET_TYPE_SV.ToString(); } // "UTF8"
                else if (listModuleRegister[i].sDataType == (MR_TYPE_ENUMSINGLE_ENUM).ToString()) { sObjectBACnetType = BACNET_TYPE_MV.ToString(); } // "EnumSingle"
                else if (listModuleRegister[i].sDataType == (MR_TYPE_ENUMMULTI_ENUM).ToString()) { sObjectBACnetType = BACNET_TYPE_MV.ToString(); } // "EnumMulti"
                else if (listModuleRegister[i].sDataType == (MR_TYPE_BOOL_ENUM).ToString()) { sObjectBACnetType = BACNET_TYPE_BV.ToString(); }// "bool"

                // I/O objects overrite the data type based object type
                if (listModuleRegister[i].sIOtype == "Binary Input") { sObjectBACnetType = BACNET_TYPE_BI.ToString(); ; }
                else if (listModuleRegister[i].sIOtype == "Binary Output") { sObjectBACnetType = BACNET_TYPE_BO.ToString(); ; }
                else if (listModuleRegister[i].sIOtype == "Modulating Input") { sObjectBACnetType = BACNET_TYPE_AI.ToString(); ; }
                else if (listModuleRegister[i].sIOtype == "Modulating Output") { sObjectBACnetType = BACNET_TYPE_AO.ToString(); ; }

                // Check if network I/O can be binary or analog.
                if (listModuleRegister[i].sIOtype.StartsWith("Network"))
                {
                    if (dictWiresheetBlocks.ContainsKey(listModuleRegister[i].sName))
                    {
                        int iIndex = dictWiresheetBlocks[listModuleRegister[i].sName];
                        if (listWiresheetBlocks[iIndex].sBlockBACnetType == BACNET_TYPE_BV.ToString())
                        { sObjectBACnetType = BACNET_TYPE_BV.ToString(); }
                    }

                }

                listModuleRegister[i].sObjectName = sObjectPathName + "m" + listModuleRegister[i].iModuleNumber.ToString() + sObjectName;
                listModuleRegister[i].sObjectBACnetType = sObjectBACnetType;
                listModuleRegister[i].sObjectResource = "m" + listModuleRegister[i].iModuleNumber.ToString() + "r" + listModuleRegister[i].iRegisterNumber.ToString();
            }

        }


        //#####################################################################################
        //
        // SortObjectList()
        //
        // 
        //#####################################################################################
        public void SortObjectList()
        {
            dictSortModuleRegister.Clear();
            for (int i = 0; i < iModuleRegisterCount; i++)
            {
                if (!dictSortModuleRegister.ContainsKey(listModuleRegister[i].iObjectID.ToString("D6") + listModuleRegister[i].sName))
                { dictSortModuleRegister.Add(listModuleRegister[i].iObjectID.ToString("D6") + listModuleRegister[i].sName, i); }
            }
        }


        //#####################################################################################
        //
        // SortModRegList()
        //
        //
        //#####################################################################################
        public void SortModRegList()
        {
            dictSortModuleRegister.Clear();
            for (int i = 0; i < iModuleRegisterCount; i++)
            {
                string sKey = listModuleRegister[i].iModuleNumber.ToString("D2") + "$" + listModuleRegister[i].sCategorySort + "$" + listModuleRegister[i].iRegisterNumber.ToString("D4");
                if (!dictSortModuleRegister.ContainsKey(sKey))
                { dictSortModuleRegister.Add(sKey, i); }
            }
        }






        //#####################################################################################
        //
        // LoadSlateNetworkVisibilityXML()
        //
        //#####################################################################################
        public void LoadSlateNetworkVisibilityXML()
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;

            if (!File.Exists(sDevicePath + sNetworkVisibilityDocName))
            {
                return;
            }

            try
            {
                xmlDoc.Load(sDevicePath + sNetworkVisibilityDocName);
                XmlNodeList xmlRegisterVisibilityNodes = xmlDoc.SelectNodes("/doc/register_visibility");
                foreach (XmlNode x in xmlRegisterVisibilityNodes)
                {
                    string ModRegMUUID = x["moduleUUID"].InnerText;
                    string ModRegRegNum = x["register_number"].InnerText;
                    string Name = x["name"].InnerText;
                    string KeyText = ModRegMUUID + "$" + Name + "$" + ModRegRegNum;// UUID + $ + name + $ + 1000. Lookup Row on modulereg
                    int iKeyInt = 0;
                    if (dictModuleRegister.TryGetValue(KeyText, out iKeyInt) == true)
                    {
                        listModuleRegister[iKeyInt].sHidden = x["hidden"].InnerText;
                        listModuleRegister[iKeyInt].sReadOnly = x["readonly"].InnerText;
                        listModuleRegister[iKeyInt].sPassword = x["password"].InnerText;
                        listModuleRegister[iKeyInt].sRangeMin = x["rangemin"].InnerText;
                        listModuleRegister[iKeyInt].sRangeMax = x["rangemax"].InnerText;
                        listModuleRegister[iKeyInt].sSetting = x["setting"].InnerText;
                    }
                }
                bNetworkVisibilityDocExists = true;
            }
            catch (Exception x)
            {
                string sString;
                sString = x.Message;
                ShowError("LoadSlateNetworkVisibilityXML XML Error : " + sString);

            }
        }


        //#####################################################################################
        //
        // LoadSlateNetworkVisibilityBACnetXML()
        //
        //#####################################################################################
        public void LoadSlateNetworkVisibilityBACnetXML()
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;

            if (!File.Exists(sDevicePath + sNetworkVisibilityBACnetDocName))
            {
                return;
            }

            try
            {

                xmlDoc.Load(sDevicePath + sNetworkVisibilityBACnetDocName);

                XmlNodeList xmlBACnetObjectNodes = xmlDoc.SelectNodes("/doc/bacnet_object");
                foreach (XmlNode x in xmlBACnetObjectNodes)
                {
                    string ModRegMUUID = x["moduleUUID"].InnerText;
                    string ModRegRegNum = x["register_number"].InnerText;
                    string ModRegName = x["original_name"].InnerText;
                    string KeyText = ModRegMUUID + "$" + ModRegName + "$" + ModRegRegNum;// UUID + $ + name + $ + 1000. Lookup Row on modulereg
                    int iKeyInt = 0;
                    if (dictModuleRegister.TryGetValue(KeyText, out iKeyInt) == true)
                    {
                        listModuleRegister[iKeyInt].iObjectID = System.Convert.ToInt32(x["id"].InnerText);
                        listModuleRegister[iKeyInt].sObjectName = x["name"].InnerText;
                    }
                }

            }
            catch (Exception x)
            {
                string sString;
                sString = x.Message;
                ShowError("LoadSlateNetworkVisibilityBACnetXML XML Error : " + sString);

            }
        }

        private void WriteWebModRegXML()
        {
            //this is where we save the modreg for web use on all modules present
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlNode docNode = doc.CreateElement("doc");
                doc.AppendChild(docNode);
                int CurrentModule = -1;
                string CurrentCategory = "~none~";

                XmlNode xmlV = doc.CreateNode(XmlNodeType.Element, "version", null);
                XmlNode xmlAXToolVersion = doc.CreateNode(XmlNodeType.Element, "axtool_version", null);
                xmlAXToolVersion.InnerText = sAXToolVersion;
                XmlNode xmlCompilerVersion = doc.CreateNode(XmlNodeType.Element, "compiler_version", null);
                xmlCompilerVersion.InnerText = sCompilerVersion;
                xmlV.AppendChild(xmlAXToolVersion);
                xmlV.AppendChild(xmlCompilerVersion);
                docNode.AppendChild(xmlV);

                XmlNode xmlModule = doc.CreateNode(XmlNodeType.Element, "module", null);
                XmlNode xmlMCategory = doc.CreateNode(XmlNodeType.Element, "category", null);

                foreach (KeyValuePair<string, int> pair in dictSortModuleRegister)
                {
                    int iRegSortNum = pair.Value;
                    int ModuleNumber = listModuleRegister[iRegSortNum].iModuleNumber;
                    int RegisterNumber = listModuleRegister[iRegSortNum].iRegisterNumber;
                    string RegisterName = listModuleRegister[iRegSortNum].sName;
                    string Bacname = listModuleRegister[iRegSortNum].sSymbName;
                    string Category = listModuleRegister[iRegSortNum].sCategory;
                    string CategorySort = listModuleRegister[iRegSortNum].sCategorySort;
                    string Description = listModuleRegister[iRegSortNum].sDescription;
                    string Units = listModuleRegister[iRegSortNum].sUnits;
                    string Size = listModuleRegister[iRegSortNum].sSize;
                    string DataType = listModuleRegister[iRegSortNum].sDataType;
                    string Access = listModuleRegister[iRegSortNum].sAccess;
                    string Flags = listModuleRegister[iRegSortNum].sFlags;
                    string Vflags = listModuleRegister[iRegSortNum].sVisibilityFlags;
                    string IOType = listModuleRegister[iRegSortNum].sIOtype;
                    string EnumType = listModuleRegister[iRegSortNum].sEnumType;
                    string EnumCount = listModuleRegister[iRegSortNum].sEnumCount;
                    string RangeMax = listModuleRegister[iRegSortNum].sRangeMax;
                    string RangeMin = listModuleRegister[iRegSortNum].sRangeMin;
                    
                    if (ModuleNumber == 0) 
                    { 
                        ModuleNumber=1;
                        if (RegisterNumber>=1&&RegisterNumber<=49)
                        {
                            RegisterNumber=RegisterNumber+50;
                        }
                    }
                    
                    if (ModuleNumber != CurrentModule)
                    {
                        if (CurrentModule != -1)
                        {
                            if (CurrentCategory != "~none~")
                            {
                                xmlModule.AppendChild(xmlMCategory);
                            }
                            docNode.AppendChild(xmlModule);
                            CurrentCategory = "~none~";
                        }
                        int iModNum = 0;

                        if (dictSelectedModuleDatabyNumber.TryGetValue(ModuleNumber, out iModNum))
                        {
                            xmlModule = doc.CreateNode(XmlNodeType.Element, "module", null);
                            XmlNode xmlMInfo = doc.CreateNode(XmlNodeType.Element, "module_info", null);
                            XmlNode xmlMInfoNumber = doc.CreateNode(XmlNodeType.Element, "module_number", null);
                            xmlMInfoNumber.InnerText = "m" + System.Convert.ToString(ModuleNumber);
                            XmlNode xmlMInfoName = doc.CreateNode(XmlNodeType.Element, "module_name", null);
                            xmlMInfoName.InnerText = listSelectedModuleData[iModNum].sModuleName;
                            XmlNode xmlMInfoType = doc.CreateNode(XmlNodeType.Element, "module_ident", null);
                            xmlMInfoType.InnerText = listSelectedModuleData[iModNum].sModuleType;
                            //**module info is only written for modules found in the selected module data
                            XmlNode xmlMInfoUUID = doc.CreateNode(XmlNodeType.Element, "module_uuid", null);
                            xmlMInfoUUID.InnerText = listSelectedModuleData[iModNum].sModuleUUID;
                            xmlMInfo.AppendChild(xmlMInfoNumber);
                            xmlMInfo.AppendChild(xmlMInfoName);
                            xmlMInfo.AppendChild(xmlMInfoType);
                            xmlMInfo.AppendChild(xmlMInfoUUID);
                            xmlModule.AppendChild(xmlMInfo);
                            CurrentModule = ModuleNumber;
                        }
                    }
                    if (CurrentCategory != Category)
                    {
                        if (CurrentCategory != "~none~")
                        {
                            xmlModule.AppendChild(xmlMCategory);
                        }
                        xmlMCategory = doc.CreateNode(XmlNodeType.Element, "category", null);
                        XmlNode xmlMCInfo = doc.CreateNode(XmlNodeType.Element, "category_info", null);
                        XmlNode xmlMCInfoName = doc.CreateNode(XmlNodeType.Element, "category_name", null);
                        xmlMCInfoName.InnerText = Category;
                        XmlNode xmlMCInfoSort = doc.CreateNode(XmlNodeType.Element, "category_sort", null);
                        xmlMCInfoSort.InnerText = CategorySort;
                        xmlMCInfo.AppendChild(xmlMCInfoName);
                        xmlMCInfo.AppendChild(xmlMCInfoSort);
                        xmlMCategory.AppendChild(xmlMCInfo);
                        CurrentCategory = Category;
                    }
                    XmlNode xmlMRegister = doc.CreateNode(XmlNodeType.Element, "register", null);
                    XmlNode xmlMRInfo = doc.CreateNode(XmlNodeType.Element, "register_info", null);

                    XmlNode xmlMRegisterNum = doc.CreateNode(XmlNodeType.Element, "register_number", null);
                    xmlMRegisterNum.InnerText = "r"+System.Convert.ToString(RegisterNumber);
                    XmlNode xmlMRegisterName = doc.CreateNode(XmlNodeType.Element, "register_name", null);
                    xmlMRegisterName.InnerText = RegisterName;
                    XmlNode xmlMRegBACName = doc.CreateNode(XmlNodeType.Element, "register_symbname", null);
                    xmlMRegBACName.InnerText = Bacname;
                    XmlNode xmlMRegDesc = doc.CreateNode(XmlNodeType.Element, "register_description", null);
                    xmlMRegDesc.InnerText = Description;
                    XmlNode xmlMRegIOType = doc.CreateNode(XmlNodeType.Element, "register_io_type", null);
                    xmlMRegIOType.InnerText = IOType;
                    XmlNode xmlMRegUnits = doc.CreateNode(XmlNodeType.Element, "register_units", null);
                    xmlMRegUnits.InnerText = Units;
                    XmlNode xmlMRegSize = doc.CreateNode(XmlNodeType.Element, "register_size", null);
                    xmlMRegSize.InnerText = Size;
                    XmlNode xmlMRegType = doc.CreateNode(XmlNodeType.Element, "register_datatype", null);
                    xmlMRegType.InnerText = DataType;
                    XmlNode xmlMRegAccess = doc.CreateNode(XmlNodeType.Element, "register_access", null);
                    xmlMRegAccess.InnerText = Access;
                    XmlNode xmlMRegFlags = doc.CreateNode(XmlNodeType.Element, "register_flags", null);
                    xmlMRegFlags.InnerText = Flags;
                    XmlNode xmlMRegVFlags = doc.CreateNode(XmlNodeType.Element, "register_visibility_flags", null);
                    xmlMRegVFlags.InnerText = Vflags;
                    XmlNode xmlMREnumType = doc.CreateNode(XmlNodeType.Element, "register_enum_type", null);
                    xmlMREnumType.InnerText = EnumType;
                    XmlNode xmlMREnumCount = doc.CreateNode(XmlNodeType.Element, "register_enum_count", null);
                    xmlMREnumCount.InnerText = EnumCount;
                    XmlNode xmlMRMax = doc.CreateNode(XmlNodeType.Element, "register_max_value", null);
                    xmlMRMax.InnerText = RangeMax;
                    XmlNode xmlMRMin = doc.CreateNode(XmlNodeType.Element, "register_min_value", null);
                    xmlMRMin.InnerText = RangeMin;
                    XmlNode xmlMRegROW = doc.CreateNode(XmlNodeType.Element, "register_designer_readonly", null);
                    if (listModuleRegister[iRegSortNum].sReadOnly.Length == 0)
                    {
                        xmlMRegROW.InnerText = "none";
                    }
                    else
                    {
                        xmlMRegROW.InnerText = listModuleRegister[iRegSortNum].sReadOnly;
                    }
                    XmlNode xmlMRegHid = doc.CreateNode(XmlNodeType.Element, "register_designer_hidden", null);
                    if (listModuleRegister[iRegSortNum].sHidden.Length == 0)
                    {
                        xmlMRegHid.InnerText = "none";
                    }
                    else
                    {
                        xmlMRegHid.InnerText = listModuleRegister[iRegSortNum].sHidden;
                    }
                    XmlNode xmlMRegPass = doc.CreateNode(XmlNodeType.Element, "register_designer_passwordlevel", null);
                    if (listModuleRegister[iRegSortNum].sPassword.Length == 0)
                    {
                        xmlMRegPass.InnerText = "none";
                    }
                    else
                    {
                        xmlMRegPass.InnerText = listModuleRegister[iRegSortNum].sPassword;
                    }
                    XmlNode xmlMRDMax = doc.CreateNode(XmlNodeType.Element, "register_designer_max_value", null);
                    xmlMRDMax.InnerText = listModuleRegister[iRegSortNum].sRangeMax;
                    XmlNode xmlMRDMin = doc.CreateNode(XmlNodeType.Element, "register_designer_min_value", null);
                    xmlMRDMin.InnerText = listModuleRegister[iRegSortNum].sRangeMin;

                    xmlMRInfo.AppendChild(xmlMRegisterNum);
                    xmlMRInfo.AppendChild(xmlMRegisterName);
                    xmlMRInfo.AppendChild(xmlMRegBACName);
                    xmlMRInfo.AppendChild(xmlMRegDesc);
                    xmlMRInfo.AppendChild(xmlMRegIOType);
                    xmlMRInfo.AppendChild(xmlMRegUnits);
                    xmlMRInfo.AppendChild(xmlMRegSize);
                    xmlMRInfo.AppendChild(xmlMRegType);
                    xmlMRInfo.AppendChild(xmlMRegAccess);
                    xmlMRInfo.AppendChild(xmlMRegFlags);
                    xmlMRInfo.AppendChild(xmlMRegVFlags);
                    xmlMRInfo.AppendChild(xmlMREnumType);
                    xmlMRInfo.AppendChild(xmlMREnumCount);
                    xmlMRInfo.AppendChild(xmlMRMax);
                    xmlMRInfo.AppendChild(xmlMRMin);
                    xmlMRInfo.AppendChild(xmlMRegROW);
                    xmlMRInfo.AppendChild(xmlMRegHid);
                    xmlMRInfo.AppendChild(xmlMRegPass);
                    xmlMRInfo.AppendChild(xmlMRDMax);
                    xmlMRInfo.AppendChild(xmlMRDMin);
                    xmlMRegister.AppendChild(xmlMRInfo);
                    xmlMCategory.AppendChild(xmlMRegister);
                }
                // after all registers are added, write the document to the path.
                if (CurrentCategory!="~none~")
                {
                    xmlModule.AppendChild(xmlMCategory);
                }
                if (CurrentModule != -1)
                {
                    docNode.AppendChild(xmlModule);
                }
                doc.Save(sDevicePath + sModuleRegisterDocName);
            }
            catch (Exception x)
            {
                string sString;
                sString = x.Message;
                ShowError("SaveModuleRegisterListToXML Error : " + sString);

            }
        }

        //#####################################################################################
        //
        // WriteBACnetObjectListXML()
        //
        // Writes all BACnet objects that are not hidden.
        //
        //#####################################################################################
        public void WriteBACnetObjectListXML()
        {

            try
            {
                XmlDocument xmlDoc = new XmlDocument();

                XmlNode docNode = xmlDoc.CreateElement("doc");
                xmlDoc.AppendChild(docNode);

                XmlNode xmlVersionNode = xmlDoc.CreateNode(XmlNodeType.Element, "version", null);
                XmlNode xmlAXToolVersionNode = xmlDoc.CreateNode(XmlNodeType.Element, "axtool_version", null);
                xmlAXToolVersionNode.InnerText = sAXToolVersion;
                XmlNode xmlRegisterToolVersionNode = xmlDoc.CreateNode(XmlNodeType.Element, "visibility_tool_version", null);
                xmlRegisterToolVersionNode.InnerText = sNetworkVisibilityToolVersion;
                xmlVersionNode.AppendChild(xmlAXToolVersionNode);
                xmlVersionNode.AppendChild(xmlRegisterToolVersionNode);
                docNode.AppendChild(xmlVersionNode);

                for (int i = 0; i < iModuleRegisterCount; i++)
                {
                    XmlNode xmlObjectNode = xmlDoc.CreateNode(XmlNodeType.Element, "BACnet_object", null);
                    XmlNode xmlIDNode = xmlDoc.CreateNode(XmlNodeType.Element, "id", null);
                    xmlIDNode.InnerText = listModuleRegister[i].iObjectID.ToString();
                    XmlNode xmlNameNode = xmlDoc.CreateNode(XmlNodeType.Element, "name", null);
                    xmlNameNode.InnerText = listModuleRegister[i].sObjectName;
                    XmlNode xmlBACnetTypeNode = xmlDoc.CreateNode(XmlNodeType.Element, "BACnet_type", null);
                    xmlBACnetTypeNode.InnerText = listModuleRegister[i].sObjectBACnetType;
                    XmlNode xmlTypeNode = xmlDoc.CreateNode(XmlNodeType.Element, "data_type", null);
                    xmlTypeNode.InnerText = listModuleRegister[i].sDataType;
                    XmlNode xmlFlagsNode = xmlDoc.CreateNode(XmlNodeType.Element, "flags", null);
                    xmlFlagsNode.InnerText = listModuleRegister[i].sFlags;
                    XmlNode xmlUnitsNode = xmlDoc.CreateNode(XmlNodeType.Element, "units", null);
                    xmlUnitsNode.InnerText = listModuleRegister[i].sUnits;
                    XmlNode xmlResourceNode = xmlDoc.CreateNode(XmlNodeType.Element, "resource", null);
                    xmlResourceNode.InnerText = listModuleRegister[i].sObjectResource;
                    // Added 9/3/15 for feature name test

                    if (dictWiresheetBlocks.ContainsKey(listModuleRegister[i].sName))
                    {
                        int iBlockCount = dictWiresheetBlocks[listModuleRegister[i].sName];
                        if (listWiresheetBlocks[iBlockCount].sBlockType == "Modulating Output" ||
                            listWiresheetBlocks[iBlockCount].sBlockType == "Binary Output")
                        {
                            string sBlockUUID = listWiresheetBlocks[iBlockCount].sBlockUUID;
                            if (dictBlockBindings.ContainsKey(sBlockUUID))
                            {
                                int iIndex = dictBlockBindings[sBlockUUID];

                                string sKey = listBlockBindings[iIndex].sModuleType + "$" + listBlockBindings[iIndex].sBlockModRegFeatureTypeID + "$" + RemoveModuleFromResource(listBlockBindings[iIndex].sBlockModRegFeatureID);
                                if (dictModuleFeatures.ContainsKey(sKey))
                                {
                                    int iRow = dictModuleFeatures[sKey];
                                    if (listModuleFeatures[iRow].sFeatureRegEngOut != "0")
                                    { xmlResourceNode.InnerText = "m" + listModuleRegister[i].iModuleNumber.ToString() + "r" + listModuleFeatures[iRow].sFeatureRegEngOut; }
                                }
                            }
                        }
                    }   // End Addition 9/3/15


                    XmlNode xmlCategoryNode = xmlDoc.CreateNode(XmlNodeType.Element, "category", null);
                    xmlCategoryNode.InnerText = listModuleRegister[i].sCategory;
                    XmlNode xmlHiddenNode = xmlDoc.CreateNode(XmlNodeType.Element, "hidden", null);
                    if (listModuleRegister[i].sHidden.Length == 0)
                    {
                        xmlHiddenNode.InnerText = "none";
                    }
                    else
                    {
                        xmlHiddenNode.InnerText = listModuleRegister[i].sHidden;
                    }
                    XmlNode xmlReadOnlyNode = xmlDoc.CreateNode(XmlNodeType.Element, "readonly", null);
                    if (listModuleRegister[i].sReadOnly.Length == 0)
                    {
                        xmlReadOnlyNode.InnerText = "none";
                    }
                    else
                    {
                        xmlReadOnlyNode.InnerText = listModuleRegister[i].sReadOnly;
                    }
                    XmlNode xmlPasswordNode = xmlDoc.CreateNode(XmlNodeType.Element, "password", null);
                    if (listModuleRegister[i].sPassword.Length == 0)
                    {
                        xmlPasswordNode.InnerText = "none";
                    }
                    else
                    {
                        xmlPasswordNode.InnerText = listModuleRegister[i].sPassword;
                    }
                    XmlNode xmlRangeMinNode = xmlDoc.CreateNode(XmlNodeType.Element, "rangemin", null);
                    xmlRangeMinNode.InnerText = listModuleRegister[i].sRangeMin;
                    XmlNode xmlRangeMaxNode = xmlDoc.CreateNode(XmlNodeType.Element, "rangemax", null);
                    xmlRangeMaxNode.InnerText = listModuleRegister[i].sRangeMax;
                    XmlNode xmlEnumTypeNode = xmlDoc.CreateNode(XmlNodeType.Element, "enum_type", null);
                    xmlEnumTypeNode.InnerText = listModuleRegister[i].sEnumType;
                    XmlNode xmlEnumCountNode = xmlDoc.CreateNode(XmlNodeType.Element, "enum_count", null);
                    xmlEnumCountNode.InnerText = listModuleRegister[i].sEnumCount;

                    xmlObjectNode.AppendChild(xmlIDNode);
                    xmlObjectNode.AppendChild(xmlNameNode);
                    xmlObjectNode.AppendChild(xmlBACnetTypeNode);
                    xmlObjectNode.AppendChild(xmlTypeNode);
                    xmlObjectNode.AppendChild(xmlFlagsNode);
                    xmlObjectNode.AppendChild(xmlUnitsNode);
                    xmlObjectNode.AppendChild(xmlResourceNode);
                    xmlObjectNode.AppendChild(xmlCategoryNode);
                    xmlObjectNode.AppendChild(xmlHiddenNode);
                    xmlObjectNode.AppendChild(xmlReadOnlyNode);
                    xmlObjectNode.AppendChild(xmlPasswordNode);
                    xmlObjectNode.AppendChild(xmlRangeMinNode);
                    xmlObjectNode.AppendChild(xmlRangeMaxNode);
                    xmlObjectNode.AppendChild(xmlEnumTypeNode);
                    xmlObjectNode.AppendChild(xmlEnumCountNode);

                    // Added 9/3/15 for BACnet relinquish and priority override
                    if (dictWiresheetBlocks.ContainsKey(listModuleRegister[i].sName))
                    {
                        int iBlockCount = dictWiresheetBlocks[listModuleRegister[i].sName];
                        if (listWiresheetBlocks[iBlockCount].sBlockType == "Modulating Output" ||
                            listWiresheetBlocks[iBlockCount].sBlockType == "Binary Output")
                        {
                            string sRelinquish = "0";
                            string sWiresheetPriority = "0";
                            string sWiresheetDataOut = "0";
                            string sCloudPriority = "0";
                            string sCloudDataOut = "0";
                            string sBlockPRIValue = listWiresheetBlocks[iBlockCount].sBlockPriorityValue;



                            string sBlockUUID = listWiresheetBlocks[iBlockCount].sBlockUUID;
                            if (dictBlockBindings.ContainsKey(sBlockUUID))
                            {
                                int iIndex = dictBlockBindings[sBlockUUID];
                                string sKey = listBlockBindings[iIndex].sModuleType + "$" + listBlockBindings[iIndex].sBlockModRegFeatureTypeID + "$" + RemoveModuleFromResource(listBlockBindings[iIndex].sBlockModRegFeatureID);
                                if (dictModuleFeatures.ContainsKey(sKey))
                                {
                                    int iRow = dictModuleFeatures[sKey];
                                    if (listModuleFeatures[iRow].sFeatureRegRelinquish != "0")
                                    { sRelinquish = "m" + listModuleRegister[i].iModuleNumber.ToString() + "r" + listModuleFeatures[iRow].sFeatureRegRelinquish; }
                                    if (listModuleFeatures[iRow].sFeatureRegWiresheetPriority != "0")
                                    { sWiresheetPriority = "m" + listModuleRegister[i].iModuleNumber.ToString() + "r" + listModuleFeatures[iRow].sFeatureRegWiresheetPriority; }
                                    if (listModuleFeatures[iRow].sFeatureRegWiresheetDataOut != "0")
                                    { sWiresheetDataOut = "m" + listModuleRegister[i].iModuleNumber.ToString() + "r" + listModuleFeatures[iRow].sFeatureRegWiresheetDataOut; }
                                    if (listModuleFeatures[iRow].sFeatureRegCloudPriority != "0")
                                    { sCloudPriority = "m" + listModuleRegister[i].iModuleNumber.ToString() + "r" + listModuleFeatures[iRow].sFeatureRegCloudPriority; }
                                    if (listModuleFeatures[iRow].sFeatureRegCloudDataOut != "0")
                                    { sCloudDataOut = "m" + listModuleRegister[i].iModuleNumber.ToString() + "r" + listModuleFeatures[iRow].sFeatureRegCloudDataOut; }
                                }

                            }

                            XmlNode xmlRelinquishNode = xmlDoc.CreateNode(XmlNodeType.Element, "relinquish_register", null);
                            xmlRelinquishNode.InnerText = sRelinquish;
                            xmlObjectNode.AppendChild(xmlRelinquishNode);

                            XmlNode xmlWiresheetPriorityNode = xmlDoc.CreateNode(XmlNodeType.Element, "wiresheet_priority_register", null);
                            xmlWiresheetPriorityNode.InnerText = sWiresheetPriority;
                            xmlObjectNode.AppendChild(xmlWiresheetPriorityNode);

                            XmlNode xmlWiresheetDataOutNode = xmlDoc.CreateNode(XmlNodeType.Element, "wiresheet_data_register", null);
                            xmlWiresheetDataOutNode.InnerText = sWiresheetDataOut;
                            xmlObjectNode.AppendChild(xmlWiresheetDataOutNode);

                            XmlNode xmlCloudPriorityNode = xmlDoc.CreateNode(XmlNodeType.Element, "cloud_priority_register", null);
                            xmlCloudPriorityNode.InnerText = sCloudPriority;
                            xmlObjectNode.AppendChild(xmlCloudPriorityNode);

                            XmlNode xmlCloudDataNode = xmlDoc.CreateNode(XmlNodeType.Element, "cloud_data_register", null);
                            xmlCloudDataNode.InnerText = sCloudDataOut;
                            xmlObjectNode.AppendChild(xmlCloudDataNode);
                        }
                    }
                    //End Addition 9/3/15


                    // Don't write out to the doc the ones that are hidden

                    if (xmlHiddenNode.InnerText != "Hidden")
                    {
                        docNode.AppendChild(xmlObjectNode);
                    }
                }
                xmlDoc.Save(sDevicePath + sBACnetObjectsDocName);

            }
            catch (Exception x)
            {

                string sString;
                sString = x.Message;
                ShowError("WriteBACnetObjectListXML Error : " + sString);
            }

        }






        //#####################################################################################
        //
        //
        //
        // MODBUS
        //
        //
        //
        //#####################################################################################






        //#####################################################################################
        //
        //
        // LoadSlateNetworkVisibilityModbusXML()
        //
        //#####################################################################################
        public void LoadSlateNetworkVisibilityModbusXML()
        {
            for (int i = 0; i < iModuleRegisterCount; i++) { listModuleRegister[i].iObjectID = 0; }            
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;

            if (!File.Exists(sDevicePath + sNetworkVisibilityModbusDocName))
            {
                return;
            }

            try
            {

                xmlDoc.Load(sDevicePath + sNetworkVisibilityModbusDocName);

                XmlNodeList xmlModbusRegisterNodes = xmlDoc.SelectNodes("/doc/modbus_register");
                foreach (XmlNode x in xmlModbusRegisterNodes)
                {
                    string sModRegMUUID = x["moduleUUID"].InnerText;
                    string sModRegRegNum = x["register_number"].InnerText;
                    string sModRegName = x["original_name"].InnerText;
                    string sKeyText = sModRegMUUID + "$" + sModRegName + "$" + sModRegRegNum;// UUID + $ + name + $ + 1000. Lookup Row on modulereg
                    int iKeyInt = 0;
                    if (dictModuleRegister.TryGetValue(sKeyText, out iKeyInt) == true)
                    {
                        listModuleRegister[iKeyInt].iObjectID = System.Convert.ToInt32(x["number"].InnerText);
                        listModuleRegister[iKeyInt].sObjectName = x["name"].InnerText;
                    }
                }

            }
            catch (Exception x)
            {
                string sString;
                sString = x.Message;
                ShowError("LoadSlateNetworkVisibilityModbusXML XML Error : " + sString);

            }
        }





        //#####################################################################################
        //
        //
        // SaveSlateNetworkVisibilityModbusXML()
        //
        // List with all hidden removed
        // 
        //#####################################################################################
        public void SaveSlateNetworkVisibilityModbusXML()
        {
            try
            {
                XmlDocument doc = new XmlDocument();

                XmlNode docNode = doc.CreateElement("doc");
                doc.AppendChild(docNode);

                XmlNode xmlVersionNode = doc.CreateNode(XmlNodeType.Element, "version", null);
                XmlNode xmlAXToolVersionNode = doc.CreateNode(XmlNodeType.Element, "axtool_version", null);
                xmlAXToolVersionNode.InnerText = sAXToolVersion;
                XmlNode xmlRegisterToolVersionNode = doc.CreateNode(XmlNodeType.Element, "visibility_tool_version", null);
                xmlRegisterToolVersionNode.InnerText = sNetworkVisibilityToolVersion;
                xmlVersionNode.AppendChild(xmlAXToolVersionNode);
                xmlVersionNode.AppendChild(xmlRegisterToolVersionNode);
                docNode.AppendChild(xmlVersionNode);

                for (int i = 0; i < iModuleRegisterCount; i++)
                {

                    // Don't write the hidden modbus register to the file.

                    if (listModuleRegister[i].sHidden != "Hidden")
                    {
                        XmlNode xmlRegisterNode = doc.CreateNode(XmlNodeType.Element, "modbus_register", null);

                        XmlNode xmlIDNode = doc.CreateNode(XmlNodeType.Element, "number", null);
                        xmlIDNode.InnerText = listModuleRegister[i].iObjectID.ToString();
                        XmlNode xmlNameNode = doc.CreateNode(XmlNodeType.Element, "name", null);
                        xmlNameNode.InnerText = listModuleRegister[i].sObjectName;
                        XmlNode xmlOriginalNameNode = doc.CreateNode(XmlNodeType.Element, "original_name", null);
                        xmlOriginalNameNode.InnerText = listModuleRegister[i].sName;
                        XmlNode xmlUUIDNode = doc.CreateNode(XmlNodeType.Element, "moduleUUID", null);
                        xmlUUIDNode.InnerText = listModuleRegister[i].sModuleUUID;
                        XmlNode xmlMNumNode = doc.CreateNode(XmlNodeType.Element, "module_number", null);
                        xmlMNumNode.InnerText = listModuleRegister[i].iModuleNumber.ToString();
                        XmlNode xmlRegNumNode = doc.CreateNode(XmlNodeType.Element, "register_number", null);
                        xmlRegNumNode.InnerText = listModuleRegister[i].iRegisterNumber.ToString();
                        XmlNode xmlResourceNode = doc.CreateNode(XmlNodeType.Element, "resource", null);
                        xmlResourceNode.InnerText = listModuleRegister[i].sObjectResource;

                        xmlRegisterNode.AppendChild(xmlIDNode);
                        xmlRegisterNode.AppendChild(xmlNameNode);
                        xmlRegisterNode.AppendChild(xmlOriginalNameNode);
                        xmlRegisterNode.AppendChild(xmlUUIDNode);
                        xmlRegisterNode.AppendChild(xmlMNumNode);
                        xmlRegisterNode.AppendChild(xmlRegNumNode);
                        xmlRegisterNode.AppendChild(xmlResourceNode);

                        doc.DocumentElement.AppendChild(xmlRegisterNode);
                    }
                }
                doc.Save(sDevicePath + sNetworkVisibilityModbusDocName);

            }
            catch (Exception x)
            {

                string sString;
                sString = x.Message;
                ShowError("SaveSlateNetworkVisibilityModbusXML XML Error : " + sString);
            }
        }



        //#####################################################################################
        //
        // ResortModbusRegisterListXML() - Resort sorted list after changes (like module addition) so
        // registers now hidden do not show and registers that are not hidden retain their assigned
        // register numbers.
        //
        //#####################################################################################
        public void ResortModbusRegisterListXML()
        {
            string sKey = "";
            dictSortModuleRegisterModbus.Clear();
            dictSortModuleRegisterModbus2.Clear();
            for (int i = 0; i < iModuleRegisterCount; i++)
            {               
                // Don't write the hidden modbus register to the file.
                if (listModuleRegister[i].sHidden != "Hidden")
                {
                    sKey = (listModuleRegister[i].iObjectID).ToString("D8");
                    if (!dictSortModuleRegisterModbus2.ContainsKey(sKey))
                    { dictSortModuleRegisterModbus2.Add(sKey, i); }
                }
            }
        }




        //#####################################################################################
        //
        // WriteModbusRegisterListXML
        //
        //#####################################################################################
        public void WriteModbusRegisterListXML()
        {
            // Sort the modbus register list with hidden removed before writing the file.
            ResortModbusRegisterListXML();

            try
            {

                XmlDocument doc = new XmlDocument();

                XmlNode docNode = doc.CreateElement("doc");
                doc.AppendChild(docNode);

                XmlNode xmlVersionNode = doc.CreateNode(XmlNodeType.Element, "version", null);
                XmlNode xmlAXToolVersionNode = doc.CreateNode(XmlNodeType.Element, "axtool_version", null);
                xmlAXToolVersionNode.InnerText = sAXToolVersion;
                XmlNode xmlRegisterToolVersionNode = doc.CreateNode(XmlNodeType.Element, "visibility_tool_version", null);
                xmlRegisterToolVersionNode.InnerText = sNetworkVisibilityToolVersion;
                xmlVersionNode.AppendChild(xmlAXToolVersionNode);
                xmlVersionNode.AppendChild(xmlRegisterToolVersionNode);
                docNode.AppendChild(xmlVersionNode);

                foreach (KeyValuePair<string, int> pair in dictSortModuleRegisterModbus2)
                {
                    int iRegNum = pair.Value;

                    XmlNode xmlObjectNode = doc.CreateNode(XmlNodeType.Element, "modbus_register", null);
                    XmlNode xmlIDNode = doc.CreateNode(XmlNodeType.Element, "number", null);
                    xmlIDNode.InnerText = listModuleRegister[iRegNum].iObjectID.ToString();
                    XmlNode xmlNameNode = doc.CreateNode(XmlNodeType.Element, "name", null);
                    xmlNameNode.InnerText = listModuleRegister[iRegNum].sObjectName;
                    XmlNode xmlTypeNode = doc.CreateNode(XmlNodeType.Element, "data_type", null);
                    xmlTypeNode.InnerText = listModuleRegister[iRegNum].sDataType;
                    XmlNode xmlSizeNode = doc.CreateNode(XmlNodeType.Element, "data_size", null);
                    xmlSizeNode.InnerText = listModuleRegister[iRegNum].sSize;
                    XmlNode xmlUnitsNode = doc.CreateNode(XmlNodeType.Element, "units", null);
                    xmlUnitsNode.InnerText = listModuleRegister[iRegNum].sUnits;
                    XmlNode xmlResourceNode = doc.CreateNode(XmlNodeType.Element, "resource", null);
                    xmlResourceNode.InnerText = listModuleRegister[iRegNum].sObjectResource;
                    XmlNode xmlCategoryNode = doc.CreateNode(XmlNodeType.Element, "category", null);
                    xmlCategoryNode.InnerText = listModuleRegister[iRegNum].sCategory;
                    XmlNode xmlHiddenNode = doc.CreateNode(XmlNodeType.Element, "hidden", null);
                    if (listModuleRegister[iRegNum].sHidden.Length == 0)
                    {
                        xmlHiddenNode.InnerText = "none";
                    }
                    else
                    {
                        xmlHiddenNode.InnerText = listModuleRegister[iRegNum].sHidden;
                    }
                    XmlNode xmlReadOnlyNode = doc.CreateNode(XmlNodeType.Element, "readonly", null);
                    if (listModuleRegister[iRegNum].sReadOnly.Length == 0)
                    {
                        xmlReadOnlyNode.InnerText = "none";
                    }
                    else
                    {
                        xmlReadOnlyNode.InnerText = listModuleRegister[iRegNum].sReadOnly;
                    }
                    XmlNode xmlPasswordNode = doc.CreateNode(XmlNodeType.Element, "password", null);
                    if (listModuleRegister[iRegNum].sPassword.Length == 0)
                    {
                        xmlPasswordNode.InnerText = "none";
                    }
                    else
                    {
                        xmlPasswordNode.InnerText = listModuleRegister[iRegNum].sPassword;
                    }
                    XmlNode xmlRangeMinNode = doc.CreateNode(XmlNodeType.Element, "rangemin", null);
                    xmlRangeMinNode.InnerText = listModuleRegister[iRegNum].sRangeMin;
                    XmlNode xmlSettingNode = doc.CreateNode(XmlNodeType.Element, "setting", null);
                    xmlSettingNode.InnerText = listModuleRegister[iRegNum].sSetting;
                    XmlNode xmlRangeMaxNode = doc.CreateNode(XmlNodeType.Element, "rangemax", null);
                    xmlRangeMaxNode.InnerText = listModuleRegister[iRegNum].sRangeMax;
                    XmlNode xmlEnumTypeNode = doc.CreateNode(XmlNodeType.Element, "enum_type", null);
                    xmlEnumTypeNode.InnerText = listModuleRegister[iRegNum].sEnumType;
                    XmlNode xmlEnumCountNode = doc.CreateNode(XmlNodeType.Element, "enum_count", null);
                    xmlEnumCountNode.InnerText = listModuleRegister[iRegNum].sEnumCount;

                    xmlObjectNode.AppendChild(xmlIDNode);
                    xmlObjectNode.AppendChild(xmlNameNode);
                    xmlObjectNode.AppendChild(xmlTypeNode);
                    xmlObjectNode.AppendChild(xmlSizeNode);
                    xmlObjectNode.AppendChild(xmlUnitsNode);
                    xmlObjectNode.AppendChild(xmlResourceNode);
                    xmlObjectNode.AppendChild(xmlCategoryNode);
                    xmlObjectNode.AppendChild(xmlHiddenNode);
                    xmlObjectNode.AppendChild(xmlReadOnlyNode);
                    xmlObjectNode.AppendChild(xmlPasswordNode);
                    xmlObjectNode.AppendChild(xmlRangeMinNode);
                    xmlObjectNode.AppendChild(xmlSettingNode);
                    xmlObjectNode.AppendChild(xmlRangeMaxNode);
                    xmlObjectNode.AppendChild(xmlEnumTypeNode);
                    xmlObjectNode.AppendChild(xmlEnumCountNode);

                    // Don't write out to the doc the ones that are hidden

                    if (xmlHiddenNode.InnerText != "Hidden")
                    {
                        docNode.AppendChild(xmlObjectNode);
                    }
                }
                doc.Save(sDevicePath + sModbusRegistersDocName);

            }
            catch (Exception x)
            {

                string sString;
                sString = x.Message;
                ShowError("WriteModbusRegisterListXML Error : " + sString);
            }

        }










        /************************************************************************************


        END OF Application, BEGIN OLD COMPILE OPTIONS


        *************************************************************************************/

        //#####################################################################################
        //
        // ReadSlateModuleListXML()
        //
        // Reads the module type file names from the module list
        //#####################################################################################
        private void ReadSlateModuleListXML()
        {

            try
            {
                xmlSlateModuleTypeListDoc.XmlResolver = null;
                xmlSlateModuleTypeListDoc.Load(sDatabasePath + "SlateModuleList.xml");

                XmlNodeList xmlModuleNodes = xmlSlateModuleTypeListDoc.SelectNodes("/doc/data/module");
                int iModuleCount = xmlModuleNodes.Count;

                foreach (XmlNode xmlnode in xmlModuleNodes)
                {
                    ModuleTypeFileNames.Add(xmlnode["identifier"].InnerText, xmlnode["file"].InnerText);

                }

            }
            catch (Exception x)
            {
                string sString;
                sString = x.Message;
                MessageBox.Show("ReadSlateModuleListXML XML Error : " + sString);
            }
        }

        //#####################################################################################
        //
        // CreateRegisterDataTypeTable()
        //
        //#####################################################################################
        public void CreateRegisterDataTypeTable()
        {
            dictRegisterDataTypes.Clear();

            dictRegisterDataTypes.Add(MR_TYPE_BOOL, MR_TYPE_BOOL_ENUM);
            dictRegisterDataTypes.Add(MR_TYPE_ENUMSINGLE, MR_TYPE_ENUMSINGLE_ENUM);
            dictRegisterDataTypes.Add(MR_TYPE_ENUMMULTI, MR_TYPE_ENUMMULTI_ENUM);
            dictRegisterDataTypes.Add(MR_TYPE_U8, MR_TYPE_U8_ENUM);
            dictRegisterDataTypes.Add(MR_TYPE_S8, MR_TYPE_S8_ENUM);
            dictRegisterDataTypes.Add(MR_TYPE_U16, MR_TYPE_U16_ENUM);
            dictRegisterDataTypes.Add(MR_TYPE_S16, MR_TYPE_S16_ENUM);
            dictRegisterDataTypes.Add(MR_TYPE_U32, MR_TYPE_U32_ENUM);
            dictRegisterDataTypes.Add(MR_TYPE_S32, MR_TYPE_S32_ENUM);
            dictRegisterDataTypes.Add(MR_TYPE_F32, MR_TYPE_F32_ENUM);
            dictRegisterDataTypes.Add(MR_TYPE_STRING, MR_TYPE_STRING_ENUM);
            dictRegisterDataTypes.Add(MR_TYPE_LABELVALUE, MR_TYPE_LABELVALUE_ENUM);
            dictRegisterDataTypes.Add(MR_TYPE_SAFETYPACKAGE, MR_TYPE_SAFETYPACKAGE_ENUM);

        }

        //#####################################################################################
        //
        // RemoveModuleFromResource() - Takes a module number preceded module resource and
        // returns the module resource without the module number
        // m14k7 becomes k7
        //#####################################################################################
        public string RemoveModuleFromResource(string sModRegResource)
        {
            string sNewResource = sModRegResource;

            if (sModRegResource.Length > 1 && sModRegResource.Substring(0, 1) == "m")
            {
                if (sModRegResource.Substring(2, 1) == "r" || sModRegResource.Substring(2, 1) == "k" || sModRegResource.Substring(2, 1) == "t")
                {
                    return sModRegResource.Substring(2);
                }
                if (sModRegResource.Substring(3, 1) == "r" || sModRegResource.Substring(3, 1) == "k" || sModRegResource.Substring(3, 1) == "t")
                {
                    return sModRegResource.Substring(3);
                }
            }
            return sNewResource;            
        }


        //#####################################################################################
        //
        // GetEnumsList()
        //
        //#####################################################################################
        public string[] GetEnumsList(string sEnumID)
        {
            if (xmlSlateEnumDoc == null)
            {
                return null;
            }        

            try
            {
                XmlNodeList xmlEnumNodes = xmlSlateEnumDoc.SelectNodes("/doc/data/Enum");
                int iEnumCount = xmlEnumNodes.Count;
                int index = 0;

                foreach (XmlNode xmlnode in xmlEnumNodes)
                {
                    if (xmlnode["E_EnumID"].InnerText == sEnumID)
                    {
                        string sEnumName = xmlnode["E_Name"].InnerText;
                        if (sEnumName != "500 ohm RTD  temperature sensor")
                        {
                            index++;
                        }
                    }
                }
                string[] saEnumTableList = new string[index];
                index = 0;
                foreach (XmlNode xmlnode in xmlEnumNodes)
                {
                    if (xmlnode["E_EnumID"].InnerText == sEnumID)
                    {
                        string sEnumName = xmlnode["E_Name"].InnerText;
                        string sEnumValue = xmlnode["E_Value"].InnerText;
                        if (sEnumName != "500 ohm RTD  temperature sensor")
                        {
                            saEnumTableList[index] = sEnumName + "," + sEnumValue;
                            index++;
                        }
                    }
                }
                return saEnumTableList;

            }
            catch (Exception x)
            {
                string sString;
                sString = x.Message;
                ShowError("GetComboBoxEnums Error : " + sString);

                return null;
            }
        }


        //#####################################################################################
        //
        // GetDataTypeName()
        //
        // @param - sDataType - String containing an Enum ID representing a Data Type
        // @return - String containing a textual representation of the Data Type
        //#####################################################################################
        public string GetDataTypeName(string sDataType)
        {
            string sDataTypeName = "";

            if (sDataType == MR_TYPE_BOOL_ENUM.ToString()) { sDataTypeName = MR_TYPE_BOOL; }
            else if (sDataType == MR_TYPE_ENUMSINGLE_ENUM.ToString()) { sDataTypeName = MR_TYPE_ENUMSINGLE; }
            else if (sDataType == MR_TYPE_ENUMMULTI_ENUM.ToString()) { sDataTypeName = MR_TYPE_ENUMMULTI; }
            else if (sDataType == MR_TYPE_U8_ENUM.ToString()) { sDataTypeName = MR_TYPE_U8; }
            else if (sDataType == MR_TYPE_S8_ENUM.ToString()) { sDataTypeName = MR_TYPE_S8; }
            else if (sDataType == MR_TYPE_U16_ENUM.ToString()) { sDataTypeName = MR_TYPE_U16; }
            else if (sDataType == MR_TYPE_S16_ENUM.ToString()) { sDataTypeName = MR_TYPE_S16; }
            else if (sDataType == MR_TYPE_U32_ENUM.ToString()) { sDataTypeName = MR_TYPE_U32; }
            else if (sDataType == MR_TYPE_S32_ENUM.ToString()) { sDataTypeName = MR_TYPE_S32; }
            else if (sDataType == MR_TYPE_F32_ENUM.ToString()) { sDataTypeName = MR_TYPE_F32; }
            else if (sDataType == MR_TYPE_F32_ENUM.ToString()) { sDataTypeName = MR_TYPE_F32; }
            else if (sDataType == MR_TYPE_STRING_ENUM.ToString()) { sDataTypeName = MR_TYPE_STRING; }
            else if (sDataType == MR_TYPE_LABELVALUE_ENUM.ToString()) { sDataTypeName = MR_TYPE_LABELVALUE; }
            else if (sDataType == MR_TYPE_SAFETYPACKAGE_ENUM.ToString()) { sDataTypeName = MR_TYPE_SAFETYPACKAGE; }
            return sDataTypeName;
        }

    }
}
