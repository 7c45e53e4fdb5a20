/*
 * Turns a device's module register list and the user's visibility settings into network interface
 * files. Build runs in a fixed order: it reads inputs into dictionaries and gives registers BACnet
 * ids. It then applies the user files and writes SlateModReg.xml and the BACnet list. Finally it
 * zeroes the ids, reuses the same ObjectId field for Modbus numbers and writes both Modbus files.
 * Each reader logs and clears its own data on error, so later steps run on less data; only an
 * unreadable device info file throws. Modbus numbers saved in SlateNetworkConfigModbus.xml are
 * read back next build.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Honeywell.SLATE.Common.Helpers;
using Honeywell.SLATE.Common.Loggers;

namespace Honeywell.SLATE.Common.DeviceBuild
{
    /// <summary>
    /// Network visibility build step of a device: the '-compile' of the older Network Visibility program
    /// (014 SlateNetworkVisibility, fMain.CommandLineCompile). Rewrites SlateModReg.xml and writes
    /// SlateBACnetObjects.xml, SlateNetworkConfigModbus.xml and SlateModbusRegisters.xml in the device folder.
    /// </summary>
    public class NetworkVisibilityBuilder
    {
        /// <summary>
        /// This is written as visibility_tool_version into the generated files and shown in the log
        /// banner.
        /// </summary>
        private const string NetworkVisibilityToolVersion = "0.30";

        // Module register data types and BACnet object types
        private const string TypeBool = "1";
        private const string TypeEnumSingle = "2";
        private const string TypeEnumMulti = "3";
        private const string TypeString = "14";
        private const string TypeUtf8 = "15";
        /// <summary>
        /// These are the BACnet object type codes that AssignObjectProperties stores in
        /// ObjectBacnetType.
        /// </summary>
        private const string BacnetAI = "0";
        private const string BacnetAO = "1";
        private const string BacnetAV = "2";
        private const string BacnetBI = "3";
        private const string BacnetBO = "4";
        private const string BacnetBV = "5";
        private const string BacnetMV = "19";
        private const string BacnetSV = "40";

        /// <summary>
        /// One entry of the device's modules.xml.
        /// </summary>
        private class SelectedModule
        {
            public string Name;
            public string Type;
            public string Uuid;
        }

        /// <summary>
        /// Register numbers of one module feature, kept as text. "0" marks one that the feature
        /// file does not give; see OptionalText.
        /// </summary>
        private class ModuleFeature
        {
            public string RegEngOut;
            public string RegRelinquish;
            public string RegWiresheetPriority;
            public string RegWiresheetDataOut;
            public string RegCloudPriority;
            public string RegCloudDataOut;
        }

        /// <summary>
        /// One register read from SlateModReg.xml and shared by every output. ObjectId holds the
        /// BACnet object id until LoadSlateNetworkVisibilityModbusXML zeroes it, and then the
        /// Modbus register number. 0 means no number is assigned.
        /// </summary>
        private class ModuleRegister
        {
            public int ObjectId;
            public int ModuleNumber;
            public int RegisterNumber;
            /// <summary>
            /// AssignObjectProperties fills ObjectName, ObjectBacnetType and ObjectResource. The
            /// BACnet or Modbus user file may then replace ObjectName.
            /// </summary>
            public string ObjectName = "";
            public string ObjectBacnetType = "";
            public string ObjectResource = "";
            public string ModuleUuid;
            public string Name;
            public string SymbName;
            public string Category;
            public string CategorySort;
            public string Description;
            public string DataType;
            public string Size;
            public string Access;
            public string Flags;
            public string VisibilityFlags;
            public string Units;
            public string IoType;
            /// <summary>
            /// The range comes from SlateModReg.xml and may be replaced by the visibility user
            /// file.
            /// </summary>
            public string RangeMin;
            public string RangeMax;
            public string EnumType;
            public string EnumCount;
            /// <summary>
            /// These start empty and are written as "none". Only the exact text "Hidden" keeps a
            /// register out of the BACnet and Modbus outputs.
            /// </summary>
            public string Hidden = "";
            public string ReadOnly = "";
            public string Password = "";
            public string Setting = "";
        }

        /// <summary>
        /// A wiresheet block's link to a module feature, read from modulebindings.xml.
        /// </summary>
        private class BlockBinding
        {
            public string ModuleType;
            public string FeatureId;
            public string FeatureTypeId;
        }

        /// <summary>
        /// One block of the pre-compile I/O map. BacnetType is "0" when the element is absent.
        /// </summary>
        private class NetworkVisibilityBlock
        {
            public string Type;
            public string Uuid;
            public string BacnetType;
        }

        private readonly string devicePath;
        private readonly DeviceBuildLogger logger;
        /// <summary>
        /// Folder of the shared database files. It is read from SlateDeviceInfo.xml before any
        /// other read, and the version, module list, feature and enum reads all depend on it.
        /// </summary>
        private string databasePath = "";
        /// <summary>
        /// These defaults end up in the version elements of the written files when their sources
        /// can't be read.
        /// </summary>
        private string axToolVersion = "~unknown~";
        private string compilerVersion = "unknown";

        /// <summary>
        /// Selected modules keyed by UUID, used to find a bound block's module type. On a repeated
        /// UUID the first module wins.
        /// </summary>
        private readonly Dictionary<string, SelectedModule> selectedModules = new Dictionary<string, SelectedModule>();
        /// <summary>
        /// The same modules keyed by module number, used to write module_info in SlateModReg.xml.
        /// </summary>
        private readonly Dictionary<int, SelectedModule> selectedModulesByNumber = new Dictionary<int, SelectedModule>();
        /// <summary>
        /// Pairs of module type identifier and feature file, kept in the order of the module list.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> moduleTypeFiles = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Features keyed "identifier$type$id". WriteBACnetObjectListXML builds the same form of
        /// key from a block binding.
        /// </summary>
        private readonly Dictionary<string, ModuleFeature> moduleFeatures = new Dictionary<string, ModuleFeature>();
        /// <summary>
        /// All registers in SlateModReg.xml order. Every numbering pass and several outputs walk
        /// this list.
        /// </summary>
        private readonly List<ModuleRegister> registers = new List<ModuleRegister>();
        /// <summary>
        /// Lookup for the user files, keyed "moduleUUID$name$number" with the number lacking its
        /// leading "r".
        /// </summary>
        private readonly Dictionary<string, ModuleRegister> registersByKey = new Dictionary<string, ModuleRegister>();
        /// <summary>
        /// Filled by SortModRegList and used only to rewrite SlateModReg.xml.
        /// </summary>
        private readonly SortedDictionary<string, ModuleRegister> sortedRegisters = new SortedDictionary<string, ModuleRegister>();
        /// <summary>
        /// Keyed by block UUID; the first binding per UUID is kept.
        /// </summary>
        private readonly Dictionary<string, BlockBinding> blockBindings = new Dictionary<string, BlockBinding>();
        /// <summary>
        /// Keyed by block name, which is matched against a register's name.
        /// </summary>
        private readonly Dictionary<string, NetworkVisibilityBlock> wiresheetBlocks = new Dictionary<string, NetworkVisibilityBlock>();

        public NetworkVisibilityBuilder(string devicePath, DeviceBuildLogger logger)
        {
            this.devicePath = devicePath;
            this.logger = logger;
        }

        public void Build()
        {
            // The device info must come first because databasePath is read from it.
            if (!ReadDeviceInfoXML())
            {
                throw new InvalidOperationException("No Device Information File");
            }
            // Both files are deleted on every build, and no step below writes them again.
            FilesystemHelper.DeleteFile(DeviceFile("SlateNetworkVisibilityBACnet.xml"));
            FilesystemHelper.DeleteFile(DeviceFile("SlateNetworkVisibilityModbus.xml"));

            logger.Log("");
            logger.Log("Slate Network Visibility Program Version " + NetworkVisibilityToolVersion);
            logger.Log("");
            logger.Log("ReadDeviceInfoXML...");

            logger.Log("ReadAXToolVersionXML...");
            ReadAXToolVersionXML();

            logger.Log("ReadSelectedModuleListXML...");
            ReadSelectedModuleListXML();

            logger.Log("ReadModuleTypesListXML...");
            ReadModuleTypesListXML();

            logger.Log("ReadModuleFeaturesXML...");
            ReadModuleFeaturesXML();

            logger.Log("ReadModuleRegisterListXML...");
            ReadModuleRegisterListXML();

            // Bindings take their module type from selectedModules, so this read must follow
            // ReadSelectedModuleListXML.
            logger.Log("ReadBlockBindingListXML...");
            ReadBlockBindingListXML();

            logger.Log("ReadBlockMapListXML...");
            ReadBlockMapListXML();

            logger.Log("ReadSlateEnumXML...");
            ReadSlateEnumXML();

            // The data type table of the older program is not used by the compile.
            logger.Log("CreateRegisterDataTypeTable...");

            logger.Log("AssignRegisterNumbers...");
            // First use of ObjectId: BACnet object ids, which the BACnet user file read below may
            // replace along with names.
            AssignObjectIDs();

            logger.Log("AssignObjectProperties...");
            AssignObjectProperties();

            // The visibility user file is applied before both SlateModReg.xml and the BACnet list
            // are written, so its hidden, read-only, password, range and setting values reach both
            // files.
            logger.Log("LoadSlateNetworkVisibilityXML...");
            LoadSlateNetworkVisibilityXML();

            logger.Log("LoadSlateNetworkVisibilityBACnetXML...");
            LoadSlateNetworkVisibilityBACnetXML();

            // The sort runs after all user values are in, because the sorted dictionary holds the
            // same register objects.
            SortModRegList();
            WriteWebModRegXML();

            logger.Log("WriteBACnetObjectListXML...");
            WriteBACnetObjectListXML();

            logger.Log("LoadSlateNetworkVisibilityXML...");
            LoadSlateNetworkVisibilityXML();

            logger.Log("LoadSlateNetworkVisibilityModbusXML...");
            // This load first zeroes every ObjectId, which ends the BACnet use of the field.
            // Numbers from the Modbus user file then count as already assigned.
            LoadSlateNetworkVisibilityModbusXML();

            logger.Log("AssignRegisterNumbers...");
            AssignRegisterNumbers();  // after reading the modbus register XML

            logger.Log("AssignObjectProperties...");
            AssignObjectProperties();  // after reading the modbus register XML

            // The Modbus user file is saved before the register list, so the numbers given now are
            // read back by the next build.
            SaveSlateNetworkVisibilityModbusXML();

            logger.Log("WriteModbusRegisterListXML...");
            WriteModbusRegisterListXML();

            logger.Log("");
        }

        private string DeviceFile(string name)
        {
            return Path.Combine(devicePath, name);
        }

        private static XmlDocument LoadXml(string path)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver keeps the loader from fetching DTDs or external entities that a
            // document refers to. Load and parse errors go to the caller's catch.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path);
            return xmlDoc;
        }

        private bool ReadDeviceInfoXML()
        {
            try
            {
                // A missing file or a missing database_path element throws here, and both end as
                // false, which makes Build throw.
                databasePath = LoadXml(DeviceFile("SlateDeviceInfo.xml")).DocumentElement["database_path"].InnerText;
                return true;
            }
            catch (Exception x)
            {
                logger.LogError("Can't Read Device Info File, execute program from Niagara AX" + x.Message);
                return false;
            }
        }

        private void ReadAXToolVersionXML()
        {
            try
            {
                // If Version.xml can't be read, the "~unknown~" default stays.
                axToolVersion = LoadXml(Path.Combine(databasePath, "Version.xml")).DocumentElement["versionnumber"].InnerText;
            }
            catch (Exception x)
            {
                logger.LogError("ReadAXToolVersionXML " + x.Message);
            }
        }

        private void ReadSelectedModuleListXML()
        {
            try
            {
                // A repeated UUID or number keeps the first module. A missing element or a
                // non-numeric number clears both dictionaries, so no module_info is written and
                // every binding's module type stays "unknown".
                foreach (XmlNode xmlnode in LoadXml(DeviceFile("modules.xml")).SelectNodes("/doc/module"))
                {
                    int moduleNumber = Convert.ToInt32(xmlnode["number"].InnerText);
                    SelectedModule module = new SelectedModule();
                    module.Name = xmlnode["name"].InnerText;
                    module.Type = xmlnode["type"].InnerText;
                    module.Uuid = xmlnode["uuid"].InnerText;

                    if (!selectedModules.ContainsKey(module.Uuid))
                    { selectedModules.Add(module.Uuid, module); }
                    if (!selectedModulesByNumber.ContainsKey(moduleNumber))
                    { selectedModulesByNumber.Add(moduleNumber, module); }
                }
            }
            catch (Exception x)
            {
                logger.LogError("No Modules Selected!" + x.Message);
                selectedModules.Clear();
                selectedModulesByNumber.Clear();
            }
        }

        private void ReadModuleTypesListXML()
        {
            try
            {
                // This dictionary serves to throw on a repeated identifier. The catch then empties
                // moduleTypeFiles, so no features are read at all.
                Dictionary<string, string> identifiers = new Dictionary<string, string>();
                foreach (XmlNode xmlnode in LoadXml(Path.Combine(databasePath, "SlateModuleList.xml")).SelectNodes("/doc/data/module"))
                {
                    string identifier = xmlnode["identifier"].InnerText;
                    string file = xmlnode["file"].InnerText;
                    identifiers.Add(identifier, file);  // a repeated identifier is an error
                    moduleTypeFiles.Add(new KeyValuePair<string, string>(identifier, file));
                }
            }
            catch (Exception x)
            {
                logger.LogError("ReadModuleTypesListXML Error : " + x.Message);
                moduleTypeFiles.Clear();
            }
        }

        private void ReadModuleFeaturesXML()
        {
            try
            {
                foreach (KeyValuePair<string, string> moduleType in moduleTypeFiles)
                {
                    string moduleFile = Path.Combine(databasePath, moduleType.Value);
                    // Listed feature files that are absent are skipped instead of failing the
                    // whole read.
                    if (!File.Exists(moduleFile))
                    {
                        continue;
                    }
                    foreach (XmlNode xmlnode in LoadXml(moduleFile).SelectNodes("/doc/data/feature"))
                    {
                        ModuleFeature feature = new ModuleFeature();
                        feature.RegEngOut = OptionalText(xmlnode, "r_eng_out");
                        feature.RegRelinquish = OptionalText(xmlnode, "r_relinq_def");
                        feature.RegWiresheetPriority = OptionalText(xmlnode, "r_ws_priority");
                        feature.RegWiresheetDataOut = OptionalText(xmlnode, "r_ws_data_out");
                        feature.RegCloudPriority = OptionalText(xmlnode, "r_c_priority");
                        feature.RegCloudDataOut = OptionalText(xmlnode, "r_c_data_out");

                        // Identifier A, type T and id k7 give the key "A$T$k7". Add throws on a
                        // repeated key, and the catch then drops every feature already read.
                        string key = moduleType.Key + "$" + xmlnode["type"].InnerText + "$" + xmlnode["id"].InnerText;
                        moduleFeatures.Add(key, feature);
                    }
                }
            }
            catch (Exception x)
            {
                logger.LogError("ReadModuleTypesListXML Error : " + x.Message);
                moduleFeatures.Clear();
            }
        }

        private static string OptionalText(XmlNode xmlnode, string name)
        {
            // A missing element reads as "0", which FeatureRegister and the resource choice treat
            // as "no register".
            return xmlnode[name] != null ? xmlnode[name].InnerText : "0";
        }

        private void ReadModuleRegisterListXML()
        {
            try
            {
                XmlDocument xmlDoc = LoadXml(DeviceFile("SlateModReg.xml"));

                foreach (XmlNode xmlversion in xmlDoc.SelectNodes("/doc/version"))
                {
                    // When there are several version nodes, the last one wins.
                    compilerVersion = xmlversion["compiler_version"].InnerText;
                }

                // Modules nest categories, which nest registers. Each register copies its module's
                // number and UUID and its category's name and sort.
                foreach (XmlNode xmlmodulenode in xmlDoc.SelectNodes("/doc/module"))
                {
                    XmlNode xmlModuleInfo = xmlmodulenode["module_info"];
                    string moduleNumber = xmlModuleInfo["module_number"].InnerText;
                    string moduleUuid = xmlModuleInfo["module_uuid"].InnerText;

                    foreach (XmlNode xmlcategorynode in xmlmodulenode.SelectNodes("category"))
                    {
                        XmlNode xmlCategoryInfo = xmlcategorynode["category_info"];
                        string category = xmlCategoryInfo["category_name"].InnerText;
                        string categorySort = xmlCategoryInfo["category_sort"].InnerText;

                        foreach (XmlNode xmlregisternode in xmlcategorynode.SelectNodes("register"))
                        {
                            XmlNode info = xmlregisternode["register_info"];

                            ModuleRegister register = new ModuleRegister();
                            // Numbers carry a letter prefix: "m3" gives module 3 and "r1005" gives
                            // register 1005. A value that is not numeric after the prefix throws
                            // and clears all registers.
                            register.ModuleNumber = Convert.ToInt32(moduleNumber.Substring(1));
                            register.ModuleUuid = moduleUuid;
                            register.RegisterNumber = Convert.ToInt32(info["register_number"].InnerText.Substring(1));
                            register.Name = info["register_name"].InnerText;
                            register.SymbName = info["register_symbname"].InnerText;
                            register.Category = category;
                            register.CategorySort = categorySort;
                            register.Description = info["register_description"].InnerText;
                            register.DataType = info["register_datatype"].InnerText;
                            register.Size = info["register_size"].InnerText;
                            register.Access = info["register_access"].InnerText;
                            register.Flags = info["register_flags"].InnerText;
                            register.VisibilityFlags = info["register_visibility_flags"].InnerText;
                            register.Units = info["register_units"].InnerText;
                            register.IoType = info["register_io_type"].InnerText;
                            register.RangeMin = info["register_min_value"].InnerText;
                            register.RangeMax = info["register_max_value"].InnerText;
                            register.EnumType = info["register_enum_type"].InnerText;
                            register.EnumCount = info["register_enum_count"].InnerText;

                            // Only module 1 registers 1000 to 1999 stay visible,
                            // all other module registers are hidden
                            if (register.ModuleNumber != 1 || register.RegisterNumber < 1000 || register.RegisterNumber >= 2000)
                            {
                                register.Hidden = "Hidden";
                            }

                            // Hidden registers are kept too; each output checks Hidden itself.
                            registers.Add(register);

                            // An example key is "<uuid>$Setpoint$1005". The same register twice
                            // keeps only the first for user-file lookups, though both stay in
                            // registers.
                            string key = register.ModuleUuid + "$" + register.Name + "$" + register.RegisterNumber.ToString();
                            if (!registersByKey.ContainsKey(key))
                            { registersByKey.Add(key, register); }
                        }
                    }
                }
            }
            catch (Exception x)
            {
                logger.LogError("ReadModuleRegisterListXML Error : " + x.Message);
                registers.Clear();
                registersByKey.Clear();
            }
        }

        private void ReadBlockBindingListXML()
        {
            try
            {
                // Without modulebindings.xml no block is bound, so output blocks get only "0"
                // feature registers.
                if (!File.Exists(DeviceFile("modulebindings.xml")))
                {
                    return;
                }
                foreach (XmlNode xmlnode in LoadXml(DeviceFile("modulebindings.xml")).SelectNodes("/doc/block"))
                {
                    BlockBinding binding = new BlockBinding();
                    string blockUuid = xmlnode["blockUUID"].InnerText;
                    string moduleUuid = xmlnode["moduleUUID"].InnerText;
                    binding.FeatureId = xmlnode["resourceid"].InnerText;
                    binding.FeatureTypeId = xmlnode["featuretypeid"].InnerText;

                    binding.ModuleType = "unknown";
                    if (selectedModules.ContainsKey(moduleUuid))
                    {
                        binding.ModuleType = selectedModules[moduleUuid].Type;
                    }

                    if (!blockBindings.ContainsKey(blockUuid))
                    { blockBindings.Add(blockUuid, binding); }
                }
            }
            catch (Exception x)
            {
                logger.LogError("ReadBlockBindingListXML Error : " + x.Message);
                blockBindings.Clear();
            }
        }

        private void ReadBlockMapListXML()
        {
            // Reads all wiresheet blocks from the pre-compile block I/O map
            try
            {
                // This dictionary lives only for this read and throws on a repeated block UUID.
                // The catch then empties wiresheetBlocks, so no register gets block data.
                Dictionary<string, NetworkVisibilityBlock> ioBlocks = new Dictionary<string, NetworkVisibilityBlock>();
                foreach (XmlNode xmlnode in LoadXml(DeviceFile("SlatePreCompileBlockIOMap.xml")).SelectNodes("/doc/block"))
                {
                    NetworkVisibilityBlock block = new NetworkVisibilityBlock();
                    string blockName = xmlnode["blockname"].InnerText;
                    block.Type = xmlnode["blocktype"].InnerText;
                    block.Uuid = xmlnode["blockUUID"].InnerText;
                    // Blocks without a BACnet type read as "0", never the BV code, so they can't
                    // turn a Network register into a BV.
                    block.BacnetType = xmlnode["blockBACnetType"] != null ? xmlnode["blockBACnetType"].InnerText : "0";

                    // Only the first block of a name is kept. Blocks with UUID "~none~" still join
                    // wiresheetBlocks but skip the UUID check.
                    if (!wiresheetBlocks.ContainsKey(blockName))
                    { wiresheetBlocks.Add(blockName, block); }
                    if (block.Uuid != "~none~")
                    { ioBlocks.Add(block.Uuid, block); }  // a repeated block UUID is an error
                }
            }
            catch (Exception x)
            {
                logger.LogError("ReadBlockMapListXML Error : " + x.Message);
                wiresheetBlocks.Clear();
            }
        }

        private void ReadSlateEnumXML()
        {
            try
            {
                LoadXml(Path.Combine(databasePath, "SlateEnums.xml"));
            }
            catch (Exception x)
            {
                logger.LogError("ReadSlateEnumXML XML Error : " + x.Message);
            }
        }

        //  Physical I/O are numbered first, starting at 100, Network I/O next;
        //  module registers get module number * 10000 + register number.
        private void AssignObjectIDs()
        {
            // Physical I/O registers take 100, 101 and so on in list order, and Network I/O
            // continues the count. Three physical and two network registers give 100 to 102 and
            // 103 to 104. Categories are matched on exact text.
            int objectCounter = 100;

            foreach (ModuleRegister register in registers)
            {
                if (register.Category == "Physical I/O")
                {
                    register.ObjectId = objectCounter++;
                }
            }
            foreach (ModuleRegister register in registers)
            {
                if (register.Category == "Network I/O")
                {
                    register.ObjectId = objectCounter++;
                }
            }
            foreach (ModuleRegister register in registers)
            {
                // A register with I/O type "Register" gets module × 10000 + register even if a
                // pass above already numbered it: module 2, register 1005 gives 21005. Registers
                // in none of the three groups keep 0.
                if (register.IoType == "Register")
                {
                    register.ObjectId = (register.ModuleNumber * 10000) + register.RegisterNumber;
                }
            }
        }

        // Modbus register numbers for every visible register that has none yet, after the highest
        // number already assigned: Physical I/O first, then Network I/O, then module registers.
        private void AssignRegisterNumbers()
        {
            // I/O keys are "00"+module+register, so module 3 register 12 gives "00030012". Other
            // keys repeat the module, giving "03030012", so I/O sorts before module registers. A
            // register whose key is already taken gets no number here.
            SortedDictionary<string, ModuleRegister> sortedModbus = new SortedDictionary<string, ModuleRegister>();
            int maxPreModified = 0;
            int nextNumber = 1;

            foreach (ModuleRegister register in registers)
            {
                string key;
                if (register.Category == "Physical I/O" || register.Category == "Network I/O")
                {
                    key = "00" + register.ModuleNumber.ToString("D2") + register.RegisterNumber.ToString("D4");
                }
                else
                {
                    key = register.ModuleNumber.ToString("D2") + register.ModuleNumber.ToString("D2") + register.RegisterNumber.ToString("D4");
                }
                if (!sortedModbus.ContainsKey(key))
                { sortedModbus.Add(key, register); }

                // Here ObjectId holds only numbers read from the Modbus user file. nextNumber
                // starts just past the highest of them: highest 40 with a 4-byte non-string size
                // gives 42. With none, numbering starts at 1.
                if (register.ObjectId > 0 && register.ObjectId >= maxPreModified)
                {
                    maxPreModified = register.ObjectId;
                    nextNumber = register.ObjectId + GetRegisterCount(register.Size, register.DataType);
                }
            }

            foreach (ModuleRegister register in sortedModbus.Values)
            {
                // Registers that are hidden or already numbered keep their value, so a hidden
                // register stays 0 unless the user file gave it a number.
                if (register.Category == "Physical I/O" && register.Hidden != "Hidden" && register.ObjectId == 0)
                {
                    register.ObjectId = nextNumber;
                    nextNumber += GetRegisterCount(register.Size, register.DataType);
                }
            }
            // Network I/O numbers follow all Physical I/O numbers, and module registers follow
            // both.
            foreach (ModuleRegister register in sortedModbus.Values)
            {
                if (register.Category == "Network I/O" && register.Hidden != "Hidden" && register.ObjectId == 0)
                {
                    register.ObjectId = nextNumber;
                    nextNumber += GetRegisterCount(register.Size, register.DataType);
                }
            }
            foreach (ModuleRegister register in sortedModbus.Values)
            {
                if (register.IoType == "Register" && register.Hidden != "Hidden" && register.ObjectId == 0)
                {
                    register.ObjectId = nextNumber;
                    nextNumber += GetRegisterCount(register.Size, register.DataType);
                }
            }
        }

        // Size in 16 bit Modbus registers: two string characters per register, values of 1 or 2 bytes
        // take one register, 4 byte values two; an unreadable size counts as one.
        private static int GetRegisterCount(string registerSize, string registerDataType)
        {
            int size;
            if (!int.TryParse(registerSize, out size))
            {
                return 1;
            }
            if (registerDataType == TypeString || registerDataType == TypeUtf8)
            {
                // Strings round up to whole registers: 5 characters need 3 registers, and 6 also
                // need 3.
                return size / 2 + (size % 2 == 0 ? 0 : 1);
            }
            if (size == 0 || size == 1 || size == 2)
            {
                return 1;
            }
            if (size == 4)
            {
                return 2;
            }
            // Any other size, such as 3 or 8, is used as the count unchanged.
            return size;
        }

        // Object name "m" + module number + symbolic name (":" replaced by "_", a leading "VAR_" removed);
        // object type from the data type, overridden by the I/O type; resource "m<module>r<register>".
        private void AssignObjectProperties()
        {
            foreach (ModuleRegister register in registers)
            {
                // Symbolic name "VAR_Fan:Cmd" becomes "Fan_Cmd", and in module 2 the object is
                // named "m2Fan_Cmd". Because ":" is replaced first, "VAR:x" also loses its prefix.
                string objectName = register.SymbName.Replace(":", "_");
                if (objectName.StartsWith("VAR_"))
                {
                    objectName = objectName.Substring(4);
                }

                // Order matters. The data type sets the default, a physical I/O type overrides it,
                // and the wiresheet block check below overrides both.
                string bacnetType = BacnetAV;
                if (register.DataType == TypeString || register.DataType == TypeUtf8) { bacnetType = BacnetSV; }
                else if (register.DataType == TypeEnumSingle || register.DataType == TypeEnumMulti) { bacnetType = BacnetMV; }
                else if (register.DataType == TypeBool) { bacnetType = BacnetBV; }

                if (register.IoType == "Binary Input") { bacnetType = BacnetBI; }
                else if (register.IoType == "Binary Output") { bacnetType = BacnetBO; }
                else if (register.IoType == "Modulating Input") { bacnetType = BacnetAI; }
                else if (register.IoType == "Modulating Output") { bacnetType = BacnetAO; }

                // Network I/O bound to a binary wiresheet block is a BV.
                NetworkVisibilityBlock block;
                // This applies only to I/O types starting with "Network", matched through the
                // register's name to a block of the same name.
                if (register.IoType.StartsWith("Network") && wiresheetBlocks.TryGetValue(register.Name, out block) && block.BacnetType == BacnetBV)
                {
                    bacnetType = BacnetBV;
                }

                register.ObjectName = "m" + register.ModuleNumber.ToString() + objectName;
                register.ObjectBacnetType = bacnetType;
                // Numbers are not padded: module 2 register 1005 gives "m2r1005". This is the
                // default resource in both object lists.
                register.ObjectResource = "m" + register.ModuleNumber.ToString() + "r" + register.RegisterNumber.ToString();
            }
        }

        private void SortModRegList()
        {
            foreach (ModuleRegister register in registers)
            {
                // A key looks like "01$B$1005". Category sort is compared as text, and registers
                // with the same module, sort and number keep only the first.
                string key = register.ModuleNumber.ToString("D2") + "$" + register.CategorySort + "$" + register.RegisterNumber.ToString("D4");
                if (!sortedRegisters.ContainsKey(key))
                { sortedRegisters.Add(key, register); }
            }
        }

        // Reads the user file of the device, calling read for each of its nodes that names a known register.
        private void LoadUserFile(string fileName, string nodePath, string nameElement, Action<XmlNode, ModuleRegister> read)
        {
            if (!File.Exists(DeviceFile(fileName)))
            {
                return;
            }
            // Every node needs moduleUUID, the name element and register_number. If one is missing
            // the load throws, and registers changed by earlier nodes keep their new values.
            foreach (XmlNode x in LoadXml(DeviceFile(fileName)).SelectNodes(nodePath))
            {
                // UUID + $ + name + $ + 1000
                string key = x["moduleUUID"].InnerText + "$" + x[nameElement].InnerText + "$" + x["register_number"].InnerText;
                ModuleRegister register;
                // Nodes that name a register no longer in SlateModReg.xml are ignored.
                if (registersByKey.TryGetValue(key, out register))
                {
                    read(x, register);
                }
            }
        }

        private void LoadSlateNetworkVisibilityXML()
        {
            try
            {
                LoadUserFile("SlateNetworkVisibility.xml", "/doc/register_visibility", "name", (x, register) =>
                {
                    // Values are taken as given, so Hidden hides a register only when the file
                    // holds exactly "Hidden".
                    register.Hidden = x["hidden"].InnerText;
                    register.ReadOnly = x["readonly"].InnerText;
                    register.Password = x["password"].InnerText;
                    register.RangeMin = x["rangemin"].InnerText;
                    register.RangeMax = x["rangemax"].InnerText;
                    register.Setting = x["setting"].InnerText;
                });
            }
            catch (Exception x)
            {
                logger.LogError("LoadSlateNetworkVisibilityXML XML Error : " + x.Message);
            }
        }

        private void LoadSlateNetworkVisibilityBACnetXML()
        {
            try
            {
                LoadUserFile("SlateNetworkConfigBACnet.xml", "/doc/bacnet_object", "original_name", (x, register) =>
                {
                    // A non-numeric id throws, which ends the BACnet overrides at that node.
                    register.ObjectId = Convert.ToInt32(x["id"].InnerText);
                    register.ObjectName = x["name"].InnerText;
                });
            }
            catch (Exception x)
            {
                logger.LogError("LoadSlateNetworkVisibilityBACnetXML XML Error : " + x.Message);
            }
        }

        private void LoadSlateNetworkVisibilityModbusXML()
        {
            foreach (ModuleRegister register in registers)
            {
                // Without zeroing, the BACnet ids still held here would count as Modbus numbers
                // already assigned in AssignRegisterNumbers.
                register.ObjectId = 0;
            }
            try
            {
                LoadUserFile("SlateNetworkConfigModbus.xml", "/doc/modbus_register", "original_name", (x, register) =>
                {
                    register.ObjectId = Convert.ToInt32(x["number"].InnerText);
                    register.ObjectName = x["name"].InnerText;
                });
            }
            catch (Exception x)
            {
                logger.LogError("LoadSlateNetworkVisibilityModbusXML XML Error : " + x.Message);
            }
        }

        private static XmlNode AddElement(XmlNode parent, string name)
        {
            // An XmlDocument's own OwnerDocument is null, so the document itself is used when it
            // is the parent.
            XmlDocument doc = parent as XmlDocument ?? parent.OwnerDocument;
            return parent.AppendChild(doc.CreateElement(name));
        }

        private static XmlNode AddElement(XmlNode parent, string name, string text)
        {
            XmlNode node = AddElement(parent, name);
            node.InnerText = text;
            return node;
        }

        private static string NoneIfEmpty(string text)
        {
            // Used for Hidden, ReadOnly and Password, which start as empty strings.
            return text.Length == 0 ? "none" : text;
        }

        // A new document: doc with its version element.
        private XmlDocument CreateVersionDocument(string toolElement, string toolVersion)
        {
            XmlDocument doc = new XmlDocument();
            // Callers append their records under doc, after version.
            XmlNode version = AddElement(AddElement(doc, "doc"), "version");
            AddElement(version, "axtool_version", axToolVersion);
            AddElement(version, toolElement, toolVersion);
            return doc;
        }

        // Rewrites SlateModReg.xml sorted by module, category and register, for the modules present.
        private void WriteWebModRegXML()
        {
            try
            {
                XmlDocument doc = CreateVersionDocument("compiler_version", compilerVersion);
                XmlNode docNode = doc.DocumentElement;
                // -1 and "~none~" mean no module or category is open. Each module and category
                // element is appended only when the next one starts or the loop ends, so it
                // already holds all its children.
                int currentModule = -1;
                string currentCategory = "~none~";

                XmlNode xmlModule = doc.CreateElement("module");
                XmlNode xmlCategory = doc.CreateElement("category");

                foreach (ModuleRegister register in sortedRegisters.Values)
                {
                    int moduleNumber = register.ModuleNumber;
                    int registerNumber = register.RegisterNumber;

                    // Module 0 is written as module 1, with registers 1 to 49 moved up by 50:
                    // module 0 register 7 becomes m1 r57. Registers 50 and above keep their
                    // number.
                    if (moduleNumber == 0)
                    {
                        moduleNumber = 1;
                        if (registerNumber >= 1 && registerNumber <= 49)
                        {
                            registerNumber = registerNumber + 50;
                        }
                    }

                    if (moduleNumber != currentModule)
                    {
                        // Closing a module also closes its open category.
                        if (currentModule != -1)
                        {
                            if (currentCategory != "~none~")
                            {
                                xmlModule.AppendChild(xmlCategory);
                            }
                            docNode.AppendChild(xmlModule);
                            currentCategory = "~none~";
                        }

                        // module info is only written for modules found in the selected module data
                        SelectedModule module;
                        if (selectedModulesByNumber.TryGetValue(moduleNumber, out module))
                        {
                            xmlModule = doc.CreateElement("module");
                            XmlNode xmlInfo = AddElement(xmlModule, "module_info");
                            AddElement(xmlInfo, "module_number", "m" + moduleNumber.ToString());
                            AddElement(xmlInfo, "module_name", module.Name);
                            AddElement(xmlInfo, "module_ident", module.Type);
                            AddElement(xmlInfo, "module_uuid", module.Uuid);
                            currentModule = moduleNumber;
                        }
                    }
                    // Categories are detected by name in sorted order, so a category's registers
                    // stay together only if they share one category_sort.
                    if (currentCategory != register.Category)
                    {
                        if (currentCategory != "~none~")
                        {
                            xmlModule.AppendChild(xmlCategory);
                        }
                        xmlCategory = doc.CreateElement("category");
                        XmlNode xmlCategoryInfo = AddElement(xmlCategory, "category_info");
                        AddElement(xmlCategoryInfo, "category_name", register.Category);
                        AddElement(xmlCategoryInfo, "category_sort", register.CategorySort);
                        currentCategory = register.Category;
                    }

                    XmlNode info = AddElement(AddElement(xmlCategory, "register"), "register_info");
                    AddElement(info, "register_number", "r" + registerNumber.ToString());
                    AddElement(info, "register_name", register.Name);
                    AddElement(info, "register_symbname", register.SymbName);
                    AddElement(info, "register_description", register.Description);
                    AddElement(info, "register_io_type", register.IoType);
                    AddElement(info, "register_units", register.Units);
                    AddElement(info, "register_size", register.Size);
                    AddElement(info, "register_datatype", register.DataType);
                    AddElement(info, "register_access", register.Access);
                    AddElement(info, "register_flags", register.Flags);
                    AddElement(info, "register_visibility_flags", register.VisibilityFlags);
                    AddElement(info, "register_enum_type", register.EnumType);
                    AddElement(info, "register_enum_count", register.EnumCount);
                    AddElement(info, "register_max_value", register.RangeMax);
                    AddElement(info, "register_min_value", register.RangeMin);
                    AddElement(info, "register_designer_readonly", NoneIfEmpty(register.ReadOnly));
                    AddElement(info, "register_designer_hidden", NoneIfEmpty(register.Hidden));
                    AddElement(info, "register_designer_passwordlevel", NoneIfEmpty(register.Password));
                    // The designer range uses the same values as the register range, including any
                    // user override.
                    AddElement(info, "register_designer_max_value", register.RangeMax);
                    AddElement(info, "register_designer_min_value", register.RangeMin);
                }
                // after all registers are added, write the document to the path.
                if (currentCategory != "~none~")
                {
                    xmlModule.AppendChild(xmlCategory);
                }
                if (currentModule != -1)
                {
                    docNode.AppendChild(xmlModule);
                }
                // The file is rewritten even after a failed read, so a read that cleared registers
                // leaves SlateModReg.xml with fewer or no modules.
                doc.Save(DeviceFile("SlateModReg.xml"));
            }
            catch (Exception x)
            {
                logger.LogError("SaveModuleRegisterListToXML Error : " + x.Message);
            }
        }

        // Writes all BACnet objects that are not hidden.
        private void WriteBACnetObjectListXML()
        {
            try
            {
                XmlDocument doc = CreateVersionDocument("visibility_tool_version", NetworkVisibilityToolVersion);

                foreach (ModuleRegister register in registers)
                {
                    // A register whose same-named wiresheet block is an output bound to a module feature
                    // takes that feature's registers.
                    NetworkVisibilityBlock block;
                    BlockBinding binding;
                    ModuleFeature feature = null;
                    // Only output blocks count. A register named like a Modulating or Binary
                    // Output block with a binding looks up its feature with the module part
                    // removed from the resource, so "m14k7" is searched as
                    // "<type>$<featuretype>$k7".
                    bool outputBlock = wiresheetBlocks.TryGetValue(register.Name, out block) &&
                        (block.Type == "Modulating Output" || block.Type == "Binary Output");
                    if (outputBlock && blockBindings.TryGetValue(block.Uuid, out binding))
                    {
                        string key = binding.ModuleType + "$" + binding.FeatureTypeId + "$" + RemoveModuleFromResource(binding.FeatureId);
                        // No match leaves feature null, and all feature registers then read "0".
                        moduleFeatures.TryGetValue(key, out feature);
                    }
                    string registerPrefix = "m" + register.ModuleNumber.ToString() + "r";

                    XmlNode xmlObject = doc.CreateElement("BACnet_object");
                    AddElement(xmlObject, "id", register.ObjectId.ToString());
                    AddElement(xmlObject, "name", register.ObjectName);
                    AddElement(xmlObject, "BACnet_type", register.ObjectBacnetType);
                    AddElement(xmlObject, "data_type", register.DataType);
                    AddElement(xmlObject, "flags", register.Flags);
                    AddElement(xmlObject, "units", register.Units);
                    // A feature's RegEngOut other than "0" replaces the resource: module 2 with
                    // RegEngOut 15 gives "m2r15".
                    AddElement(xmlObject, "resource", feature != null && feature.RegEngOut != "0" ? registerPrefix + feature.RegEngOut : register.ObjectResource);
                    AddElement(xmlObject, "category", register.Category);
                    AddElement(xmlObject, "hidden", NoneIfEmpty(register.Hidden));
                    AddElement(xmlObject, "readonly", NoneIfEmpty(register.ReadOnly));
                    AddElement(xmlObject, "password", NoneIfEmpty(register.Password));
                    AddElement(xmlObject, "rangemin", register.RangeMin);
                    AddElement(xmlObject, "rangemax", register.RangeMax);
                    AddElement(xmlObject, "enum_type", register.EnumType);
                    AddElement(xmlObject, "enum_count", register.EnumCount);

                    // BACnet relinquish and priority override
                    if (outputBlock)
                    {
                        AddElement(xmlObject, "relinquish_register", FeatureRegister(registerPrefix, feature == null ? null : feature.RegRelinquish));
                        AddElement(xmlObject, "wiresheet_priority_register", FeatureRegister(registerPrefix, feature == null ? null : feature.RegWiresheetPriority));
                        AddElement(xmlObject, "wiresheet_data_register", FeatureRegister(registerPrefix, feature == null ? null : feature.RegWiresheetDataOut));
                        AddElement(xmlObject, "cloud_priority_register", FeatureRegister(registerPrefix, feature == null ? null : feature.RegCloudPriority));
                        AddElement(xmlObject, "cloud_data_register", FeatureRegister(registerPrefix, feature == null ? null : feature.RegCloudDataOut));
                    }

                    // Hidden objects are built but never appended, so they don't reach the file.
                    if (register.Hidden != "Hidden")
                    {
                        doc.DocumentElement.AppendChild(xmlObject);
                    }
                }
                doc.Save(DeviceFile("SlateBACnetObjects.xml"));
            }
            catch (Exception x)
            {
                logger.LogError("WriteBACnetObjectListXML Error : " + x.Message);
            }
        }

        private static string FeatureRegister(string registerPrefix, string featureRegister)
        {
            // Prefix "m2r" with "22" gives "m2r22"; null or "0" gives "0".
            return featureRegister == null || featureRegister == "0" ? "0" : registerPrefix + featureRegister;
        }

        // A module resource without its module number: m14k7 becomes k7.
        private static string RemoveModuleFromResource(string resource)
        {
            // Handles one- or two-digit module numbers: "m3k7" is cut at index 2 and "m14k7" at
            // index 3. Any other form comes back unchanged.
            if (resource.Length > 1 && resource.Substring(0, 1) == "m")
            {
                if (resource.Substring(2, 1) == "r" || resource.Substring(2, 1) == "k" || resource.Substring(2, 1) == "t")
                {
                    return resource.Substring(2);
                }
                if (resource.Substring(3, 1) == "r" || resource.Substring(3, 1) == "k" || resource.Substring(3, 1) == "t")
                {
                    return resource.Substring(3);
                }
            }
            return resource;
        }

        // Saves the Modbus user file with all hidden registers removed.
        private void SaveSlateNetworkVisibilityModbusXML()
        {
            try
            {
                XmlDocument doc = CreateVersionDocument("visibility_tool_version", NetworkVisibilityToolVersion);

                // The next build reads this file back. original_name, moduleUUID and
                // register_number form its lookup key, and name carries the object name.
                foreach (ModuleRegister register in registers)
                {
                    if (register.Hidden != "Hidden")
                    {
                        XmlNode xmlRegister = AddElement(doc.DocumentElement, "modbus_register");
                        AddElement(xmlRegister, "number", register.ObjectId.ToString());
                        AddElement(xmlRegister, "name", register.ObjectName);
                        AddElement(xmlRegister, "original_name", register.Name);
                        AddElement(xmlRegister, "moduleUUID", register.ModuleUuid);
                        AddElement(xmlRegister, "module_number", register.ModuleNumber.ToString());
                        AddElement(xmlRegister, "register_number", register.RegisterNumber.ToString());
                        AddElement(xmlRegister, "resource", register.ObjectResource);
                    }
                }
                doc.Save(DeviceFile("SlateNetworkConfigModbus.xml"));
            }
            catch (Exception x)
            {
                logger.LogError("SaveSlateNetworkVisibilityModbusXML XML Error : " + x.Message);
            }
        }

        // Writes the visible Modbus registers sorted by number; a repeated number is left out.
        private void WriteModbusRegisterListXML()
        {
            SortedDictionary<string, ModuleRegister> sortedModbus = new SortedDictionary<string, ModuleRegister>();
            foreach (ModuleRegister register in registers)
            {
                // Zero-padded keys make text order match number order: 7 becomes "00000007" and
                // sorts before 12. On a repeated number, the first register in list order is kept.
                string key = register.ObjectId.ToString("D8");
                if (register.Hidden != "Hidden" && !sortedModbus.ContainsKey(key))
                { sortedModbus.Add(key, register); }
            }

            try
            {
                XmlDocument doc = CreateVersionDocument("visibility_tool_version", NetworkVisibilityToolVersion);

                foreach (ModuleRegister register in sortedModbus.Values)
                {
                    XmlNode xmlRegister = AddElement(doc.DocumentElement, "modbus_register");
                    AddElement(xmlRegister, "number", register.ObjectId.ToString());
                    AddElement(xmlRegister, "name", register.ObjectName);
                    AddElement(xmlRegister, "data_type", register.DataType);
                    AddElement(xmlRegister, "data_size", register.Size);
                    AddElement(xmlRegister, "units", register.Units);
                    AddElement(xmlRegister, "resource", register.ObjectResource);
                    AddElement(xmlRegister, "category", register.Category);
                    AddElement(xmlRegister, "hidden", NoneIfEmpty(register.Hidden));
                    AddElement(xmlRegister, "readonly", NoneIfEmpty(register.ReadOnly));
                    AddElement(xmlRegister, "password", NoneIfEmpty(register.Password));
                    AddElement(xmlRegister, "rangemin", register.RangeMin);
                    AddElement(xmlRegister, "setting", register.Setting);
                    AddElement(xmlRegister, "rangemax", register.RangeMax);
                    AddElement(xmlRegister, "enum_type", register.EnumType);
                    AddElement(xmlRegister, "enum_count", register.EnumCount);
                }
                doc.Save(DeviceFile("SlateModbusRegisters.xml"));
            }
            catch (Exception x)
            {
                logger.LogError("WriteModbusRegisterListXML Error : " + x.Message);
            }
        }
    }
}
