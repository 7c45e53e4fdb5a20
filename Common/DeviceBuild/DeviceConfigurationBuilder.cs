using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Honeywell.SLATE.Common.DataLayer;
using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.DataTypesRegister;
using Honeywell.SLATE.Common.Helpers;
using Honeywell.SLATE.Common.Loggers;

namespace Honeywell.SLATE.Common.DeviceBuild
{
    /// <summary>
    /// Compiles the configuration registers of each selected module into m&lt;NN&gt;config.dat, the file the module
    /// reads, with a listing of every byte in m&lt;NN&gt;config.txt.
    /// File: a 32-byte header (tag 0x5C, kit version, module type in 20 bytes, register count, CRC, 6 reserved bytes)
    /// and one record per register (U16 id, U16 type code, U8 size, U8 0, value). Module 1 is little-endian, every
    /// other module big-endian. The CRC (CRC-16) covers the records only, as written.
    /// </summary>
    public class DeviceConfigurationBuilder
    {
        private const byte Tag = 0x5C;
        private const byte KitVersion = 1;                  // DO NOT CHANGE - Used by Module Code
        private const int ModuleIdLength = 20;              // DO NOT CHANGE - Used by Module Code
        private const int RegisterCountPosition = 22;       // tag, kit version and module type come before it
        internal const int VariableSize = 255;

        /// <summary>
        /// Type code and value size of the register types that are compiled. SafetyPackage (17) and unknown types are
        /// not compiled; String and UTF8 take the length of their value.
        /// </summary>
        internal static readonly Dictionary<string, int[]> RegisterTypes = new Dictionary<string, int[]>
        {
            { "bool", new[] { 1, 1 } },
            { "EnumSingle", new[] { 2, 2 } },
            { "EnumMulti", new[] { 3, 2 } },
            { "U8", new[] { 4, 1 } },
            { "S8", new[] { 5, 1 } },
            { "U16", new[] { 6, 2 } },
            { "S16", new[] { 7, 2 } },
            { "U32", new[] { 8, 4 } },
            { "S32", new[] { 9, 4 } },
            { "F32", new[] { 12, 4 } },
            { "String", new[] { 14, VariableSize } },
            { "UTF8", new[] { 15, VariableSize } }
        };

        private readonly SlateDevice device;
        private readonly DeviceBuildLogger logger;
        private readonly Crc16 crc16 = new Crc16();

        private Stream configFile;
        private StreamWriter listing;
        private int configAddress;
        private ushort crc;
        private bool bigEndian;

        public DeviceConfigurationBuilder(SlateDevice device, DeviceBuildLogger logger)
        {
            this.device = device;
            this.logger = logger;
        }

        public void Build()
        {
            logger.Log("");
            logger.Log("Slate Module Configuration Program Version " + SlateDeviceDataProvider.ConfigurationToolVersion);
            logger.Log("");
            device.WriteLoadMessages(logger);
            logger.Log("CompileConfigurationFiles");
            CompileConfigurationFiles();
            logger.Log("");
        }

        /// <summary>
        /// Deletes the device's m??config.* files, then writes the files of every selected module. A fault stops the
        /// whole compile; the files written before it stay.
        /// </summary>
        private void CompileConfigurationFiles()
        {
            string registerKey = "";
            string lastRegisterValue = "";
            try
            {
                foreach (string file in Directory.GetFiles(device.DevicePath, "m??config.*"))
                {
                    File.Delete(file);
                }

                foreach (SlateModule module in device.Modules)
                {
                    // Slot 1 (the CPU) reads little-endian.
                    bigEndian = module.ModuleNumber != 1;
                    string fileName = "m" + module.ModuleNumber.ToString("D2") + "config";
                    logger.Log("Compile Module " + module.ModuleNumber.ToString() + " - " + fileName + ".dat");
                    OpenConfigFile(Path.Combine(device.DevicePath, fileName + ".dat"));
                    listing = new StreamWriter(Path.Combine(device.DevicePath, fileName + ".txt"), false);
                    listing.WriteLine("");

                    configAddress = 0;
                    int registerCount = 0;

                    listing.WriteLine("Module Config Header");
                    listing.WriteLine("AX Tool Version " + device.AXToolVersion);
                    listing.WriteLine("Configuration Tool Version " + SlateDeviceDataProvider.ConfigurationToolVersion);
                    listing.WriteLine("");
                    listing.WriteLine("Tag = 0x5C");
                    WriteConfigBytes(new[] { Tag });
                    listing.WriteLine("Kit Version = " + KitVersion.ToString());
                    WriteConfigBytes(new[] { KitVersion });
                    listing.WriteLine("Module Type = " + module.Identifier);
                    WriteConfigStringFixed(module.Identifier, ModuleIdLength);
                    listing.WriteLine("Module Register Count = 0 [Written at the end of this file]");
                    WriteConfigBytes(BitConverter.GetBytes((ushort)0));
                    listing.WriteLine("Module Register CRC = 0 [Written at the end of this file]");
                    WriteConfigBytes(BitConverter.GetBytes((ushort)0));
                    listing.WriteLine("Reserved 6 Bytes");
                    WriteConfigBytes(BitConverter.GetBytes((uint)0));
                    WriteConfigBytes(BitConverter.GetBytes((ushort)0));
                    listing.WriteLine("");

                    listing.WriteLine("Module Config Register Data");
                    listing.WriteLine("");
                    // The CRC covers the register records only.
                    crc = 0;

                    foreach (SlateRegisterBase register in module.ConfigurableRegisters)
                    {
                        // "r12" is register 12.
                        string registerId = register.RegisterId.Substring(1);
                        int registerNumber = Convert.ToInt32(registerId);
                        string registerValue = register.Value;
                        registerKey = "m" + module.ModuleNumber.ToString() + "r" + registerId;
                        lastRegisterValue = registerValue;
                        string enumText = "";
                        if (register.EnumId != "~none~")
                        {
                            enumText = register.EnumNames.ContainsKey(registerValue) ? register.EnumNames[registerValue] : "Enum Not Found";
                        }
                        // Register 1 holds the module number.
                        if (registerId == "1")
                        {
                            registerValue = module.ModuleNumber.ToString();
                        }
                        if (!RegisterTypes.ContainsKey(register.DataType))
                        {
                            continue;
                        }
                        int typeCode = RegisterTypes[register.DataType][0];
                        int size = RegisterTypes[register.DataType][1];
                        if (size == VariableSize)
                        {
                            size = registerValue.Length;
                        }

                        listing.WriteLine("Register ID = " + registerId + " - [" + register.Name + "]");
                        WriteConfigU16((ushort)registerNumber);
                        listing.WriteLine("Register Type Enum = " + typeCode.ToString() + " - [" + register.DataType + "]");
                        WriteConfigU16((ushort)typeCode);
                        listing.WriteLine("Register Size = " + size.ToString());
                        WriteConfigBytes(new[] { (byte)size });
                        listing.WriteLine("Register Reserved = 0");
                        WriteConfigBytes(new byte[] { 0 });
                        if (size > 0)
                        {
                            if (register.EnumId == "~none~")
                            {
                                listing.WriteLine("Register Value = " + registerValue);
                            }
                            else
                            {
                                listing.WriteLine("Register Value = " + registerValue + " - enum [" + enumText + "]");
                            }
                            WriteConfigValue(registerValue, register.DataType);
                        }
                        listing.WriteLine("");
                        registerCount++;
                    }

                    // Count and CRC go into the header; the CRC is taken before they are written.
                    ushort configCrc = crc;
                    configFile.Seek(RegisterCountPosition, SeekOrigin.Begin);
                    configAddress = RegisterCountPosition;
                    listing.WriteLine("Register Count = " + registerCount.ToString());
                    WriteConfigU16((ushort)registerCount);
                    listing.WriteLine("Register Data CRC = 0x" + configCrc.ToString("X4"));
                    WriteConfigU16(configCrc);

                    CloseFiles();
                }
            }
            catch (Exception e)
            {
                logger.LogError("Compile Configuration XML Error : " + e.Message + " RegisterID = " + registerKey + " RegisterValue = " + lastRegisterValue);
            }
            finally
            {
                CloseFiles();
            }
        }

