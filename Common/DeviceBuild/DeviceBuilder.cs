using System.Collections.Generic;
using System.IO;
using System.Xml;
using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.DataTypesRegister;
using Honeywell.SLATE.Common.Loggers;

namespace Honeywell.SLATE.Common.DeviceBuild
{
    /// <summary>
    /// Builds the device's register list, SlateModReg.xml, from its selected modules and their definitions: per module
    /// its module_info, its categories and in them its registers. The network visibility step (010) and the Network
    /// Visibility programs read it ("Build System before configuring network visibility").
    /// </summary>
    public class DeviceBuilder
    {
        private const string CompilerVersion = "1.0";

        // The MR_TYPE code of SafetyPackage, which the configuration files leave out.
        private const string SafetyPackage = "SafetyPackage";
        private const string SafetyPackageCode = "17";

        private readonly SlateDevice device;
        private readonly DeviceBuildLogger logger;

        public DeviceBuilder(SlateDevice device, DeviceBuildLogger logger)
        {
            this.device = device;
            this.logger = logger;
        }

        public void Build()
        {
            logger.Log("");
            logger.Log("Slate Compiler Version " + CompilerVersion);
            logger.Log("");
            device.WriteLoadMessages(logger);
            logger.Log("WriteModuleRegisterListXML...");
            WriteModuleRegisterListXML();
            logger.Log("");
        }

        /// <summary>
        /// /doc/version/compiler_version, then one module per selected module ("m" and its number); its categories come
        /// in the order the definition first names them, each with its registers in definition order. A register of a
        /// type without an MR_TYPE code is left out, as the configuration compile leaves it out.
        /// </summary>
        private void WriteModuleRegisterListXML()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = AppendElement(doc, "doc", null);
            AppendElement(AppendElement(root, "version", null), "compiler_version", CompilerVersion);

            foreach (SlateModule module in device.Modules)
            {
                XmlElement moduleNode = AppendElement(root, "module", null);
                XmlElement info = AppendElement(moduleNode, "module_info", null);
                AppendElement(info, "module_number", module.ModuleId);
                AppendElement(info, "module_name", module.Name);
                AppendElement(info, "module_uuid", module.Uuid);

                Dictionary<RegisterCategory, XmlElement> categories = new Dictionary<RegisterCategory, XmlElement>();
                int registerCount = 0;
                foreach (SlateRegisterBase register in module.Registers)
                {
                    string dataType;
                    string size;
                    if (!GetDataType(register, out dataType, out size))
                    {
                        logger.Log("RegType Not Supported = " + register.DataType + " - " + module.ModuleId + register.RegisterId);
                        continue;
                    }
                    if (!categories.ContainsKey(register.Category))
                    {
                        XmlElement category = AppendElement(moduleNode, "category", null);
                        XmlElement categoryInfo = AppendElement(category, "category_info", null);
                        AppendElement(categoryInfo, "category_name", register.Category.Name);
                        AppendElement(categoryInfo, "category_sort", register.Category.Sort);
                        categories.Add(register.Category, category);
                    }

                    // Configuration registers are written by the configuration tool; the others are read. The
                    // definitions hold no IO type or flags for a register: each is a plain "Register".
                    XmlElement registerInfo = AppendElement(AppendElement(categories[register.Category], "register", null), "register_info", null);
                    AppendElement(registerInfo, "register_number", register.RegisterId);
                    AppendElement(registerInfo, "register_name", register.Name);
                    AppendElement(registerInfo, "register_symbname", "VAR_" + module.Name.Replace(" ", "") + ":" + register.Name.Replace(" ", ""));
                    AppendElement(registerInfo, "register_description", register.Description);
                    AppendElement(registerInfo, "register_datatype", dataType);
                    AppendElement(registerInfo, "register_size", size);
                    AppendElement(registerInfo, "register_access", register.RegisterType.StartsWith("RT_CONFIG") ? "RW" : "R");
                    AppendElement(registerInfo, "register_flags", "0");
                    AppendElement(registerInfo, "register_visibility_flags", "0");
                    AppendElement(registerInfo, "register_units", register.UnitsCode);
                    AppendElement(registerInfo, "register_io_type", "Register");
                    AppendElement(registerInfo, "register_min_value", register.MinValue);
                    AppendElement(registerInfo, "register_max_value", register.MaxValue);
                    AppendElement(registerInfo, "register_enum_type", (register.EnumId == "~none~") ? "0" : register.EnumId);
                    AppendElement(registerInfo, "register_enum_count", register.EnumNames.Count.ToString());
                    registerCount++;
                }
                logger.Log("Module " + module.ModuleId + " - " + module.Name + " : " + registerCount.ToString() + " registers");
            }
            doc.Save(Path.Combine(device.DevicePath, "SlateModReg.xml"));
        }

        /// <summary>
        /// The MR_TYPE code of the register's data type and its size in bytes; strings take their maximum size
        /// (R_MaxSize). False for a type without a code.
        /// </summary>
        private static bool GetDataType(SlateRegisterBase register, out string code, out string size)
        {
            code = SafetyPackageCode;
            size = register.MaxSize;
            if (register.DataType == SafetyPackage)
            {
                return true;
            }
            int[] type;
            if (!DeviceConfigurationBuilder.RegisterTypes.TryGetValue(register.DataType, out type))
            {
                return false;
            }
            code = type[0].ToString();
            if (type[1] != DeviceConfigurationBuilder.VariableSize)
            {
                size = type[1].ToString();
            }
            return true;
        }

        private static XmlElement AppendElement(XmlNode parent, string name, string text)
        {
            XmlDocument doc = (parent as XmlDocument) ?? parent.OwnerDocument;
            XmlElement element = doc.CreateElement(name);
            if (text != null)
            {
                element.InnerText = text;
            }
            parent.AppendChild(element);
            return element;
        }
    }
}
