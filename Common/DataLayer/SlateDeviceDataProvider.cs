/*
 * Builds an in-memory SlateDevice from a device folder's XML files in a fixed sequence, where each
 * step fills lookup tables that the later steps read. The sequence is the module list, the
 * module-type list, the enumeration, units and system-data documents, the module definitions, the
 * block map, the bindings and the saved user values. The private dictionaries key modules by UUID,
 * definition files by type identifier, configurable registers by module id plus register id,
 * features by module, feature id and type, and wire-sheet blocks by UUID. Each step catches its
 * own parse faults, records them through Error and usually clears what it built, so later steps
 * simply find fewer entries. Static members import, export and save user values in one shared XML
 * layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.DataTypesRegister;
using Honeywell.SLATE.Common.Exceptions;
using Honeywell.SLATE.Common.Helpers;
using Honeywell.SLATE.Common.Strings;

namespace Honeywell.SLATE.Common.DataLayer
{
    /// <summary>
    /// Loads the SLATE device of the command line's device folder as the Module Configuration program loads it for
    /// its compile: device info, selected modules, their definitions (defaults), the wire-sheet bindings, then the
    /// user's saved values. A missing file that the loading needs throws; the other problems are kept, in order with
    /// the progress lines, for the build step's log.
    /// </summary>
    public class SlateDeviceDataProvider
    {
        /// <summary>
        /// Version of the Module Configuration tool, written into SlateModuleConfig.xml and the configuration files.
        /// </summary>
        internal const string ConfigurationToolVersion = "0.42";

        /// <summary>
        /// Marker stored as EnumId for registers without R_EnumID; LoadOldUserConfig compares
        /// against it to tell enumeration registers apart, and it is written out as enum_type.
        /// </summary>
        private const string NoEnum = "~none~";

        /// <summary>
        /// Every feature definition must hold all of these elements, because LoadFeature reads each
        /// one through Text. They become the keys of RegisterNumbers, so
        /// ConfigureRegisterForFeature can index any of them without a missing-key fault.
        /// </summary>
        private static readonly string[] FeatureRegisterElements =
        {
            "r_io_type", "r_io_subtype", "r_drive", "r_low_in", "r_high_in", "r_low_out", "r_high_out", "r_low_limit",
            "r_high_limit", "r_options", "r_units", "r_raw_in", "r_eng_in", "r_eng_out", "r_eng_out_copy",
            "r_relinq_def", "r_ws_priority", "r_ws_data_out", "r_c_priority", "r_c_data_out"
        };

        /// <summary>
        /// Supplies the device folder, from which SlateDeviceInfo.xml and the language profiles are
        /// read.
        /// </summary>
        private readonly SlateCommandLineHelper commandLineHelper;

        /// <summary>
        /// State of one load, recreated at the start of LoadSlateDevice and shared by its steps;
        /// LoadDeviceInfo replaces only this device.
        /// </summary>
        private SlateDevice device;
        /// <summary>
        /// First module of each UUID; bindings and saved values find their module only through this
        /// map.
        /// </summary>
        private Dictionary<string, SlateModule> modulesByUuid;
        /// <summary>
        /// Module type identifier to definition file name, filled from SlateModuleList.xml.
        /// </summary>
        private Dictionary<string, string> moduleFiles;
        /// <summary>
        /// Only RT_CONFIG registers; bindings and saved values reach registers solely through this
        /// map.
        /// </summary>
        private Dictionary<string, SlateRegisterBase> registers;
        /// <summary>
        /// Keyed "moduleId$featureId$type"; a binding builds the same key from its resource id.
        /// </summary>
        private Dictionary<string, SlateModuleFeature> features;
        /// <summary>
        /// Wire-sheet blocks by UUID from the optional block map; it stays empty when that file is
        /// absent.
        /// </summary>
        private Dictionary<string, WiresheetBlockData> ioBlocks;
        /// <summary>
        /// Each document is loaded once per load and searched repeatedly: enumerations by
        /// LoadRegister, units by the bindings, and feature data by FindFeatureData.
        /// </summary>
        private XmlDocument enumDoc;
        private XmlDocument unitsDoc;
        private XmlDocument systemDataDoc;

        public SlateDeviceDataProvider(SlateCommandLineHelper commandLineHelper)
        {
            this.commandLineHelper = commandLineHelper;
        }

        /// <summary>
        /// The custom languages of the device (the OEM profiles of SlateStringsProfiles.xml, created when missing).
        /// </summary>
        public IEnumerable<SlateLanguage> LanguageProfiles
        {
            // Each get calls SlateStringsProvider.ReadLanguageProfiles again; nothing is cached
            // here.
            get { return SlateStringsProvider.ReadLanguageProfiles(commandLineHelper.GetDevicePath()); }
        }

        /// <summary>
        /// Sets the module's registers from a .cfg file exported from a module of its type, as the older program
        /// imports: the module (and module 0 with module 1) is reset to its defaults first; a file module whose type
        /// does not hold the module's type before its first '.' is refused, except an FBE file into an SB module,
        /// whose registers go to module 0. Returns the number of registers the file set.
        /// </summary>
        public static int ImportModuleConfiguration(ISlateModuleDesigner module, string filePath)
        {
            // The cast accepts only SlateModule implementations of the designer interface; any
            // other throws InvalidCastException.
            SlateModule target = (SlateModule)module;
            // The reset comes before the file is read, so a file that fails to load or is refused
            // still leaves these modules at their defaults.
            foreach (SlateModule reset in WithBaseModule(target))
            {
                foreach (SlateRegisterBase register in reset.ConfigurableRegisters)
                {
                    register.Reset();
                }
            }

            // Load faults propagate to the caller; nothing in this method is caught.
            XmlDocument doc = new XmlDocument();
            doc.Load(filePath);
            int count = 0;
            // File modules are checked and applied in turn, so a refused one throws after earlier
            // file modules have already set their values.
            foreach (XmlNode node in doc.SelectNodes("/doc/module"))
            {
                string importedType = Text(node["info"], "type");
                // The target type up to its first '.' must occur in the file's type: a target
                // "AB1.2" looks for "AB1", so a file type "AB1.0" passes and "AB2.0" is refused.
                if (!importedType.Contains(target.Identifier.Split('.')[0]) && !(importedType.StartsWith("FBE") && target.Identifier.StartsWith("SB")))
                {
                    throw new SlateException("Import configuration file type " + importedType + " doesn't match module type " + target.Identifier);
                }
                // Every FBE file module goes to module 0, whatever the target; with no module 0,
                // registerModule is null and the null-conditional below skips its registers.
                SlateModule registerModule = importedType.StartsWith("FBE") ? target.Device.Modules.FirstOrDefault(m => m.ModuleNumber == 0) : target;
                foreach (XmlNode registerNode in node.SelectNodes("register"))
                {
                    string registerId = Text(registerNode, "id");
                    // Only configurable registers of the receiving module can be set; unknown ids
                    // are passed over without a message and are not counted.
                    SlateRegisterBase register = registerModule?.ConfigurableRegisters.FirstOrDefault(r => r.RegisterId == registerId);
                    if (register != null)
                    {
                        // Sets Value directly, whereas the load steps use LoadValue and UserValue.
                        register.Value = Text(registerNode, "value");
                        count++;
                    }
                }
            }
            // The count spans every file module, so an import into module 1 may include module 0's
            // registers.
            return count;
        }

        /// <summary>
        /// Writes the module's user values to a .cfg file; module 1's file holds module 0's too.
        /// </summary>
        public static void ExportModuleConfiguration(ISlateModuleDesigner module, string filePath)
        {
            SlateModule source = (SlateModule)module;
            WriteModuleConfiguration(source.Device, WithBaseModule(source), false, filePath);
        }

        /// <summary>
        /// The module, and module 0 with module 1, as the older program imports and exports them together.
        /// </summary>
        private static IEnumerable<SlateModule> WithBaseModule(SlateModule module)
        {
            // The order follows device.Modules, not the target first: for module 1 in a device
            // listing 0, 1, 2 this yields 0 and then 1.
            return module.Device.Modules.Where(m => (m == module) || ((m.ModuleNumber == 0) && (module.ModuleNumber == 1)));
        }

        public SlateDevice LoadSlateDevice()
        {
            // Every member is created anew on each call, so a second load on the same provider
            // starts clean instead of merging with the first.
            device = new SlateDevice();
            modulesByUuid = new Dictionary<string, SlateModule>();
            moduleFiles = new Dictionary<string, string>();
            registers = new Dictionary<string, SlateRegisterBase>();
            features = new Dictionary<string, SlateModuleFeature>();
            ioBlocks = new Dictionary<string, WiresheetBlockData>();
            enumDoc = new XmlDocument();
            unitsDoc = new XmlDocument();
            systemDataDoc = new XmlDocument();

            // This read runs before its progress line, and its faults are rethrown rather than
            // logged, so a failed read ends the load by exception. It also sets DevicePath and
            // DatabasePath, which every later step reads.
            ReadDeviceInfoXML();
            Progress("ReadDeviceInfoXML...");
            Progress("ReadAXToolVersionXML...");
            ReadAXToolVersionXML();
            Progress("ReadSelectedModuleListXML...");
            // Modules must exist before the type list is read, because that step sets ModuleType
            // and ModuleVersion on modules already selected.
            ReadSelectedModuleListXML();
            Progress("ReadModuleTypesListXML...");
            ReadModuleTypesListXML();
            Progress("ReadSlateEnumXML...");
            // Enumerations must be loaded before LoadDefaultModuleData, which searches enumDoc for
            // each enumeration register.
            LoadDatabaseDocument(enumDoc, "SlateEnums.xml", "ReadSlateEnumXML XML Error : ");
            Progress("ReadSlateUnitsXML...");
            LoadDatabaseDocument(unitsDoc, "SlateUnits.xml", "ReadSlateUnitsXML XML Error : ");
            // The same units document goes to SlateUnitsDataProvider; the bindings later search it
            // too through GetUnitsNumberFromUnitsName.
            SlateUnitsDataProvider.Load(unitsDoc);
            Progress("ReadSystemDataXML...");
            LoadDatabaseDocument(systemDataDoc, "SystemData.xml", "ReadSystemDataXML");
            Progress("LoadDefaultModuleData...");
            // Definitions need moduleFiles and enumDoc, and they build the registers and features
            // dictionaries that the two following steps look up.
            LoadDefaultModuleData();
            Progress("ReadBlockMapListXML...");
            // The block map comes before the bindings, which take relinquish and priority values
            // from ioBlocks.
            ReadBlockMapListXML();
            Progress("MergeIOBlockConfigData...");
            MergeIOBlockConfigData();
            Progress("LoadUserModuleConfigData...");
            // User values come last, so a saved value overrides both the definition default and
            // any binding value for the same register.
            LoadUserModuleConfigData();
            return device;
        }

        /// <summary>
        /// Reads only the device's SlateDeviceInfo.xml: its names and folders.
        /// </summary>
        internal SlateDevice LoadDeviceInfo()
        {
            // Only the device object is replaced; the lookup dictionaries keep whatever an earlier
            // load left.
            device = new SlateDevice();
            ReadDeviceInfoXML();
            return device;
        }

        private void Progress(string line)
        {
            // Progress and error lines go into one ordered list on the device, told apart only by
            // the flag.
            device.AddLoadMessage(line, false);
        }

        private void Error(string message)
        {
            device.AddLoadMessage(message, true);
        }

        /// <summary>
        /// The text of a child element that the files must hold. Called alone, it only requires the element, as the
        /// older readers did.
        /// </summary>
        private static string Text(XmlNode node, string name)
        {
            // The null-conditional lets callers pass a missing parent element: Text(null, "value")
            // throws "Missing element value" instead of a NullReferenceException.
            XmlElement element = node?[name];
            if (element == null)
            {
                throw new XmlException("Missing element " + name + (node == null ? "" : " in " + node.Name));
            }
            // An empty element yields an empty string, which callers accept as a value.
            return element.InnerText;
        }

        /// <summary>
        /// The path of a file the loading cannot go on without; throws when it is missing.
        /// </summary>
        private static string CoreFile(string folder, string fileName)
        {
            string path = Path.Combine(folder, fileName);
            if (!File.Exists(path))
            {
                // Callers call this outside their try blocks, or filter it out of their catch, so
                // this exception reaches the caller of LoadSlateDevice.
                throw new FileNotFoundException("Could not find file '" + path + "'", path);
            }
            return path;
        }

        private void ReadDeviceInfoXML()
        {
            // The path comes from the command line; the file then supplies the folders that every
            // other file is read from.
            string path = Path.Combine(commandLineHelper.GetDevicePath(), "SlateDeviceInfo.xml");
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                XmlNode docNode = doc.DocumentElement;
                device.StationName = Text(docNode, "station_name");
                device.DeviceName = Text(docNode, "device_name");
                device.DevicePath = Text(docNode, "device_path");
                device.DatabasePath = Text(docNode, "database_path");
                // station_path alone is optional; when it is absent, StationPath is null.
                device.StationPath = docNode["station_path"]?.InnerText;
            }
            catch (Exception e)
            {
                // Every fault, a missing file included, becomes an IOException that ends the load.
                throw new IOException("Can't Read Device Info File, execute program from Niagara AX: " + e.Message, e);
            }
        }

        private void ReadAXToolVersionXML()
        {
            // A missing Version.xml throws from outside the try; a malformed one is only logged.
            string path = CoreFile(device.DatabasePath, "Version.xml");
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                device.AXToolVersion = Text(doc.DocumentElement, "versionnumber");
            }
            catch (Exception e)
            {
                Error("ReadAXToolVersionXML " + e.Message);
            }
        }

        private void LoadDatabaseDocument(XmlDocument doc, string fileName, string errorText)
        {
            // A missing file throws from outside the try; a parse fault is logged with the
            // caller's prefix, and loading goes on.
            string path = CoreFile(device.DatabasePath, fileName);
            try
            {
                doc.Load(path);
            }
            catch (Exception e)
            {
                Error(errorText + e.Message);
            }
        }

        /// <summary>
        /// modules.xml: the modules selected for this device. For a repeated UUID the first module wins the lookups.
        /// </summary>
        private void ReadSelectedModuleListXML()
        {
            string path = CoreFile(device.DevicePath, "modules.xml");
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                foreach (XmlNode node in doc.SelectNodes("/doc/module"))
                {
                    SlateModule module = new SlateModule();
                    // A number that is not an unsigned integer throws, and the catch below drops
                    // the whole list.
                    module.ModuleNumber = Convert.ToUInt32(Text(node, "number"));
                    // ModuleId is "m" followed by the number's text, e.g. "m2", which prefixes
                    // this module's register and feature keys.
                    module.ModuleId = "m" + Text(node, "number");
                    module.Name = Text(node, "name");
                    module.Description = Text(node, "description");
                    module.Identifier = Text(node, "type");
                    module.Option = Text(node, "option");
                    module.Uuid = Text(node, "uuid");
                    module.Device = device;
                    device.Modules.Add(module);
                    // Every module goes into device.Modules, but a repeated UUID leaves the lookup
                    // pointing at the first module with it.
                    if (!modulesByUuid.ContainsKey(module.Uuid))
                    {
                        modulesByUuid.Add(module.Uuid, module);
                    }
                }
            }
            catch (Exception e)
            {
                Error("No Modules Selected!" + e.Message);
                // Modules read before the fault are discarded too, so the later steps see a device
                // without modules.
                device.Modules.Clear();
                modulesByUuid.Clear();
            }
        }

        /// <summary>
        /// SlateModuleList.xml: the definition file of each module type. A repeated identifier empties the list.
        /// </summary>
        private void ReadModuleTypesListXML()
        {
            string path = CoreFile(device.DatabasePath, "SlateModuleList.xml");
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                foreach (XmlNode node in doc.SelectNodes("/doc/data/module"))
                {
                    // These elements are required but not kept; a definition missing one of them
                    // fails the whole list.
                    foreach (string name in new[] { "name", "description", "moduletype", "moduleversion", "modulerevision", "osnumber" })
                    {
                        Text(node, name);
                    }
                    string identifier = Text(node, "identifier");
                    // Add throws on a repeated identifier, and the catch turns that into an empty
                    // list.
                    moduleFiles.Add(identifier, Text(node, "file"));
                    foreach (SlateModule module in device.Modules.Where(m => m.Identifier == identifier))
                    {
                        // Only modules already selected get a type; moduletype "5" with
                        // moduleversion "2" gives ModuleVersion "5.2".
                        module.ModuleType = GetModuleType(identifier, Text(node, "moduletype"));
                        module.ModuleVersion = Text(node, "moduletype") + "." + Text(node, "moduleversion");
                    }
                }
            }
            catch (Exception e)
            {
                Error("ReadModuleTypesListXML Error : " + e.Message);
                // Types and versions set before the fault stay on their modules, but with
                // moduleFiles empty, LoadDefaultModuleData reports every module as an unknown
                // type.
                moduleFiles.Clear();
            }
        }

        /// <summary>
        /// The designer's kind of module: the enumeration member that moduletype names, else the older program's
        /// wizard rule on the type (ANN... an annunciator, LM... a limit module).
        /// </summary>
        private static ModuleTypes GetModuleType(string identifier, string moduleType)
        {
            // Matches enumeration member names case-insensitively, so "limit" and "LIMIT" both
            // select the member Limit.
            foreach (ModuleTypes type in Enum.GetValues(typeof(ModuleTypes)))
            {
                if (string.Equals(type.ToString(), moduleType, StringComparison.OrdinalIgnoreCase))
                {
                    return type;
                }
            }
            // Falls back on the identifier prefix: "LM3" with an unmatched moduletype gives Limit,
            // and "XYZ" gives Unknown.
            return identifier.StartsWith("ANN") ? ModuleTypes.Annunciator : identifier.StartsWith("LM") ? ModuleTypes.Limit : ModuleTypes.Unknown;
        }

        /// <summary>
        /// Reads each selected module's definition: its registers (the RT_CONFIG ones with their defaults) and its IO
        /// features.
        /// A fault in any definition empties the registers and features of every module.
        /// </summary>
        private void LoadDefaultModuleData()
        {
            try
            {
                foreach (SlateModule module in device.Modules)
                {
                    // A module whose type is missing from SlateModuleList.xml is logged and keeps
                    // no registers or features; the other modules still load.
                    if (!moduleFiles.ContainsKey(module.Identifier))
                    {
                        Error("LoadDefaultModuleData Error : Module is unknown type : " + module.Identifier);
                        continue;
                    }

                    XmlDocument doc = new XmlDocument();
                    // A missing definition file throws FileNotFoundException, which the catch
                    // filter lets through, so it ends the load.
                    doc.Load(CoreFile(device.DatabasePath, moduleFiles[module.Identifier]));
                    // Created per module, so registers of one definition with the same sort and
                    // name share a single RegisterCategory instance.
                    Dictionary<string, RegisterCategory> categories = new Dictionary<string, RegisterCategory>();

                    foreach (XmlNode node in doc.SelectNodes("/doc/data/feature"))
                    {
                        XmlNode regFields = node["register_fields"];
                        // A node with no register_fields is at most a feature. With non-RT_CONFIG
                        // fields it is an optional feature plus a register. With RT_CONFIG fields
                        // it is a register only, even when r_io_type is present.
                        if ((regFields == null) || !Text(regFields, "R_Type").StartsWith("RT_CONFIG"))
                        {
                            if (node["r_io_type"] != null)
                            {
                                LoadFeature(module, node);
                            }
                            if (regFields == null)
                            {
                                continue;
                            }
                        }
                        LoadRegister(module, node, regFields, categories);
                    }
                }
            }
            catch (Exception e) when (!(e is FileNotFoundException))
            {
                // One bad definition clears the registers and features of all modules, including
                // those loaded before it, while moduleFiles and the module list stay.
                Error("LoadDefaultModuleData Error : " + e.Message);
                foreach (SlateModule module in device.Modules)
                {
                    module.Registers.Clear();
                    module.Features.Clear();
                }
                registers.Clear();
                features.Clear();
            }
        }

        private void LoadFeature(SlateModule module, XmlNode node)
        {
            SlateModuleFeature feature = new SlateModuleFeature();
            // id, type and every FeatureRegisterElements entry are required; description and
            // resources are checked but not kept.
            feature.FeatureId = Text(node, "id");
            Text(node, "description");
            feature.FeatureType = Text(node, "type");
            Text(node, "resources");
            foreach (string name in FeatureRegisterElements)
            {
                // Values are register numbers as text; "0" or "-1" marks a register the feature
                // lacks, which is how UpdateRegisterValue treats them.
                feature.RegisterNumbers.Add(name, Text(node, name));
            }
            module.Features.Add(feature);

            // Bindings find the feature by module id, feature id and feature type.
            string featureKey = module.ModuleId + "$" + feature.FeatureId + "$" + feature.FeatureType;
            // On a repeated key the feature stays on the module, but the lookup keeps the first
            // one.
            if (!features.ContainsKey(featureKey))
            {
                features.Add(featureKey, feature);
            }
            else
            {
                Error("LoadDefaultModuleData Error : Duplicate Feature : " + featureKey);
            }
        }

        private void LoadRegister(SlateModule module, XmlNode node, XmlNode regFields, Dictionary<string, RegisterCategory> categories)
        {
            SlateRegisterBase register = new SlateRegisterBase();
            register.RegisterType = Text(regFields, "R_Type");
            // Only RT_CONFIG types require every field and enter the registers dictionary.
            bool configurable = register.RegisterType.StartsWith("RT_CONFIG");

            // A configuration register must hold every field it is compiled with; the other registers (kept for the
            // device's register list) take the fields their definition holds.
            string Field(XmlNode parent, string name) => configurable ? Text(parent, name) : (parent?[name]?.InnerText ?? "");

            // True unless the text is exactly "False"; an absent field on a non-configuration
            // register gives "", and therefore true.
            register.IsSafetyVerified = Field(regFields, "RT_IsVerified") != "False";
            register.Module = module;
            // id, description and type are required even for non-configuration registers.
            register.RegisterId = Text(node, "id");
            register.Name = Text(node, "description");
            Text(node, "type");
            register.Description = Field(regFields, "R_Description");
            // For a configuration register, a missing configuration element throws through
            // Text(null, ...); for other registers the value is then "".
            register.LoadValue(Field(node["configuration"], "value"));
            // The default is read back from Value after LoadValue, rather than taken from the raw
            // text.
            register.DefaultValue = register.Value;

            // The units element is optional for every register.
            XmlNode units = node["data"]?["units"];
            if (units != null)
            {
                // Unit-less registers keep "No Units" as their units name.
                if (Field(units, "category") != "Unit - less")
                {
                    register.Units = Field(units, "name");
                }
                register.UnitsCode = Field(units, "bacnetcode");
            }
            // R_Value is required for configuration registers but is not stored.
            Field(regFields, "R_Value");
            if (regFields["R_MaxSize"] != null)
            {
                // MaxSize is set only when R_MaxSize exists; SetTypeRange uses it as the upper
                // bound for string types.
                register.MaxSize = regFields["R_MaxSize"].InnerText;
            }
            string maxValue = Field(regFields, "R_ValueMax");
            string minValue = Field(regFields, "R_ValueMin");
            register.DataType = Field(regFields, "R_DataType");
            // Both bounds must be non-empty to be used, e.g. "0" and "100"; with either one empty
            // the data type decides, so U8 gives "0".."255".
            if ((maxValue.Length > 0) && (minValue.Length > 0))
            {
                register.MinValue = minValue;
                register.MaxValue = maxValue;
            }
            else
            {
                SetTypeRange(register);
            }

            register.EnumId = Field(regFields, "R_EnumID");
            if (register.EnumId.Length == 0)
            {
                register.EnumId = NoEnum;
            }
            else
            {
                // An enumeration whose default is "0" or empty starts at 1.
                if ((register.DefaultValue == "0") || (register.DefaultValue == ""))
                {
                    register.DefaultValue = "1";
                    register.LoadValue("1");
                }
                List<SlateEnumItem> enums = new List<SlateEnumItem>();
                foreach (XmlNode enumNode in enumDoc.SelectNodes("/doc/data/Enum"))
                {
                    string value = Text(enumNode, "E_Value");
                    // The membership test comes first, so a repeated E_Value keeps the first name
                    // and adds no second item.
                    if ((Text(enumNode, "E_EnumID") == register.EnumId) && !register.EnumNames.ContainsKey(value))
                    {
                        register.EnumNames.Add(value, Text(enumNode, "E_Name"));
                        ushort enumValue;
                        // A value that is not a number in 0..65535, such as "-1", stays in
                        // EnumNames but is left out of Enums.
                        if (!ushort.TryParse(value, out enumValue))
                        {
                            continue;
                        }
                        // Each item carries E_Name and the optional E_Description (null when
                        // absent), both tied to the register's DesignerRegisterNumber.
                        enums.Add(new SlateEnumItem(enumValue,
                            new SlateStringEnum(register.DesignerRegisterNumber, SlateStringTypes.RegisterEnumValue, enumValue, Text(enumNode, "E_Name")),
                            new SlateStringEnum(register.DesignerRegisterNumber, SlateStringTypes.RegisterEnumHMIOnly, enumValue, enumNode["E_Description"]?.InnerText)));
                    }
                }
                // Assigned even when no row matched, so every enumeration register gets an array,
                // possibly empty.
                register.Enums = enums.ToArray();
            }

            string categoryName = Field(regFields, "categoryName");
            string categorySort = Field(regFields, "categorySort");
            // Sort "10" with name "General" gives "10$General"; the same name under another sort
            // is a separate category.
            string categoryKey = categorySort + "$" + categoryName;
            if (!categories.ContainsKey(categoryKey))
            {
                categories.Add(categoryKey, new RegisterCategory(categoryName, categorySort));
            }
            register.Category = categories[categoryKey];
            // Every register joins the module's list, configurable or not; only configurable ones
            // go on into the lookup.
            module.Registers.Add(register);
            if (!configurable)
            {
                return;
            }

            // Key "m2r7": module id and register id. A repeated key keeps the register, but lookups reach the first.
            string registerKey = module.ModuleId + register.RegisterId;
            if (!registers.ContainsKey(registerKey))
            {
                registers.Add(registerKey, register);
            }
            else
            {
                Error("LoadDefaultModuleData Error: Duplicate Register Key - " + registerKey);
            }
        }

        /// <summary>
        /// The range of the register's data type, for a definition without both R_ValueMin and R_ValueMax. Strings
        /// range up to R_MaxSize; enumerations and unknown types keep "0".."0".
        /// </summary>
        private static void SetTypeRange(SlateRegisterBase register)
        {
            switch (register.DataType)
            {
                case "String":
                case "UTF8":
                case "SafetyPackage":
                    register.MinValue = "0";
                    register.MaxValue = register.MaxSize;
                    break;
                case "bool":
                    register.MinValue = "0";
                    register.MaxValue = "1";
                    break;
                case "U8":
                    register.MinValue = Byte.MinValue.ToString();
                    register.MaxValue = Byte.MaxValue.ToString();
                    break;
                case "S8":
                    register.MinValue = SByte.MinValue.ToString();
                    register.MaxValue = SByte.MaxValue.ToString();
                    break;
                case "U16":
                    register.MinValue = UInt16.MinValue.ToString();
                    register.MaxValue = UInt16.MaxValue.ToString();
                    break;
                case "S16":
                    register.MinValue = Int16.MinValue.ToString();
                    register.MaxValue = Int16.MaxValue.ToString();
                    break;
                case "U32":
                    register.MinValue = UInt32.MinValue.ToString();
                    register.MaxValue = UInt32.MaxValue.ToString();
                    break;
                case "S32":
                    register.MinValue = Int32.MinValue.ToString();
                    register.MaxValue = Int32.MaxValue.ToString();
                    break;
                case "F32":
                    // F32 bounds are the full float range, about -3.4E+38 to 3.4E+38, stored as
                    // text.
                    register.MinValue = Single.MinValue.ToString();
                    register.MaxValue = Single.MaxValue.ToString();
                    break;
            }
        }

        /// <summary>
        /// SlatePreCompileBlockIOMap.xml (optional): the wire-sheet blocks, whose priority and relinquish values the
        /// bindings take. Blocks with the UUID "~none~" are not IO blocks. A repeated UUID empties the map.
        /// </summary>
        private void ReadBlockMapListXML()
        {
            // An absent file is allowed: ioBlocks stays empty, and the bindings set no relinquish
            // or priority values.
            string path = Path.Combine(device.DevicePath, "SlatePreCompileBlockIOMap.xml");
            if (!File.Exists(path))
            {
                return;
            }
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                foreach (XmlNode node in doc.SelectNodes("/doc/block"))
                {
                    WiresheetBlockData block = new WiresheetBlockData();
                    // blockname, blocktype and blockunits are required though unused; a block
                    // missing one fails the whole map.
                    Text(node, "blockname");
                    Text(node, "blocktype");
                    Text(node, "blockunits");
                    block.BlockUUID = Text(node, "blockUUID");
                    // Priority and relinquish are optional for each block.
                    if (node["blockpriority"] != null)
                    {
                        block.BlockPriorityValue = node["blockpriority"].InnerText;
                    }
                    if (node["blockrelinquish"] != null)
                    {
                        block.BlockRelinquishValue = node["blockrelinquish"].InnerText;
                    }
                    // Several "~none~" blocks are allowed because they are never added; any other
                    // repeated UUID makes Add throw, and the catch empties the map.
                    if (block.BlockUUID != "~none~")
                    {
                        ioBlocks.Add(block.BlockUUID, block);
                    }
                }
            }
            catch (Exception e)
            {
                Error("ReadBlockMapListXML Error : " + e.Message);
                ioBlocks.Clear();
            }
        }

        /// <summary>
        /// modulebindings.xml (optional): each block binds a feature of a selected module and sets its registers.
        /// </summary>
        private void MergeIOBlockConfigData()
        {
            // Without this file, no register receives binding values.
            string path = Path.Combine(device.DevicePath, "modulebindings.xml");
            if (!File.Exists(path))
            {
                return;
            }
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                foreach (XmlNode blockNode in doc.SelectNodes("/doc/block"))
                {
                    // A block lacking blockid or featuretypeid throws to the catch below and stops
                    // the remaining blocks; faults inside ConfigureRegisterForFeature skip only
                    // their own block.
                    Text(blockNode, "blockid");
                    ConfigureRegisterForFeature(Text(blockNode, "featuretypeid"), blockNode);
                }
            }
            catch (Exception e)
            {
                Error("MergeIOBlockConfigData " + e.Message);
            }
        }

        private XmlNode FindFeatureData(string featureTypeId)
        {
            foreach (XmlNode node in systemDataDoc.SelectNodes("/doc/data/feature"))
            {
                // Linear search in which the first FID match wins; it runs before the try in
                // ConfigureRegisterForFeature, so a system-data feature without FID ends the whole
                // merge.
                if (Text(node, "FID") == featureTypeId)
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// CLAMP is 1 and INVALID 0; anything else is 2, which the caller handles apart.
        /// </summary>
        private static string GetLimitsOption(string limitsOption)
        {
            // The comparison is exact and case-sensitive, so "clamp" gives "2".
            if (limitsOption == "CLAMP")
            {
                return "1";
            }
            if (limitsOption == "INVALID")
            {
                return "0";
            }
            return "2";
        }

        /// <summary>
        /// The BACnet code of a unit name; "256" (no units) when SlateUnits.xml does not hold it.
        /// </summary>
        private string GetUnitsNumberFromUnitsName(string unitsName)
        {
            foreach (XmlNode node in unitsDoc.SelectNodes("/doc/data/Unit"))
            {
                if (Text(node, "U_Name") == unitsName)
                {
                    // The first unit with an exactly matching U_Name wins.
                    return Text(node, "U_BACnetCode");
                }
            }
            return "256";
        }

        /// <summary>
        /// Applies one binding block to the registers of the feature it names. A fault skips this block only.
        /// </summary>
        private void ConfigureRegisterForFeature(string featureTypeId, XmlNode block)
        {
            XmlNode featureData = FindFeatureData(featureTypeId);
            if (featureData == null)
            {
                // Feature types absent from SystemData.xml are skipped without a message.
                return;
            }
            try
            {
                string moduleUuid = Text(block, "moduleUUID");
                if (!modulesByUuid.ContainsKey(moduleUuid))
                {
                    // Blocks of modules that are not selected are skipped without a message, as
                    // are unknown feature keys below.
                    return;
                }
                // Built from the module number, so 2 gives "m2", matching the prefix of the
                // register and feature keys.
                string moduleId = "m" + modulesByUuid[moduleUuid].ModuleNumber.ToString();
                string resourceId = Text(block, "resourceid");

                // The resource id is the module id followed by the feature id, e.g. "m2k1".
                string moduleResource = (moduleId.Length > 2) ? resourceId.Substring(3) : resourceId.Substring(2);
                string featureKey = moduleId + "$" + moduleResource + "$" + featureTypeId;
                if (!features.ContainsKey(featureKey))
                {
                    return;
                }
                // This always holds every FeatureRegisterElements key, so the indexers below
                // cannot miss.
                Dictionary<string, string> featureRegisters = features[featureKey].RegisterNumbers;

                // Every field starts at "0", which is the value written for any register the
                // feature type below does not set.
                string ioTypeSelected = "0";
                string ioSubTypeSelected = "0";
                string driveSelected = "0";
                string lowInSelected = "0";
                string highInSelected = "0";
                string lowOutSelected = "0";
                string highOutSelected = "0";
                string lowLimitSelected = "0";
                string highLimitSelected = "0";
                string limitsOptionsSelected = "0";
                string unitsSelected = "0";

                // Relinquish default and priority come from the block map, when the feature has both registers.
                string relinquishDefaultRegister = featureRegisters["r_relinq_def"];
                string wireSheetPriorityRegister = featureRegisters["r_ws_priority"];
                // Both register numbers must differ from "0"; a block missing from the map leaves
                // these registers unchanged, and the writes further down never touch them.
                if ((relinquishDefaultRegister != "0") && (wireSheetPriorityRegister != "0"))
                {
                    // blockUUID is required only here; a missing one throws and skips the block.
                    string blockUuid = Text(block, "blockUUID");
                    if (ioBlocks.ContainsKey(blockUuid))
                    {
                        UpdateRegisterValue(moduleId, relinquishDefaultRegister, ioBlocks[blockUuid].BlockRelinquishValue);
                        UpdateRegisterValue(moduleId, wireSheetPriorityRegister, ioBlocks[blockUuid].BlockPriorityValue);
                    }
                }

                // param1..4 are low in, high in, low out, high out; param5 is the drive.
                switch (featureTypeId)
                {
                    case "FID_BRin":
                    case "FID_POTin":
                    case "FID_NTCin":
                    case "FID_RTDin":
                    case "FID_TCin":
                    case "FID_Vin":
                    case "FID_Cin":
                    case "FID_PWMin":
                    case "FID_Rin":
                        // IOType comes from the system-data entry, not from the block.
                        ioTypeSelected = Text(featureData, "IOType");
                        if ((featureTypeId == "FID_NTCin") || (featureTypeId == "FID_RTDin") || (featureTypeId == "FID_TCin"))
                        {
                            ioSubTypeSelected = Text(block, "reg_iosubtypecode");
                        }
                        if ((featureTypeId == "FID_BRin") || (featureTypeId == "FID_POTin") || (featureTypeId == "FID_RTDin") ||
                            (featureTypeId == "FID_TCin") || (featureTypeId == "FID_Rin"))
                        {
                            driveSelected = Text(block, "param5");
                        }
                        lowInSelected = Text(block, "param1");
                        highInSelected = Text(block, "param2");
                        lowOutSelected = Text(block, "param3");
                        highOutSelected = Text(block, "param4");
                        lowLimitSelected = Text(block, "SensorLimitLow");
                        highLimitSelected = Text(block, "SensorLimitHigh");
                        limitsOptionsSelected = GetLimitsOption(Text(block, "SensorLimitOption"));
                        unitsSelected = GetUnitsNumberFromUnitsName(Text(block, "unitsname"));
                        break;

                    case "FID_TACHin":
                        ioTypeSelected = Text(featureData, "IOType");
                        lowInSelected = Text(block, "param1");
                        lowLimitSelected = Text(block, "SensorLimitLow");
                        highLimitSelected = Text(block, "SensorLimitHigh");
                        limitsOptionsSelected = GetLimitsOption(Text(block, "SensorLimitOption"));
                        unitsSelected = GetUnitsNumberFromUnitsName(Text(block, "unitsname"));
                        break;

                    case "FID_VTHin":
                        ioTypeSelected = Text(featureData, "IOType");
                        lowInSelected = Text(block, "param1");
                        highInSelected = Text(block, "param2");
                        lowOutSelected = Text(block, "param3");
                        break;

                    case "FID_Vout":
                    case "FID_Cout":
                        ioTypeSelected = Text(featureData, "IOType");
                        lowOutSelected = Text(block, "param3");
                        highOutSelected = Text(block, "param4");
                        break;

                    case "FID_PWMout":
                        ioTypeSelected = Text(featureData, "IOType");
                        lowOutSelected = Text(block, "param3");
                        driveSelected = Text(block, "param5");
                        break;

                    // For this feature param3 is the high out.
                    case "FID_LINEin":
                        ioTypeSelected = Text(featureData, "IOType");
                        highOutSelected = Text(block, "param3");
                        break;

                    case "FID_RLYout":
                        ioTypeSelected = Text(featureData, "IOType");
                        lowOutSelected = Text(block, "param3");
                        break;
                }

                // Every register of the feature is written; one the case above left alone is set to 0.
                UpdateRegisterValue(moduleId, featureRegisters["r_io_type"], ioTypeSelected);
                UpdateRegisterValue(moduleId, featureRegisters["r_io_subtype"], ioSubTypeSelected);
                UpdateRegisterValue(moduleId, featureRegisters["r_drive"], driveSelected);
                UpdateRegisterValue(moduleId, featureRegisters["r_low_in"], lowInSelected);
                UpdateRegisterValue(moduleId, featureRegisters["r_high_in"], highInSelected);
                UpdateRegisterValue(moduleId, featureRegisters["r_low_out"], lowOutSelected);
                UpdateRegisterValue(moduleId, featureRegisters["r_high_out"], highOutSelected);

                // A limit option other than CLAMP or INVALID sets option 1 and both limits to 0.
                if ((featureTypeId != "FID_LINEin") && (limitsOptionsSelected == "2"))
                {
                    UpdateRegisterValue(moduleId, featureRegisters["r_options"], "1");
                    UpdateRegisterValue(moduleId, featureRegisters["r_low_limit"], "0");
                    UpdateRegisterValue(moduleId, featureRegisters["r_high_limit"], "0");
                }
                else
                {
                    // CLAMP writes options "1" and the block's SensorLimitLow and SensorLimitHigh;
                    // feature types whose case sets no limits write options "0" and both limits
                    // "0".
                    UpdateRegisterValue(moduleId, featureRegisters["r_options"], limitsOptionsSelected);
                    UpdateRegisterValue(moduleId, featureRegisters["r_low_limit"], lowLimitSelected);
                    UpdateRegisterValue(moduleId, featureRegisters["r_high_limit"], highLimitSelected);
                }
                UpdateRegisterValue(moduleId, featureRegisters["r_units"], unitsSelected);
            }
            catch (Exception e)
            {
                // The registers already written for this block keep their new values.
                Error("ConfigureRegisterForFeature " + e.Message);
            }
        }

        /// <summary>
        /// Sets the value of register "r" + number of a module; "0" and "-1" mean the feature has no such register.
        /// Binding values are compiled but are not user values.
        /// </summary>
        private void UpdateRegisterValue(string moduleId, string registerNumber, string value)
        {
            if ((registerNumber == "0") || (registerNumber == "-1"))
            {
                return;
            }
            // moduleId "m2" and number "7" give "m2r7", the key that LoadRegister stored for
            // register id "r7".
            string registerKey = moduleId + "r" + registerNumber;
            if (registers.ContainsKey(registerKey))
            {
                registers[registerKey].LoadValue(value);
            }
            else
            {
                // Logged for each register; the remaining registers of the block are still
                // written.
                Error("Module Register Not Found. MR = " + registerKey);
            }
        }

        /// <summary>
        /// SlateModuleConfig.xml (optional): the user's values, matched to the selected modules by UUID. A file of a
        /// tool version below 0.24 has the older layout: it is read, kept as .bak and saved again in the current one.
        /// </summary>
        private void LoadUserModuleConfigData()
        {
            string path = Path.Combine(device.DevicePath, "SlateModuleConfig.xml");
            if (!File.Exists(path))
            {
                return;
            }
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                // A missing version element throws through Text(null, ...) and is logged, and the
                // rest of the file is then ignored.
                float toolVersion = Convert.ToSingle(Text(doc.DocumentElement["version"], "configuration_tool_version"));
                // "0.2" takes the older path, while "0.24" and above are read in the current
                // layout.
                if (toolVersion < 0.24f)
                {
                    LoadOldUserConfig(path);
                    // Rewrites the same path in the current layout after the .bak copy has been
                    // made.
                    SaveModuleRegisterListToXML(path);
                    return;
                }

                foreach (XmlNode node in doc.SelectNodes("/doc/module"))
                {
                    XmlNode infoNode = node["info"];
                    // name is required but not used.
                    Text(infoNode, "name");
                    string moduleUuid = Text(infoNode, "uuid");
                    if (modulesByUuid.ContainsKey(moduleUuid))
                    {
                        uint moduleNumber = modulesByUuid[moduleUuid].ModuleNumber;
                        foreach (XmlNode member in node.SelectNodes("register"))
                        {
                            string registerValue = Text(member, "value");
                            // Same key as in LoadRegister: "m" + 2 + "r7" gives "m2r7"; ids of
                            // unknown or non-configuration registers are ignored without a
                            // message.
                            string registerKey = "m" + moduleNumber.ToString() + Text(member, "id");
                            if (registers.ContainsKey(registerKey))
                            {
                                registers[registerKey].LoadValue(registerValue);
                                // UserValue marks the register for WriteModuleConfiguration, which
                                // writes only registers that have one.
                                registers[registerKey].UserValue = registerValue;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Error("LoadModuleConfigData Error : " + e.Message);
            }
        }

        /// <summary>
        /// The older layout: module/category/config/{id,value}. Empty values and values equal to the default are
        /// left out; an enumeration's 0 is 1.
        /// </summary>
        private void LoadOldUserConfig(string path)
        {
            try
            {
                // An existing backup is never overwritten, so the first older file remains the
                // backup.
                if (!File.Exists(path + ".bak"))
                {
                    File.Copy(path, path + ".bak");
                }
                XmlDocument doc = new XmlDocument();
                doc.Load(path);
                foreach (XmlNode node in doc.SelectNodes("/doc/module"))
                {
                    string moduleUuid = Text(node["info"], "uuid");
                    if (!modulesByUuid.ContainsKey(moduleUuid))
                    {
                        continue;
                    }
                    uint moduleNumber = modulesByUuid[moduleUuid].ModuleNumber;
                    foreach (XmlNode config in node.SelectNodes("category/config"))
                    {
                        string registerId = Text(config, "id");
                        string registerValue = Text(config, "value");
                        string registerKey = "m" + moduleNumber.ToString() + registerId;
                        // Empty values are skipped, and the register must be a configuration
                        // register.
                        if ((registerValue.Length > 0) && registers.ContainsKey(registerKey))
                        {
                            SlateRegisterBase register = registers[registerKey];
                            // Mirrors LoadRegister's rule that an enumeration starts at 1.
                            if ((register.EnumId != NoEnum) && (registerValue == "0"))
                            {
                                registerValue = "1";
                            }
                            // A value equal to the current value or to the default gets no
                            // UserValue, so the converted file leaves it out.
                            if ((register.Value != registerValue) && (register.DefaultValue != registerValue))
                            {
                                register.LoadValue(registerValue);
                                register.UserValue = registerValue;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Error("LoadConfigToLists Error : " + e.Message);
            }
        }

        /// <summary>
        /// Writes SlateModuleConfig.xml anew: per module with user values its info and those registers.
        /// </summary>
        private void SaveModuleRegisterListToXML(string path)
        {
            try
            {
                // A write fault is logged instead of ending the load; the .bak copy remains.
                WriteModuleConfiguration(device, device.Modules, true, path);
            }
            catch (Exception e)
            {
                Error("SaveModuleRegisterListToXML Error : " + e.Message);
            }
        }

        /// <summary>
        /// Writes the user values of the device to its SlateModuleConfig.xml; the modules are then saved.
        /// </summary>
        internal static void SaveUserModuleConfig(SlateDevice slateDevice)
        {
            // There is no catch here: a write fault reaches the caller, and IsSettingsSaved stays
            // unchanged.
            WriteModuleConfiguration(slateDevice, slateDevice.Modules, true, Path.Combine(slateDevice.DevicePath, "SlateModuleConfig.xml"));
            foreach (SlateModule module in slateDevice.Modules)
            {
                // Every module is marked saved, including those without user values.
                module.IsSettingsSaved = true;
            }
        }

        /// <summary>
        /// Writes the version and, per module with user values, its info and those registers. The saved configuration
        /// names each module's number and uuid; an exported one does not, so that any module of its type takes it.
        /// </summary>
        private static void WriteModuleConfiguration(SlateDevice slateDevice, IEnumerable<SlateModule> modules, bool withLocation, string path)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("doc");
            doc.AppendChild(root);
            // The version block is always written, so a device without user values still gets a
            // file, one with no module elements.
            XmlElement version = AppendElement(root, "version", null);
            AppendElement(version, "axtool_version", slateDevice.AXToolVersion);
            AppendElement(version, "configuration_tool_version", ConfigurationToolVersion);

            foreach (SlateModule module in modules)
            {
                XmlElement moduleNode = doc.CreateElement("module");
                foreach (SlateRegisterBase register in module.Registers)
                {
                    // Only registers with a UserValue are written; the info block is created with
                    // the first of them, so a module without any leaves no element.
                    if (register.UserValue == null)
                    {
                        continue;
                    }
                    if (!moduleNode.HasChildNodes)
                    {
                        XmlElement info = AppendElement(moduleNode, "info", null);
                        AppendElement(info, "name", module.Name);
                        AppendElement(info, "description", module.Description);
                        AppendElement(info, "type", module.Identifier);
                        AppendElement(info, "option", module.Option);
                        if (withLocation)
                        {
                            AppendElement(info, "number", module.ModuleNumber.ToString());
                            AppendElement(info, "uuid", module.Uuid);
                        }
                    }
                    XmlElement registerNode = AppendElement(moduleNode, "register", null);
                    AppendElement(registerNode, "id", register.RegisterId);
                    AppendElement(registerNode, "name", register.Name);
                    AppendElement(registerNode, "description", register.Description);
                    AppendElement(registerNode, "value", register.Value);
                    // enum_text_value is always written empty.
                    AppendElement(registerNode, "enum_text_value", "");
                    AppendElement(registerNode, "enum_type", register.EnumId);
                    AppendElement(registerNode, "data_type", register.DataType);
                }
                if (moduleNode.HasChildNodes)
                {
                    root.AppendChild(moduleNode);
                }
            }
            // Save replaces any existing file at the path.
            doc.Save(path);
        }

        private static XmlElement AppendElement(XmlNode parent, string name, string text)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            // A null text leaves the element empty; a module without a Name writes an empty name
            // element.
            if (text != null)
            {
                element.InnerText = text;
            }
            parent.AppendChild(element);
            return element;
        }
    }
}
