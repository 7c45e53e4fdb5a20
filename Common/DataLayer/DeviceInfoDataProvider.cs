using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Honeywell.SLATE.Common.DataTypes;

namespace Honeywell.SLATE.Common.DataLayer
{
    /// <summary>
    /// The design information of the command line's device: its wire-sheet and web project fields, kept in
    /// DeviceInfo.xml in the device folder as /doc/wiresheet/field and /doc/web_project/field (attribute name, text
    /// value). A group the file does not hold starts with the default fields, empty.
    /// </summary>
    public class DeviceInfoDataProvider
    {
        private const string FileName = "DeviceInfo.xml";

        private static readonly string[] DefaultFields = { "Designer", "Version", "Description" };

        private readonly string filePath;

        public DeviceInfoDataProvider(SlateDeviceDataProvider deviceDataProvider)
        {
            SlateDevice device = deviceDataProvider.LoadDeviceInfo();
            DeviceInternalName = device.DeviceName;
            filePath = Path.Combine(device.DevicePath, FileName);
            XElement root = File.Exists(filePath) ? XDocument.Load(filePath).Root : null;
            WiresheetInfo = ReadFields(root?.Element("wiresheet"));
            WebProjectInfo = ReadFields(root?.Element("web_project"));
        }

        /// <summary>
        /// device_name of the device's SlateDeviceInfo.xml.
        /// </summary>
        public string DeviceInternalName { get; }

        public IEnumerable<DeviceInfoItem> WiresheetInfo { get; }
        public IEnumerable<DeviceInfoItem> WebProjectInfo { get; }

        /// <summary>
        /// Writes both lists, with their current values, to DeviceInfo.xml anew.
        /// </summary>
        public void SaveConfigFile()
        {
            new XDocument(new XElement("doc", WriteFields("wiresheet", WiresheetInfo), WriteFields("web_project", WebProjectInfo))).Save(filePath);
        }

        private static List<DeviceInfoItem> ReadFields(XElement group)
        {
            if (group == null)
            {
                return DefaultFields.Select(name => new DeviceInfoItem(name, "")).ToList();
            }
            return group.Elements("field").Select(field => new DeviceInfoItem((string)field.Attribute("name"), field.Value)).ToList();
        }

        private static XElement WriteFields(string groupName, IEnumerable<DeviceInfoItem> items)
        {
            return new XElement(groupName, items.Select(item => new XElement("field", new XAttribute("name", item.Name), item.Value)));
        }
    }
}
