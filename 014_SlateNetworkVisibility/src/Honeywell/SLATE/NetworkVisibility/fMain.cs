/*
 * Reads the list of module registers for one device, gives each register a BACnet or Modbus number
 * and an object name, and opens one of three configuration dialogs from the main window. On load
 * it reads the device info file to find the device folder, deletes the old output files, and
 * closes itself unless a built register file and a module list exist there. The dialogs get this
 * form and share its state: listModuleRegister holds one record per register, dictModuleRegister
 * points to those same records by a uuid$name$number key, and the sorted dictionaries hold list
 * indexes in output order. The merge and numbering methods only act on records that
 * ReadModuleRegisterListXML has loaded, so it must run before them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Honeywell.SLATE.Common.Helpers;
using System.Xml;


namespace Honeywell.SLATE.NetworkVisibility
{
    public partial class fMain : Form
    {
        #region Public Variables

        /// <summary>
        /// File name of the BACnet output, deleted from the device folder each time the form loads.
        /// </summary>
        private const string SlateNetworkVisibilityBACnet = "SlateNetworkVisibilityBACnet.xml";
        /// <summary>
        /// File name of the Modbus output, deleted the same way as the BACnet one.
        /// </summary>
        private const string SlateNetworkVisibilityModbus = "SlateNetworkVisibilityModbus.xml";

        /// <summary>
        /// Static fields are set before instance field initializers run, so sVersion below can read
        /// this value and the date field safely.
        /// </summary>
        public static string sNetworkVisibilityToolVersion = "0.32";
        public static string sNetworkVisibilityToolVersionDate = "4/23/24";
        public string sVersion = "   [Version " + sNetworkVisibilityToolVersion + " " + sNetworkVisibilityToolVersionDate + "]";

        public string sStationName = "";
        public string sDeviceName = "";
        public string sDevicePath = "";

        /// <summary>
        /// Main register store, one record per register element, in file order. The sorted
        /// dictionaries below store indexes into this list, so they go stale whenever the list is
        /// reloaded.
        /// </summary>
        public List<ModuleRegisterData> listModuleRegister = new List<ModuleRegisterData>();
        /// <summary>
        /// Holds the same record objects as the list, keyed as module UUID, name and register
        /// number joined by '$'. Changing a record found here also changes the one in the list.
        /// </summary>
        public Dictionary<string, ModuleRegisterData> dictModuleRegister = new Dictionary<string, ModuleRegisterData>();
        /// <summary>
        /// Maps a six-digit object ID plus the register name to a list index. It is filled by
        /// SortObjectList.
        /// </summary>
        public SortedDictionary<string, int> dictSortModuleRegister = new SortedDictionary<string, int>();
        /// <summary>
        /// Maps a module and register sort key to a list index. AssignModbusRegisterNumbers fills
        /// it and uses it to hand out numbers in key order.
        /// </summary>
        public SortedDictionary<string, int> dictSortModuleRegisterModbus = new SortedDictionary<string, int>();
        /// <summary>
        /// Maps each data type name to its numeric code. It is filled by
        /// CreateRegisterDataTypeTable.
        /// </summary>
        public Dictionary<string, int> dictRegisterDataTypes = new Dictionary<string, int>();
        public Dictionary<string, int> dictModules = new Dictionary<string, int>();

        #region Data Types
        /// <summary>
        /// Each data type comes as a name and a numeric code. A register's sDataType holds the code
        /// as text, so comparisons elsewhere use the code's ToString(). For example, "14" stands
        /// for the String type.
        /// </summary>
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
        #endregion

        #region BACnet Type Numbers
        /// <summary>
        /// These numbers follow the standard BACnet object-type enumeration. AssignObjectProperties
        /// stores them as text in sObjectBACnetType.
        /// </summary>
        public int BACNET_TYPE_AI = 0;
        public int BACNET_TYPE_AO = 1;
        public int BACNET_TYPE_AV = 2;
        public int BACNET_TYPE_BI = 3;
        public int BACNET_TYPE_BO = 4;
        public int BACNET_TYPE_BV = 5;
        public int BACNET_TYPE_DEVICE = 8;
        public int BACNET_TYPE_MV = 19;
        public int BACNET_TYPE_SV = 40;
        #endregion

        #endregion

        #region Public Screen and Module Config

        /// <summary>
        /// One register read from SlateModReg.xml. Most fields keep the raw XML text. iObjectID
        /// holds a BACnet ID or a Modbus register number, whichever step last wrote it.
        /// </summary>
        public class ModuleRegisterData
        {
            public int iObjectID = 0;
            public int iModuleNumber = 0;
            public int iRegisterNumber = 0;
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
            public string sEnumType = "";
            public string sEnumCount = "";
        }
        #endregion

        /// <summary>
        /// InitializeComponent sets Text to "fMain", so the title must be set after it or the
        /// designer value would remain.
        /// </summary>
        public fMain()
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterScreen;
            Text = "SLATE Network Visibility Program" + sVersion;
        }

        private string _axToolVersion;
        
        /// <summary>
        /// Computed the first time it is read, then cached. If the helper returns null, the next
        /// read calls it again.
        /// </summary>
        public string AXToolVersion
        {
            get
            {
                return _axToolVersion ?? (_axToolVersion = NiagaraHelper.GetAxToolVersion());
            }
        }
        #region buttonClickEvents

        //---------------------------------------------------------------
        private void buttonRegisterVisibility_Click(object sender, EventArgs e)
        {
            // TopMost is turned off so the modal dialog is not held behind this window. The main
            // window is hidden while the dialog is open.
            this.TopMost = false;
            // This form is passed to the dialog as fMainForm. ShowDialog blocks until the dialog
            // closes, so the window is shown again only after that.
            fVisibility fVbs = new fVisibility();
            fVbs.fMainForm = this;
            fVbs.StartPosition = FormStartPosition.CenterParent;
            this.Visible = false;
            fVbs.ShowDialog();
            this.Visible = true;
        }

        //---------------------------------------------------------------
        private void buttonBACnet_Click(object sender, EventArgs e)
        {
            this.TopMost = false;
            // Works the same way as the visibility button, but opens the BACnet dialog.
            fBACnet fBAC = new fBACnet();
            fBAC.fMainForm = this;
            fBAC.StartPosition = FormStartPosition.CenterParent;
            this.Visible = false;
            fBAC.ShowDialog();
            this.Visible = true;
        }

        //---------------------------------------------------------------
        private void buttonModBus_Click(object sender, EventArgs e)
        {
            this.TopMost = false;
            // Works the same way as the visibility button, but opens the Modbus dialog.
            fModBus fMB = new fModBus();
            fMB.fMainForm = this;
            fMB.StartPosition = FormStartPosition.CenterParent;
            this.Visible = false;
            fMB.ShowDialog();
            this.Visible = true;
        }

        //---------------------------------------------------------------
        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region loadEvents

        //---------------------------------------------------------------
        private void fMain_Load(object sender, EventArgs e)
        {
            // TopMost is set here and turned off by each button before it opens a dialog.
            TopMost = true;
            // When reading fails, ReadDeviceInfoXML has already shown its own error. This second
            // error box can also close the form if Abort is chosen.
            if (ReadDeviceInfoXML() == false)
            {
                ShowError("No Device Information File");
                return;
            }
            // Old generated BACnet and Modbus output files are deleted every time this form opens.
            FilesystemHelper.DeleteFile(Path.Combine(sDevicePath, SlateNetworkVisibilityBACnet));
            FilesystemHelper.DeleteFile(Path.Combine(sDevicePath, SlateNetworkVisibilityModbus));

            // The file name is joined to sDevicePath without a separator, so the path only points
            // inside the device folder if sDevicePath already ends in one.
            if (File.Exists(this.sDevicePath + "SlateModReg.xml") == false)
            {
                // The buttons are disabled before Close so nothing can be clicked while the form
                // shuts down from inside its own Load event.
                buttonRegisterVisibility.Enabled = false;
                buttonBACnet.Enabled = false;
                buttonModBus.Enabled = false;
                MessageBox.Show("Build System before configuring network visibility", "SLATE Network Visibility Error");
                Close();
                return;
            }

            // A missing modules.xml closes the form, but the buttons stay enabled, unlike the
            // check above.
            if (!File.Exists(Path.Combine(sDevicePath, "modules.xml")))
            {
                MessageBox.Show("No Modules Selected. Select modules with 'Module Selection' button", "SLATE Mocule Configuration");
                Close();
            }
        }
        #endregion
        #region Error Event
        /// <summary>
        /// Shows an Abort/Retry/Ignore box. Only Abort closes the form. Whatever is chosen, control
        /// goes back to the caller, which then carries on or returns.
        /// </summary>
        private void ShowError(string sErrorText)
        {
            if (MessageBox.Show(sErrorText, "SLATE Compiler Error", MessageBoxButtons.AbortRetryIgnore) == DialogResult.Abort)
            {
                Close();  // Close the form.
            }
            // else do nothing, just stay on the form
        }
        #endregion

        #region Compile Debug
        private void CompileDebugOut(string sText)
        {
            // The second argument opens the file in append mode. Each call opens the log, adds one
            // line and closes it again, so lines build up across runs.
            using (StreamWriter file = new StreamWriter(Path.Combine(sDevicePath, "SlateCompile.txt"), true))
            {
                file.WriteLine(sText);
            }
        }
        #endregion

        #region Process Device Information XML
        /// <summary>
        /// Sets the station name, device name and device path from the device info file, and
        /// returns true on success. If a child element is missing, its indexer gives null, the
        /// InnerText call throws, and the method ends up in the catch block and returns false.
        /// </summary>
        private bool ReadDeviceInfoXML()
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                SlateCommandLineHelper SlateCmdHelper = new SlateCommandLineHelper();
                // The folder comes from the command-line helper. The outer Path.Combine has one
                // argument and returns it unchanged.
                string DeviceInfoXMLfile = Path.Combine(Path.Combine(SlateCmdHelper.GetDevicePath(), "SlateDeviceInfo.xml"));
                doc.Load(DeviceInfoXMLfile);
                XmlNode node = doc.DocumentElement;
                // Process the contents of each node.
                sStationName = node["station_name"].InnerText;
                sDeviceName = node["device_name"].InnerText;
                // Every later file path in this class starts from this value.
                sDevicePath = node["device_path"].InnerText;
                return true;
            }
            catch (Exception ex)
            {
                ShowError("Can't Read Device Info File, execute program from Niagara AX" + ex.Message);
                return false;
            }

        }
        #endregion

        #region Module Register List
        /// <summary>
        /// Rebuilds the register store from SlateModReg.xml, which holds modules, each with
        /// categories, each with registers. Every register element becomes a record in the list.
        /// Only the first record for each key goes into the dictionary, so a duplicate key stays in
        /// the list but cannot be found by the merge methods.
        /// </summary>
        public void ReadModuleRegisterListXML()
        {
            // All three collections are cleared so a repeated call does not add records twice.
            listModuleRegister.Clear();
            dictModules.Clear();
            dictModuleRegister.Clear();
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(sDevicePath + "SlateModReg.xml");
                // select all modues
                XmlNodeList nodeListModules = doc.SelectNodes("/doc/module");
                foreach (XmlNode moduleNode in nodeListModules)
                {

                    XmlElement moduleInfo = moduleNode["module_info"];
                    // Module and register numbers are stored with one leading character that
                    // Substring(1) removes before parsing. For example, the text "x12" gives 12.
                    string sModuleNumber = moduleInfo["module_number"].InnerText;
                    string sModuleUUID = moduleInfo["module_uuid"].InnerText;
                    // select categories
                    XmlNodeList nodeListCategory = moduleNode.SelectNodes("category");
                    foreach (XmlNode categoryNode in nodeListCategory)
                    {
                        XmlElement categoryInfo = categoryNode["category_info"];
                        string sCategoryName = categoryInfo["category_name"].InnerText;
                        string sCategorySort = categoryInfo["category_sort"].InnerText;
                        XmlNodeList nodeListRegister = categoryNode.SelectNodes("register");
                        foreach (XmlNode registerNode in nodeListRegister)
                        {
                            XmlElement registerInfo = registerNode["register_info"];
                            string sRegisterNumber = registerInfo["register_number"].InnerText;

                            // Add the registers to the list for display 
                            var mods = new ModuleRegisterData
                            {
                                iObjectID = 0,
                                iModuleNumber = Convert.ToInt32(sModuleNumber.Substring(1)),
                                sModuleUUID = sModuleUUID,
                                iRegisterNumber = Convert.ToInt32(sRegisterNumber.Substring(1)),
                                sName = registerInfo["register_name"].InnerText,
                                sSymbName = registerInfo["register_symbname"].InnerText,
                                sCategory = sCategoryName,
                                sCategorySort = sCategorySort,
                                sDescription = registerInfo["register_description"].InnerText,
                                sDataType = registerInfo["register_datatype"].InnerText,
                                sSize = registerInfo["register_size"].InnerText,
                                sAccess = registerInfo["register_access"].InnerText,
                                sFlags = registerInfo["register_flags"].InnerText,
                                sVisibilityFlags = registerInfo["register_visibility_flags"].InnerText,
                                sUnits = registerInfo["register_units"].InnerText,
                                sIOtype = registerInfo["register_io_type"].InnerText,
                                sRangeMin = registerInfo["register_min_value"].InnerText,
                                sRangeMax = registerInfo["register_max_value"].InnerText,
                                sEnumType = registerInfo["register_enum_type"].InnerText,
                                sEnumCount = registerInfo["register_enum_count"].InnerText,

                            };
                            // Hide all registers except registers 1000 to 1999 of module 1
                            if (mods.iModuleNumber != 1 || (mods.iRegisterNumber < 1000 || mods.iRegisterNumber >= 2000 ))
                            {
                                // Visible by default only if module 1 and register 1000 to 1999.
                                // Module 1 register 1500 stays visible; module 1 register 2000 and
                                // module 2 register 1500 are marked Hidden. The saved visibility
                                // file can change this later.
                                mods.sHidden = "Hidden";
                            }
                            listModuleRegister.Add(mods);
                            // The key uses the parsed register number. Module UUID "A", name
                            // "Temp" and number 1005 give "A$Temp$1005", and the load methods must
                            // build exactly this string to find the record.
                            string sKey = string.Format("{0}${1}${2}", mods.sModuleUUID, mods.sName, mods.iRegisterNumber);
                            if (!(dictModuleRegister.ContainsKey(sKey))) { dictModuleRegister.Add(sKey, mods); }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                ShowError("ReadModuleRegisterListXML Error : " + ex.Message);
                // Any missing element or number that cannot be parsed ends up here. Only the list
                // is emptied; the dictionary keeps the entries added before the failure.
                listModuleRegister.Clear();
            }

        }
        #endregion

        #region Assign Object IDs
        /// <summary>
        /// Gives BACnet IDs. Physical I/O registers get sequential IDs starting at 100 in list
        /// order, then Network I/O continues the count. For example, three Physical I/O registers
        /// get 100 to 102 and the first Network I/O register gets 103.
        /// </summary>
        public void AssignObjectIDs()
        {

            int iTempObjID = 100;

            // Assign Object IDs first to Physical I/O
            foreach (var r in listModuleRegister.Where(r => r.sCategory == "Physical I/O"))
            {
                r.iObjectID = iTempObjID++;
            }

            // Assign Object IDs next to Network I/O
            foreach (var r in listModuleRegister.Where(r => r.sCategory == "Network I/O"))
            {
                r.iObjectID = iTempObjID++;
            }

            // Assign Object IDs to all other register accessed by modbus
            foreach (var r in listModuleRegister.Where(r => r.sIOtype == "Register"))
            {
                // A register whose IO type is "Register" gets the module number times 10000 plus
                // the register number. Module 2 register 1005 gives 21005. This loop runs last, so
                // it overwrites any sequential ID given above.
                r.iObjectID = r.iModuleNumber * 10000 + r.iRegisterNumber;
            }

        }
        #endregion
        #region Assign Modbus Register Numbers
        /// <summary>
        /// Gives Modbus register numbers to visible records that still have ID 0. Numbering starts
        /// just past the highest existing ID, plus that register's width. It assigns Physical I/O
        /// first, then Network I/O, then Register-type entries, each pass walking the sorted keys
        /// in order.
        /// </summary>
        public void AssignModbusRegisterNumbers()
        {
            dictSortModuleRegisterModbus.Clear();
            int iMaxObjID = 0;
            // Numbering starts at 1 when no record already has an ID.
            int iNextObjID = 001;
            for (int i = 0; i < listModuleRegister.Count; i++)
            {
                string strSortModReg;
                var r = listModuleRegister[i];
                // I/O keys start with "00", followed by the module and register numbers. Module 1
                // register 5 gives "00010005". Other keys repeat the module number: module 1
                // register 1500 gives "01011500". This way I/O registers sort before the rest for
                // modules 1 and up. When keys repeat, the first index wins.
                if (r.sCategory == "Physical I/O" || r.sCategory == "Network I/O") { strSortModReg = string.Format("00{0:D2}{1:D4}", r.iModuleNumber, r.iRegisterNumber); }
                else { strSortModReg = string.Format("{0:D2}{0:D2}{1:D4}", r.iModuleNumber, r.iRegisterNumber); }
                if (!(dictSortModuleRegisterModbus.ContainsKey(strSortModReg))) { dictSortModuleRegisterModbus.Add(strSortModReg, i); }
                // The scan follows list order. If two records share the highest ID, the later
                // one's width decides the next free number. For example, a highest ID of 40 with
                // size 4 gives 42.
                if (r.iObjectID > 0 && r.iObjectID >= iMaxObjID)
                {
                    iMaxObjID = r.iObjectID;
                    iNextObjID = r.iObjectID + GetModbusRegisterCount(r.sSize, r.sDataType);
                }
            }

            // Assign Object IDs first to Physical I/O
            foreach (int r in dictSortModuleRegisterModbus.Values)
            {
                ModuleRegisterData mr = listModuleRegister[r];
                // The ID == 0 test skips numbers loaded from a saved Modbus file, so those stay as
                // they are.
                if (mr.sCategory == "Physical I/O" && mr.sHidden != "Hidden" && mr.iObjectID == 0)
                {
                    mr.iObjectID = iNextObjID;
                    iNextObjID = iNextObjID + GetModbusRegisterCount(mr.sSize, mr.sDataType);

                }
            }

            // Assign Object IDs to Network I/O
            foreach (int r in dictSortModuleRegisterModbus.Values)
            {
                ModuleRegisterData mr = listModuleRegister[r];
                if (mr.sCategory == "Network I/O" && mr.sHidden != "Hidden" && mr.iObjectID == 0)
                {
                    mr.iObjectID = iNextObjID;
                    iNextObjID = iNextObjID + GetModbusRegisterCount(mr.sSize, mr.sDataType);

                }
            }

            // Assign Object IDs to all other register accessed by modbus
            foreach (int r in dictSortModuleRegisterModbus.Values)
            {
                ModuleRegisterData mr = listModuleRegister[r];
                if (mr.sIOtype == "Register" && mr.sHidden != "Hidden" && mr.iObjectID == 0)
                {
                    mr.iObjectID = iNextObjID;
                    iNextObjID = iNextObjID + GetModbusRegisterCount(mr.sSize, mr.sDataType);
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns how many 16-bit Modbus registers a value takes. If the size is not a number, the
        /// result is 1.
        /// </summary>
        private int GetModbusRegisterCount(string sRegisterSize, string sRegisterDataType)
        {
            int iRegisterSize;
            try
            {
                iRegisterSize = Convert.ToInt32(sRegisterSize);
            }
            catch (Exception)
            {
                return 1;
            }
            // sDataType holds the numeric code as text, so it is compared with "14" and "15". For
            // these text types, the size is divided by two and rounded up: size 5 gives 2, then
            // 2*2 is not 5, so the result is 3.
            if (sRegisterDataType == MR_TYPE_STRING_ENUM.ToString() || sRegisterDataType == MR_TYPE_LABELVALUE_ENUM.ToString())

            {
                int iTemp = iRegisterSize / 2;
                if (iTemp * 2 == iRegisterSize) { return iTemp; }
                else
                {
                    return iTemp + 1;
                }
            }
            // Sizes 0, 1 and 2 fit in one register, and size 4 takes two. Any other size is
            // returned unchanged, so size 3 gives 3 and size 8 gives 8.
            if (iRegisterSize == 0 || iRegisterSize == 1 || iRegisterSize == 2) { return 1; }
            if (iRegisterSize == 4) { return 2; }
            return iRegisterSize;

        }

        #region Assign Object Properties
        /// <summary>
        /// Builds each record's BACnet object name, type and resource from its symbolic name, data
        /// type and IO type. It overwrites any name set earlier by
        /// LoadSlateNetworkVisibilityBACnetXML.
        /// </summary>
        public void AssignObjectProperties()
        {
            foreach (var r in listModuleRegister)
            {
                string tempObjectName = r.sSymbName.Replace(":", "_");
                // Colons become underscores and a leading "VAR_" is removed. "VAR_Temp:Set"
                // becomes "Temp_Set".
                if (tempObjectName.StartsWith("VAR_")) { tempObjectName = tempObjectName.Substring(4); }
                // The default is Analog Value. The data type can change it to a String, Multistate
                // or Binary Value.
                string tempBACnetType = BACNET_TYPE_AV.ToString();
                if (r.sDataType == MR_TYPE_STRING_ENUM.ToString())
                {
                    tempBACnetType = BACNET_TYPE_SV.ToString();
                }
                else if (r.sDataType == MR_TYPE_LABELVALUE_ENUM.ToString())
                {
                    tempBACnetType = BACNET_TYPE_SV.ToString();
                }
                else if (r.sDataType == MR_TYPE_ENUMSINGLE_ENUM.ToString())
                {
                    tempBACnetType = BACNET_TYPE_MV.ToString();
                }
                else if (r.sDataType == MR_TYPE_ENUMMULTI_ENUM.ToString())
                {
                    tempBACnetType = BACNET_TYPE_MV.ToString();
                }
                else if (r.sDataType == MR_TYPE_BOOL_ENUM.ToString())
                {
                    tempBACnetType = BACNET_TYPE_BV.ToString();
                }
                // The IO type is checked after the data type, so a physical point becomes AI, AO,
                // BI or BO whatever its data type.
                if (r.sIOtype == "Binary Input")
                {
                    tempBACnetType = BACNET_TYPE_BI.ToString();
                }
                else if (r.sIOtype == "Binary Output")
                {
                    tempBACnetType = BACNET_TYPE_BO.ToString();
                }
                else if (r.sIOtype == "Modulating Input")
                {
                    tempBACnetType = BACNET_TYPE_AI.ToString();
                }
                else if (r.sIOtype == "Modulating Output")
                {
                    tempBACnetType = BACNET_TYPE_AO.ToString();
                }
                // For module 3, "Temp_Set" becomes "m3Temp_Set", and register 1005 gets the
                // resource "m3r1005".
                r.sObjectName = string.Format("m{0}{1}", r.iModuleNumber, tempObjectName);
                r.sObjectBACnetType = tempBACnetType;
                r.sObjectResource = "m" + r.iModuleNumber.ToString() + "r" + r.iRegisterNumber.ToString();
            }
        }
        #endregion

        #region Sort Object List
        /// <summary>
        /// Orders the list by object ID, then by name, so that string order matches number order.
        /// ID 105 with name "Temp" gives the key "000105Temp". Of records with equal keys, only the
        /// first index is kept.
        /// </summary>
        public void SortObjectList()
        {
            dictSortModuleRegister.Clear();
            for (int i = 0; i < listModuleRegister.Count; i++)
            {
                if (!(dictSortModuleRegister.ContainsKey(listModuleRegister[i].iObjectID.ToString("D6") + listModuleRegister[i].sName)))
                {
                    dictSortModuleRegister.Add(listModuleRegister[i].iObjectID.ToString("D6") + listModuleRegister[i].sName, i);
                }
            }
        }
        #endregion

        //---------------------------------------------------------------
        #region Load SlateNetworkVisibility.xml File
        public void LoadSlateNetworkVisibilityXML()
        {

            XmlDocument doc = new XmlDocument();
            // With no saved file, the defaults from ReadModuleRegisterListXML are kept.
            if (!File.Exists(this.sDevicePath + "SlateNetworkVisibility.xml")) { return; }
            try
            {
                doc.Load(this.sDevicePath + "SlateNetworkVisibility.xml");
                XmlNodeList nodeRegistervisibility = doc.SelectNodes("/doc/register_visibility");
                foreach (XmlNode RegisterNode in nodeRegistervisibility)
                {
                    string regModuleUUIDVar = RegisterNode["moduleUUID"].InnerText;
                    string regRegisterNumberVar = RegisterNode["register_number"].InnerText;
                    string regNameVar = RegisterNode["name"].InnerText;
                    // The file's register_number text must match the parsed integer form used in
                    // dictModuleRegister's key, or the entry is skipped.
                    string sKey = (regModuleUUIDVar) + "$" + regNameVar + "$" + regRegisterNumberVar ;
                    ModuleRegisterData reg;
                    if (this.dictModuleRegister.TryGetValue(sKey, out reg))
                    {
                        // Saved settings replace the defaults, including the Hidden value set at
                        // load time and the range limits read from SlateModReg.xml.
                        reg.sHidden = RegisterNode["hidden"].InnerText;
                        reg.sReadOnly = RegisterNode["readonly"].InnerText;
                        reg.sPassword = RegisterNode["password"].InnerText;
                        reg.sRangeMin = RegisterNode["rangemin"].InnerText;
                        reg.sRangeMax = RegisterNode["rangemax"].InnerText;
                    }
                }
            }
            catch (Exception ex)
            {
                // A missing child element or bad XML stops the loop. Entries applied before the
                // failure stay in place.
                MessageBox.Show("LoadSlateNetworkVisibilityXML XML Error : " + ex.Message);
            }
        }
        #endregion
        #region Load BACnet SlateNetworkVisibility.xml
        public void LoadSlateNetworkVisibilityBACnetXML()
        {
            XmlDocument doc = new XmlDocument();
            if (!File.Exists(this.sDevicePath + "SlateNetworkConfigBACnet.xml")) { return; }
            try
            {
                doc.Load(this.sDevicePath + "SlateNetworkConfigBACnet.xml");
                XmlNodeList nodebacnetobject = doc.SelectNodes("/doc/bacnet_object");
                foreach (XmlNode RegisterNode in nodebacnetobject)
                {
                    string regModuleUUIDVar = RegisterNode["moduleUUID"].InnerText;
                    string regRegisterNumberVar = RegisterNode["register_number"].InnerText;
                    // The saved file keys its entries by original_name, while name holds the
                    // object name the user may have changed, and that value is written into
                    // sObjectName.
                    string regNameVar = RegisterNode["original_name"].InnerText;

                    string sKey = (regModuleUUIDVar) + "$" + regNameVar + "$" + regRegisterNumberVar;
                    ModuleRegisterData reg;
                    if (this.dictModuleRegister.TryGetValue(sKey, out reg))
                    {
                        // A non-numeric id throws and goes to the catch block, so the entries
                        // after it are not applied.
                        reg.iObjectID = Convert.ToInt32(RegisterNode["id"].InnerText);
                        reg.sObjectName = RegisterNode["name"].InnerText;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("LoadSlateNetworkVisibilityBACnetXML XML Error : " + ex.Message);
            }
        }
        #endregion
        #region Load Modbus SlateNetworkVisibility.xml
        public void LoadSlateNetworkVisibilityModbusXML()
        {
            // All IDs are reset before the file check, so even with no saved file every record
            // ends at 0 and AssignModbusRegisterNumbers renumbers them all.
            foreach (var mr in this.listModuleRegister)
            {
                mr.iObjectID = 0;
            }
            XmlDocument doc = new XmlDocument();
            if (!File.Exists(this.sDevicePath + "SlateNetworkConfigModbus.xml")) { return; }
            try
            {
                doc.Load(this.sDevicePath + "SlateNetworkConfigModbus.xml");
                XmlNodeList nodemodbusregister = doc.SelectNodes("/doc/modbus_register");
                foreach (XmlNode RegisterNode in nodemodbusregister)
                {
                    string regModuleUUIDVar = RegisterNode["moduleUUID"].InnerText;
                    string regRegisterNumberVar = RegisterNode["register_number"].InnerText;
                    string regNameVar = RegisterNode["original_name"].InnerText;

                    string sKey = regModuleUUIDVar + "$" + regNameVar + "$" + regRegisterNumberVar;
                    ModuleRegisterData reg;
                    if (this.dictModuleRegister.TryGetValue(sKey, out reg))
                    {
                        // A saved number replaces the reset 0, so the numbering pass does not
                        // change it.
                        reg.iObjectID = Convert.ToInt32(RegisterNode["number"].InnerText);
                        reg.sObjectName = RegisterNode["name"].InnerText;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("LoadSlateNetworkVisibilityModbusXML XML Error : " + ex.Message);
            }
        }
        #endregion
        #region Register Data Types
        public void CreateRegisterDataTypeTable()
        {
            // Clearing first lets this run more than once; otherwise Add would throw on the
            // duplicate keys.
            this.dictRegisterDataTypes.Clear();
            this.dictRegisterDataTypes.Add(MR_TYPE_BOOL, this.MR_TYPE_BOOL_ENUM);
            this.dictRegisterDataTypes.Add(MR_TYPE_ENUMSINGLE, this.MR_TYPE_ENUMSINGLE_ENUM);
            this.dictRegisterDataTypes.Add(MR_TYPE_ENUMMULTI, this.MR_TYPE_ENUMMULTI_ENUM);
            this.dictRegisterDataTypes.Add(MR_TYPE_U8, this.MR_TYPE_U8_ENUM);
            this.dictRegisterDataTypes.Add(MR_TYPE_S8, this.MR_TYPE_S8_ENUM);
            this.dictRegisterDataTypes.Add(MR_TYPE_U16, this.MR_TYPE_U16_ENUM);
            this.dictRegisterDataTypes.Add(MR_TYPE_S16, this.MR_TYPE_S16_ENUM);
            this.dictRegisterDataTypes.Add(MR_TYPE_U32, this.MR_TYPE_U32_ENUM);
            this.dictRegisterDataTypes.Add(MR_TYPE_S32, this.MR_TYPE_S32_ENUM);
            this.dictRegisterDataTypes.Add(MR_TYPE_F32, this.MR_TYPE_F32_ENUM);
            this.dictRegisterDataTypes.Add(MR_TYPE_STRING, this.MR_TYPE_STRING_ENUM);
            this.dictRegisterDataTypes.Add(MR_TYPE_LABELVALUE, this.MR_TYPE_LABELVALUE_ENUM);
            this.dictRegisterDataTypes.Add(MR_TYPE_SAFETYPACKAGE, this.MR_TYPE_SAFETYPACKAGE_ENUM);
        }

        /// <summary>
        /// Turns a numeric code given as text, such as "6", into its type name, such as "U16". Any
        /// code not listed gives an empty string.
        /// </summary>
        public string GetDataTypeName(string sDataType)
        {
            string sdataTypeName = "";
            if (sDataType == this.MR_TYPE_BOOL_ENUM.ToString()) { sdataTypeName = this.MR_TYPE_BOOL; }
            else if (sDataType == this.MR_TYPE_ENUMSINGLE_ENUM.ToString()) { sdataTypeName = this.MR_TYPE_ENUMSINGLE; }
            else if (sDataType == this.MR_TYPE_ENUMMULTI_ENUM.ToString()) { sdataTypeName = this.MR_TYPE_ENUMMULTI; }
            else if (sDataType == this.MR_TYPE_U8_ENUM.ToString()) { sdataTypeName = this.MR_TYPE_U8; }
            else if (sDataType == this.MR_TYPE_S8_ENUM.ToString()) { sdataTypeName = this.MR_TYPE_S8; }
            else if (sDataType == this.MR_TYPE_U16_ENUM.ToString()) { sdataTypeName = this.MR_TYPE_U16; }
            else if (sDataType == this.MR_TYPE_S16_ENUM.ToString()) { sdataTypeName = this.MR_TYPE_S16; }
            else if (sDataType == this.MR_TYPE_U32_ENUM.ToString()) { sdataTypeName = this.MR_TYPE_U32; }
            else if (sDataType == this.MR_TYPE_S32_ENUM.ToString()) { sdataTypeName = this.MR_TYPE_S32; }
            else if (sDataType == this.MR_TYPE_F32_ENUM.ToString()) { sdataTypeName = this.MR_TYPE_F32; }
            else if (sDataType == this.MR_TYPE_STRING_ENUM.ToString()) { sdataTypeName = this.MR_TYPE_STRING; }
            else if (sDataType == this.MR_TYPE_LABELVALUE_ENUM.ToString()) { sdataTypeName = this.MR_TYPE_LABELVALUE; }
            else if (sDataType == this.MR_TYPE_SAFETYPACKAGE_ENUM.ToString()) { sdataTypeName = this.MR_TYPE_SAFETYPACKAGE; }
            return sdataTypeName;
        }
        #endregion
    }
}
