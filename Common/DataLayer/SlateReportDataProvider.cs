using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Honeywell.SLATE.Common.DataTypes;

namespace Honeywell.SLATE.Common.DataLayer
{
    /// <summary>
    /// The rows of the device's reports, read as the older Reports program reads them: the BACnet objects
    /// (SlateBACnetObjects.xml), the Modbus registers (SlateModbusRegisters.xml) and the IO and network blocks of the
    /// wire sheet (SlatePreCompileBlockIOMap.xml, an IO block with the resource and feature of its binding). A missing
    /// file gives no rows; an object or register with a missing element or an unknown code ends its list before it.
    /// </summary>
    internal class SlateReportDataProvider
    {
        private static readonly Dictionary<string, string> BacNetTypes = new Dictionary<string, string>
        {
            { "0", "Analog Input" }, { "1", "Analog Output" }, { "2", "Analog Value" }, { "3", "Binary Input" },
            { "4", "Binary Output" }, { "5", "Binary Value" }, { "8", "Device" }, { "19", "Multi-state Value" },
            { "40", "CharacterString Value" }
        };

        private static readonly Dictionary<string, string> RegisterDataTypes = new Dictionary<string, string>
        {
            { "1", "bool" }, { "2", "EnumSingle" }, { "3", "EnumMulti" }, { "4", "U8" }, { "5", "S8" }, { "6", "U16" },
            { "7", "S16" }, { "8", "U32" }, { "9", "S32" }, { "12", "F32" }, { "14", "String" }, { "15", "UTF8" },
            { "17", "SafetyPackage" }
        };

        private static readonly string[] IOBlockTypes = { "Modulating Input", "Binary Input", "Modulating Output", "Binary Output" };
        private static readonly string[] NetworkBlockTypes = { "Network Input", "Network Output", "Network Setpoint" };

        private readonly SlateDevice device;
        private readonly Dictionary<string, SlateUnit> units = new Dictionary<string, SlateUnit>();
        private readonly XmlDocument enumDoc = new XmlDocument();

        public SlateReportDataProvider(SlateDevice device)
        {
            this.device = device;
            foreach (SlateUnit unit in SlateUnitsDataProvider.Units)
            {
                units[unit.BacNetCode.ToString()] = unit;
            }

            // 256 and 0 are the codes of registers without units: a unit with empty names.
            units["256"] = new SlateUnit { BacNetCode = 256, Name = "", ShortName = "" };
            if (!units.ContainsKey("0"))
            {
                units["0"] = new SlateUnit { Name = "", ShortName = "" };
            }
            try
            {
                enumDoc.Load(Path.Combine(device.DatabasePath, "SlateEnums.xml"));
            }
            catch (Exception)
            {
                // No enumerations: every enumeration text is empty.
            }
        }

        public List<SlateBacNetObject> ReadBacNetObjects()
        {
            return ReadRows("SlateBACnetObjects.xml", "/doc/BACnet_object", node => new SlateBacNetObject
            {
                Id = node["id"].InnerText,
                Name = node["name"].InnerText,
                Resource = node["resource"].InnerText,
                BacNetTypeText = BacNetTypes[node["BACnet_type"].InnerText],
                Unit = units[node["units"].InnerText],
                RangeMin = node["rangemin"].InnerText,
                RangeMax = node["rangemax"].InnerText,
                EnumsText = GetEnumList(node["enum_type"].InnerText)
            });
        }

        /// <summary>
        /// Each register spans (data_size + 1) / 2 Modbus registers, at least one: number 100 of size 5 shows
        /// "100 - 102". enum_type is optional.
        /// </summary>
        public List<SlateModbusObject> ReadModbusObjects()
        {
            return ReadRows("SlateModbusRegisters.xml", "/doc/modbus_register", node =>
            {
                int number = Convert.ToInt32(node["number"].InnerText);
                int count = Math.Max(1, (Convert.ToInt32(node["data_size"].InnerText) + 1) / 2);
                return new SlateModbusObject
                {
                    RegistersRange = node["number"].InnerText + " - " + (number + count - 1),
                    Name = node["name"].InnerText,
                    Resource = node["resource"].InnerText,
                    DataType = RegisterDataTypes[node["data_type"].InnerText],
                    DataSize = node["data_size"].InnerText,
                    Unit = units[node["units"].InnerText],
                    RangeMin = node["rangemin"].InnerText,
                    RangeMax = node["rangemax"].InnerText,
                    EnumsText = GetEnumList(node["enum_type"] != null ? node["enum_type"].InnerText : "None")
                };
            });
        }

