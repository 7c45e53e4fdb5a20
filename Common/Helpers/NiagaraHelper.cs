using System;
using System.IO;
using System.Xml;

namespace Honeywell.SLATE.Common.Helpers
{
    /// <summary>
    /// Facts about the Niagara AX tools that the SLATE device is built with.
    /// </summary>
    public static class NiagaraHelper
    {
        /// <summary>
        /// The AX tool version: <c>versionnumber</c> of Version.xml in the database folder that the device's
        /// SlateDeviceInfo.xml names (the device folder is the first argument); null when it cannot be read.
        /// </summary>
        public static string GetAxToolVersion()
        {
            try
            {
                XmlDocument deviceInfo = new XmlDocument();
                deviceInfo.Load(Path.Combine(new SlateCommandLineHelper().GetDevicePath(), "SlateDeviceInfo.xml"));
                XmlDocument version = new XmlDocument();
                version.Load(Path.Combine(deviceInfo.DocumentElement["database_path"].InnerText, "Version.xml"));
                return version.DocumentElement["versionnumber"].InnerText;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