        private void OpenConfigFile(string path)
        {
            try
            {
                configFile = new FileStream(path, FileMode.Create, FileAccess.Write);
            }
            catch (Exception e)
            {
                logger.LogError("OpenConfigFile Error : " + e.Message);
            }
        }

        private void CloseFiles()
        {
            configFile?.Close();
            configFile = null;
            listing?.Close();
            listing = null;
        }

        /// <summary>
        /// Values are read with Convert, as the module's type requires; a value that does not fit throws.
        /// </summary>
        private void WriteConfigValue(string value, string dataType)
        {
            switch (dataType)
            {
                case "bool":
                case "U8":
                    WriteConfigBytes(new[] { Convert.ToByte(value) });
                    break;
                case "S8":
                    WriteConfigBytes(new[] { (byte)Convert.ToSByte(value) });
                    break;
                case "EnumSingle":
                case "EnumMulti":
                case "U16":
                    WriteConfigU16(Convert.ToUInt16(value));
                    break;
                case "S16":
                    WriteConfigBytes(BitConverter.GetBytes(Convert.ToInt16(value)));
                    break;
                case "U32":
                    WriteConfigBytes(BitConverter.GetBytes(Convert.ToUInt32(value)));
                    break;
                case "S32":
                    WriteConfigBytes(BitConverter.GetBytes(Convert.ToInt32(value)));
                    break;
                case "F32":
                    WriteConfigBytes(BitConverter.GetBytes(Convert.ToSingle(value)));
                    break;
                case "String":
                case "UTF8":
                    WriteConfigString(Encoding.ASCII.GetBytes(value));
                    break;
            }
        }

        private void WriteConfigU16(ushort value)
        {
            WriteConfigBytes(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// Writes a number's bytes in the module's byte order, adds them to the CRC and lists them on one line.
        /// </summary>
        private void WriteConfigBytes(byte[] data)
        {
            if (BitConverter.IsLittleEndian == bigEndian)
            {
                Array.Reverse(data);
            }
            string[] hex = new string[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                WriteConfigByte(data[i]);
                hex[i] = data[i].ToString("X2");
            }
            listing.WriteLine(configAddress.ToString("X4") + ": " + string.Join(" ", hex));
            configAddress += data.Length;
        }

        /// <summary>
        /// Text without length or terminator (non-ASCII characters become '?'); the record's size gives its length.
        /// </summary>
        private void WriteConfigString(byte[] data)
        {
            StringBuilder hex = new StringBuilder(configAddress.ToString("X4") + ": ");
            foreach (byte value in data)
            {
                WriteConfigByte(value);
                hex.Append(value.ToString("X2") + " ");
            }
            listing.WriteLine(hex.ToString());
            configAddress += data.Length;
        }

        /// <summary>
        /// Exactly length bytes: longer text is cut, shorter text padded with zeros.
        /// </summary>
        private void WriteConfigStringFixed(string value, int length)
        {
            byte[] data = new byte[length];
            byte[] text = Encoding.ASCII.GetBytes(value);
            Array.Copy(text, data, Math.Min(text.Length, length));
            WriteConfigString(data);
        }

        private void WriteConfigByte(byte value)
        {
            configFile.WriteByte(value);
            crc = crc16.ComputeChecksum(value, crc);
        }
    }
}