        /// <summary>
        /// The IO blocks (their binding's resource and feature type, and the feature's description from the module's
        /// definition) and the network blocks (resource "Network"); blocks of other types are left out. Any fault
        /// gives no blocks at all.
        /// </summary>
        public List<WiresheetBlockData> ReadWiresheetBlocks()
        {
            List<WiresheetBlockData> blocks = new List<WiresheetBlockData>();
            Dictionary<string, string> moduleTypes = new Dictionary<string, string>();       // module UUID -> module type
            Dictionary<string, string> featureNames = new Dictionary<string, string>();      // type$feature type$feature id -> description
            Dictionary<string, XmlNode> blockBindings = new Dictionary<string, XmlNode>();   // block UUID -> binding
            try
            {
                XmlDocument doc = LoadIfExists(device.DevicePath, "SlatePreCompileBlockIOMap.xml");
                if (doc == null)
                {
                    return blocks;
                }
                foreach (XmlNode node in SelectNodes(device.DevicePath, "modules.xml", "/doc/module"))
                {
                    moduleTypes[node["uuid"].InnerText] = node["type"].InnerText;
                }
                foreach (XmlNode node in SelectNodes(device.DatabasePath, "SlateModuleList.xml", "/doc/data/module"))
                {
                    string identifier = node["identifier"].InnerText;
                    foreach (XmlNode feature in SelectNodes(device.DatabasePath, node["file"].InnerText, "/doc/data/feature"))
                    {
                        featureNames[identifier + "$" + feature["type"].InnerText + "$" + feature["id"].InnerText] = feature["description"].InnerText;
                    }
                }
                foreach (XmlNode node in SelectNodes(device.DevicePath, "modulebindings.xml", "/doc/block"))
                {
                    if (!blockBindings.ContainsKey(node["blockUUID"].InnerText))
                    {
                        blockBindings.Add(node["blockUUID"].InnerText, node);
                    }
                }

                foreach (XmlNode node in doc.SelectNodes("/doc/block"))
                {
                    WiresheetBlockData block = new WiresheetBlockData { BlockName = node["blockname"].InnerText, BlockTypeText = node["blocktype"].InnerText };
                    block.BlockUUID = node["blockUUID"].InnerText;
                    if (Array.IndexOf(NetworkBlockTypes, block.BlockTypeText) >= 0)
                    {
                        block.DesignerResource = "Network";
                    }
                    else if (Array.IndexOf(IOBlockTypes, block.BlockTypeText) < 0)
                    {
                        continue;
                    }
                    else if (blockBindings.ContainsKey(block.BlockUUID))
                    {
                        XmlNode binding = blockBindings[block.BlockUUID];
                        block.DesignerResource = binding["resourceid"].InnerText;
                        block.FeatureType = binding["featuretypeid"].InnerText;

                        // The binding's resource is the feature id behind the module number, m1k7 for k7.
                        string moduleType = "unknown";
                        if (moduleTypes.ContainsKey(binding["moduleUUID"].InnerText))
                        {
                            moduleType = moduleTypes[binding["moduleUUID"].InnerText];
                        }
                        string key = moduleType + "$" + block.FeatureType + "$" + block.DesignerResource.TrimStart("m0123456789".ToCharArray());
                        if (featureNames.ContainsKey(key))
                        {
                            block.FeatureName = featureNames[key];
                        }
                    }
                    blocks.Add(block);
                }
            }
            catch (Exception)
            {
                blocks.Clear();
            }
            return blocks;
        }

        /// <summary>
        /// The names and values of an enumeration, "name,value" each, space separated; empty for an enumeration id
        /// without entries ("0", "None").
        /// </summary>
        private string GetEnumList(string enumId)
        {
            string enumList = "";
            foreach (XmlNode node in enumDoc.SelectNodes("/doc/data/Enum"))
            {
                if (node["E_EnumID"].InnerText == enumId && node["E_Name"].InnerText != "500 ohm RTD  temperature sensor")
                {
                    if (enumList != "")
                    {
                        enumList += " ";
                    }
                    enumList += node["E_Name"].InnerText + "," + node["E_Value"].InnerText;
                }
            }
            return enumList;
        }

        /// <summary>
        /// The rows read from the nodes of a device file, up to the first node that cannot be read.
        /// </summary>
        private List<T> ReadRows<T>(string fileName, string xpath, Func<XmlNode, T> read)
        {
            List<T> rows = new List<T>();
            try
            {
                XmlDocument doc = LoadIfExists(device.DevicePath, fileName);
                if (doc != null)
                {
                    foreach (XmlNode node in doc.SelectNodes(xpath))
                    {
                        rows.Add(read(node));
                    }
                }
            }
            catch (Exception)
            {
                // As the older reports: the rows read so far stay, later nodes are not read.
            }
            return rows;
        }

        private static XmlDocument LoadIfExists(string folder, string fileName)
        {
            string path = Path.Combine(folder, fileName);
            if (!File.Exists(path))
            {
                return null;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            return doc;
        }

        private static IEnumerable<XmlNode> SelectNodes(string folder, string fileName, string xpath)
        {
            XmlDocument doc = LoadIfExists(folder, fileName);
            if (doc == null)
            {
                yield break;
            }
            foreach (XmlNode node in doc.SelectNodes(xpath))
            {
                yield return node;
            }
        }
    }
}
