/*
 * Loads one device's description files when the program starts and keeps the results in public
 * fields, which the three report dialogs read through a reference back to this form. Load reads
 * the device info file beside the executable first, because it names the device and database
 * folders that every later path is built on; if that read fails, the window closes. Load then
 * builds two code tables in code, reads the units table and the enum document, and builds the
 * block list by joining the block map with the module, feature and binding files. Each later read
 * shows its own error and lets the other reads continue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace SlateReports
{
    /// <summary>
    /// Main window of the reports program. It reads the device named in SlateDeviceInfo.xml beside
    /// the executable and opens the BACnet, Modbus and wiresheet I/O block reports, which take the
    /// device path, the lookup tables and the block list from it.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Folder of the running executable. Only the device info file is looked for here; all
        /// other files sit in the folders that file names.
        /// </summary>
        private string sExecutionPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        // Station and device info from SlateDeviceInfo.xml file created by AX ITool
        public string sDeviceName = "";
        /// <summary>
        /// Folder of the device's own files: block map, selected modules and bindings. The report
        /// dialogs read this field as well.
        /// </summary>
        public string sDevicePath = "";
        /// <summary>
        /// Folder of the shared tables: units, enums, the module list and the module definition
        /// files that list names.
        /// </summary>
        private string sDatabasePath = "";

        // XML File Names
        private string sDeviceInfoDocXML = "SlateDeviceInfo.xml";
        public string sBACnetObjectsDocName = "SlateBACnetObjects.xml";
        public string sModbusRegistersDocName = "SlateModbusRegisters.xml";
        private string sModuleBindingsDocXML = "modulebindings.xml";
        private string sBlockMapDocXML = "SlatePreCompileBlockIOMap.xml";
        private string sSelectedModuleDocXML = "modules.xml";
        private string sModuleTypesDocXML = "SlateModuleList.xml";
        private string sEnumTypesDocXML = "SlateEnums.xml";
        private string sUnitTypesDocXML = "SlateUnits.xml";

        /// <summary>
        /// Stays loaded for the form's lifetime, so GetEnumList can query it whenever a report
        /// asks.
        /// </summary>
        private XmlDocument xmlSlateEnumDoc = new XmlDocument();

        // Lookup tables of the reports: BACnet object type, units code and register data type
        // code to their texts. A code missing here ends the report at that row.
        public Dictionary<string, string> dictBACnetTypes = new Dictionary<string, string>();
        public Dictionary<string, string> dictUnits = new Dictionary<string, string>();
        public Dictionary<string, string> dictRegisterDataTypes = new Dictionary<string, string>();

        /// <summary>
        /// One block of the block map, with the resource and feature its binding gives it. Blocks
        /// without a binding keep them empty.
        /// </summary>
        public class WiresheetBlockData
        {
            public string sBlockName = "";
            public string sBlockType = "";
            public string sBlockResource = "";
            public string sBlockFeatureType = "";
            public string sBlockFeatureName = "";
        }

        /// <summary>
        /// Filled in block map order by ReadBlockMapListXML, and emptied completely if any part of
        /// that read fails.
        /// </summary>
        public List<WiresheetBlockData> listWiresheetBlocks = new List<WiresheetBlockData>();
        /// <summary>
        /// Always equal to listWiresheetBlocks.Count, because both are reset and grown together.
        /// </summary>
        public int iWireSheetBlockCount = 0;


        public MainForm()
        {
            InitializeComponent();
            // Set after InitializeComponent and before the form is shown, so the window opens
            // centred.
            StartPosition = FormStartPosition.CenterScreen;
        }


        //#####################################################################################
        //
        // MainForm_Load()
        //
        //#####################################################################################
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Must run first: the device and database folders it reads begin every later file
            // path. This is the main form, so closing it during Load ends Application.Run and the
            // program.
            if (!ReadDeviceInfoXML())
            {
                Close();
                return;
            }
            // The two code tables need no files. Each of the three reads after them reports its
            // own failure and lets loading go on.
            CreateBACnetTypeTable();
            CreateRegisterDataTypeTable();
            ReadSlateUnitsXML();
            ReadSlateEnumXML();
            ReadBlockMapListXML();
        }


        private void buttonBACnet_Click(object sender, EventArgs e)
        {
            fBACnet fBACnet = new fBACnet();
            // The report reads the device path, lookup tables and block list through this
            // reference, so Load must already have filled them. A new report is made on each
            // click, and ShowDialog blocks this window until the report closes.
            fBACnet.fMainForm = this;
            fBACnet.StartPosition = FormStartPosition.CenterParent;
            fBACnet.ShowDialog();
        }

        private void buttonModbus_Click(object sender, EventArgs e)
        {
            fModbus fModbus = new fModbus();
            fModbus.fMainForm = this;
            fModbus.StartPosition = FormStartPosition.CenterParent;
            fModbus.ShowDialog();
        }

        private void buttonBlockResource_Click(object sender, EventArgs e)
        {
            fBlockResource fBlockResource = new fBlockResource();
            fBlockResource.fMainForm = this;
            fBlockResource.StartPosition = FormStartPosition.CenterParent;
            fBlockResource.ShowDialog();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ShowError(string sErrorText)
        {
            MessageBox.Show(sErrorText, "SLATE Reports Error");
        }


        //#####################################################################################
        //
        // ReadDeviceInfoXML()
        //
        //#####################################################################################
        private bool ReadDeviceInfoXML()
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, the loader does not fetch external resources such as a DTD the
            // file refers to.
            xmlDoc.XmlResolver = null;
            XmlNode xmlNode;

            try
            {
                // device_path and database_path end with a separator: file names are joined to
                // them directly.
                xmlDoc.Load(Path.Combine(sExecutionPath, sDeviceInfoDocXML));
                xmlNode = xmlDoc.DocumentElement;

                // If a child element is missing, the indexer returns null and InnerText throws.
                // The catch turns this into a false result, just as it does for a missing or
                // malformed file.
                sDeviceName = xmlNode["device_name"].InnerText;
                sDevicePath = xmlNode["device_path"].InnerText;
                sDatabasePath = xmlNode["database_path"].InnerText;
                return true;
            }
            catch (Exception x)
            {
                ShowError("Can't Read Device Info File, execute program from Niagara AX" + x.Message);
                return false;
            }
        }


        //#####################################################################################
        //
        // CreateBACnetTypeTable() - the object types the network visibility build writes
        //
        //#####################################################################################
        private void CreateBACnetTypeTable()
        {
            // Cleared first, so a second call does not throw on duplicate keys from Add.
            dictBACnetTypes.Clear();

            dictBACnetTypes.Add("0", "Analog Input");
            dictBACnetTypes.Add("1", "Analog Output");
            dictBACnetTypes.Add("2", "Analog Value");
            dictBACnetTypes.Add("3", "Binary Input");
            dictBACnetTypes.Add("4", "Binary Output");
            dictBACnetTypes.Add("5", "Binary Value");
            dictBACnetTypes.Add("8", "Device");
            dictBACnetTypes.Add("19", "Multi-state Value");
            dictBACnetTypes.Add("40", "CharacterString Value");
        }


        //#####################################################################################
        //
        // CreateRegisterDataTypeTable() - register data type code to its name
        //
        //#####################################################################################
        private void CreateRegisterDataTypeTable()
        {
            // Keys are decimal text, so a lookup must use the same form: "05" would not find "5".
            dictRegisterDataTypes.Clear();

            dictRegisterDataTypes.Add("1", "bool");
            dictRegisterDataTypes.Add("2", "EnumSingle");
            dictRegisterDataTypes.Add("3", "EnumMulti");
            dictRegisterDataTypes.Add("4", "U8");
            dictRegisterDataTypes.Add("5", "S8");
            dictRegisterDataTypes.Add("6", "U16");
            dictRegisterDataTypes.Add("7", "S16");
            dictRegisterDataTypes.Add("8", "U32");
            dictRegisterDataTypes.Add("9", "S32");
            dictRegisterDataTypes.Add("12", "F32");
            dictRegisterDataTypes.Add("14", "String");
            dictRegisterDataTypes.Add("15", "UTF8");
            dictRegisterDataTypes.Add("17", "SafetyPackage");
        }


        //#####################################################################################
        //
        // ReadSlateUnitsXML() - BACnet units code to its short name
        //
        //#####################################################################################
        private void ReadSlateUnitsXML()
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;

            dictUnits.Clear();
            try
            {
                // A missing file or malformed entry lands in the catch, and the units read before
                // the failure are kept.
                xmlDoc.Load(sDatabasePath + sUnitTypesDocXML);

                XmlNodeList xmlUnitNodes = xmlDoc.SelectNodes("/doc/data/Unit");
                foreach (XmlNode xmlnode in xmlUnitNodes)
                {
                    // Uses the indexer, not Add, so a BACnet code repeated in the file keeps its
                    // last short name instead of throwing. A Unit without either child throws and
                    // ends the read at this point.
                    dictUnits[xmlnode["U_BACnetCode"].InnerText] = xmlnode["U_ShortName"].InnerText;
                }
            }
            catch (Exception x)
            {
                ShowError("ReadSlateUnitsXML Error : " + x.Message);
            }

            // 256 and 0 are the codes of registers without units
            dictUnits["256"] = "";
            // Code 256 is always blanked, even if the file names it, while a name the file gives
            // to code 0 is kept.
            if (!dictUnits.ContainsKey("0"))
            {
                dictUnits.Add("0", "");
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
                // Loaded once here and only queried afterwards by GetEnumList. A failure is
                // reported, and the other files still load.
                xmlSlateEnumDoc.Load(sDatabasePath + sEnumTypesDocXML);
            }
            catch (Exception x)
            {
                ShowError("ReadSlateEnumXML Error : " + x.Message);
            }
        }


        //#####################################################################################
        //
        // GetEnumList() - the names and values of an enum, "name,value" each, space separated;
        // empty for an enum id without entries ("0", "None")
        //
        //#####################################################################################
        public string GetEnumList(string sEnumID)
        {
            string sEnumList = "";

            // Scans every Enum entry on each call, so the cost grows with the whole file, not with
            // the size of the one enum asked for.
            XmlNodeList xmlEnumNodes = xmlSlateEnumDoc.SelectNodes("/doc/data/Enum");
            foreach (XmlNode xmlnode in xmlEnumNodes)
            {
                // Entries with exactly this name are left out of every list. This method has no
                // catch, so an Enum without E_EnumID or E_Name throws to the caller.
                if (xmlnode["E_EnumID"].InnerText == sEnumID && xmlnode["E_Name"].InnerText != "500 ohm RTD  temperature sensor")
                {
                    if (sEnumList != "")
                    {
                        sEnumList += " ";
                    }
                    // Entries come in file order. For example, entries (Off,0) and (On,1) give
                    // "Off,0 On,1".
                    sEnumList += xmlnode["E_Name"].InnerText + "," + xmlnode["E_Value"].InnerText;
                }
            }
            return sEnumList;
        }


        //#####################################################################################
        //
        // ReadBlockMapListXML()
        //
        // Reads the wiresheet blocks from the pre-compile block I/O map. A block bound to a module
        // feature in modulebindings.xml gets the binding's resource and feature type, and the
        // feature's description from the module's definition file.
        //
        //#####################################################################################
        private void ReadBlockMapListXML()
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            Dictionary<string, string> dictModuleTypes = new Dictionary<string, string>();       // module UUID -> module type
            Dictionary<string, string> dictFeatureNames = new Dictionary<string, string>();      // type$feature type$feature id -> description
            Dictionary<string, XmlNode> dictBlockBindings = new Dictionary<string, XmlNode>();   // block UUID -> binding

            // Reset first, so a skipped or failed read leaves an empty list and never stale
            // blocks.
            listWiresheetBlocks.Clear();
            iWireSheetBlockCount = 0;

            try
            {
                // Without a block map there are no blocks: the method returns with an empty list
                // and shows no message.
                if (!File.Exists(sDevicePath + sBlockMapDocXML))
                {
                    return;
                }

                // The three files before the block map are optional. Without them, blocks still
                // load but have no module types, feature names or bindings.
                if (File.Exists(sDevicePath + sSelectedModuleDocXML))
                {
                    xmlDoc.Load(sDevicePath + sSelectedModuleDocXML);
                    foreach (XmlNode xmlnode in xmlDoc.SelectNodes("/doc/module"))
                    {
                        // If a UUID is listed twice, the later type replaces the earlier one.
                        dictModuleTypes[xmlnode["uuid"].InnerText] = xmlnode["type"].InnerText;
                    }
                }

                if (File.Exists(sDatabasePath + sModuleTypesDocXML))
                {
                    xmlDoc.Load(sDatabasePath + sModuleTypesDocXML);
                    foreach (XmlNode xmlnode in xmlDoc.SelectNodes("/doc/data/module"))
                    {
                        string sModuleIdentifier = xmlnode["identifier"].InnerText;
                        string sModuleFile = xmlnode["file"].InnerText;
                        // Module files that are not present are skipped without a message, so
                        // their features get no names.
                        if (File.Exists(sDatabasePath + sModuleFile))
                        {
                            XmlDocument xmlModuleDoc = new XmlDocument();
                            xmlModuleDoc.XmlResolver = null;
                            xmlModuleDoc.Load(sDatabasePath + sModuleFile);
                            foreach (XmlNode xmlfeature in xmlModuleDoc.SelectNodes("/doc/data/feature"))
                            {
                                // For example, identifier X, feature type 3 and id k7 give the key
                                // "X$3$k7", the same form the binding side builds below.
                                string sKey = sModuleIdentifier + "$" + xmlfeature["type"].InnerText + "$" + xmlfeature["id"].InnerText;
                                dictFeatureNames[sKey] = xmlfeature["description"].InnerText;
                            }
                        }
                    }
                }

                if (File.Exists(sDevicePath + sModuleBindingsDocXML))
                {
                    xmlDoc.Load(sDevicePath + sModuleBindingsDocXML);
                    foreach (XmlNode xmlnode in xmlDoc.SelectNodes("/doc/block"))
                    {
                        // The first binding for a block UUID is kept; later bindings for the same
                        // block are ignored.
                        if (!dictBlockBindings.ContainsKey(xmlnode["blockUUID"].InnerText))
                        { dictBlockBindings.Add(xmlnode["blockUUID"].InnerText, xmlnode); }
                    }
                }

                // Read last, because the three lookups above must be complete before blocks are
                // matched against them.
                xmlDoc.Load(sDevicePath + sBlockMapDocXML);
                foreach (XmlNode xmlnode in xmlDoc.SelectNodes("/doc/block"))
                {
                    WiresheetBlockData OneWiresheetBlockData = new WiresheetBlockData();

                    OneWiresheetBlockData.sBlockName = xmlnode["blockname"].InnerText;
                    OneWiresheetBlockData.sBlockType = xmlnode["blocktype"].InnerText;

                    string sBlockUUID = xmlnode["blockUUID"].InnerText;
                    if (dictBlockBindings.ContainsKey(sBlockUUID))
                    {
                        XmlNode xmlBinding = dictBlockBindings[sBlockUUID];
                        OneWiresheetBlockData.sBlockResource = xmlBinding["resourceid"].InnerText;
                        OneWiresheetBlockData.sBlockFeatureType = xmlBinding["featuretypeid"].InnerText;

                        // The binding's resource is the feature id behind the module number, m1k7 for k7
                        string sModuleType = "unknown";
                        // If a binding's module UUID is not in modules.xml, the type "unknown" is
                        // used. It matches only a module list identifier with that exact text.
                        if (dictModuleTypes.ContainsKey(xmlBinding["moduleUUID"].InnerText))
                        { sModuleType = dictModuleTypes[xmlBinding["moduleUUID"].InnerText]; }
                        // TrimStart removes the whole leading run of 'm' and digit characters, so
                        // a resource made only of such characters becomes empty. With module type
                        // T and feature type 3, the key is "T$3$k7"; if no feature has that key,
                        // the feature name stays empty.
                        string sKey = sModuleType + "$" + OneWiresheetBlockData.sBlockFeatureType + "$" + OneWiresheetBlockData.sBlockResource.TrimStart("m0123456789".ToCharArray());
                        if (dictFeatureNames.ContainsKey(sKey))
                        { OneWiresheetBlockData.sBlockFeatureName = dictFeatureNames[sKey]; }
                    }

                    listWiresheetBlocks.Add(OneWiresheetBlockData);
                    iWireSheetBlockCount++;
                }
            }
            catch (Exception x)
            {
                ShowError("ReadBlockMapListXML Error : " + x.Message);
                // Any failure throws away the partly built list, so the reports get either all
                // blocks or none.
                listWiresheetBlocks.Clear();
                iWireSheetBlockCount = 0;
            }
        }
    }
}
