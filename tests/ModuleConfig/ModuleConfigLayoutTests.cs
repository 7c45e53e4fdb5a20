/*
 * Builds a limit module inside a scratch copy of the moduleconfig fixture and checks how the limit
 * input view models map onto its registers. WithModule copies the database and device folders and
 * fills in the device info paths. It then appends the module type, its register file, its
 * enumerations and a module numbered 3 to the fixture files. Finally it builds the device service
 * inside CommandLine.WithArguments and hands module 3 to the test delegate. Register and Enum
 * produce the XML fragments that WithModule splices in. Written reports which registers have left
 * their defaults, so every step's effect can be asserted as "number=value" strings.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Honeywell.SLATE.Common.DataLayer;
using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.Helpers;
using Honeywell.SLATE.Common.Services;
using Honeywell.SLATE.Niagara.ModuleConfig.ViewModel;
using Tests.Support;
using Xunit;

namespace Tests.ModuleConfig
{
    /// <summary>
    /// The register layout of the WPF Module Configuration program's limit inputs over the designer registers of a limit
    /// module (module 3, LM.1) added to the moduleconfig fixture's device. LimitBlockConfig and Analyzer do not load
    /// under Mono: their base class ViewModelSlateBase names RoutedEventArgs (PresentationCore).
    /// </summary>
    public class ModuleConfigLayoutTests
    {
        /// <summary>
        /// Builds one feature element of a module register file: id r&lt;number&gt;, an RT_CONFIG
        /// register of the given data type and enumeration, in category C, with a configured value
        /// of 0.
        /// </summary>
        private static string Register(int number, string dataType, string enumId = "")
        {
            return $"<feature><id>r{number}</id><description>R{number}</description><type>cfg</type><register_fields><R_Type>RT_CONFIG</R_Type><RT_IsVerified>True</RT_IsVerified><R_Description></R_Description><R_Value></R_Value><R_ValueMax></R_ValueMax><R_ValueMin></R_ValueMin><R_DataType>{dataType}</R_DataType><R_EnumID>{enumId}</R_EnumID><categoryName>C</categoryName><categorySort>1</categorySort></register_fields><configuration><value>0</value></configuration></feature>";
        }

        /// <summary>
        /// SlateEnums.xml entries of an enumeration from "value=name,...".
        /// </summary>
        private static string Enum(string id, string items)
        {
            // Each comma-separated item is split at '=' into value and name, so
            // "1=Disabled,16=RTD" gives two Enum entries with E_Value 1 and 16.
            return string.Concat(items.Split(',').Select(i => i.Split('=')).Select(i =>
                $"<Enum><E_EnumID>{id}</E_EnumID><E_Name>{i[1]}</E_Name><E_Value>{i[0]}</E_Value><E_Description></E_Description></Enum>"));
        }

        /// <summary>
        /// Runs the test on module 3, of the limit module type LM.1 defined by the registers and enumerations.
        /// </summary>
        private static void WithModule(string registers, string enums, Action<ISlateModuleDesigner> test)
        {
            using (var folder = new TestFolder())
            {
                string database = folder.CopyIn(TestFolder.DataPath("moduleconfig/db"), "db");
                string device = folder.CopyIn(TestFolder.DataPath("moduleconfig/dev"), "dev");
                // The fixture's SlateDeviceInfo.xml holds DEVICE_DIR/ and DB_DIR/ placeholders,
                // which are replaced with the scratch copies' paths.
                File.WriteAllText(Path.Combine(device, "SlateDeviceInfo.xml"), File.ReadAllText(TestFolder.DataPath("moduleconfig/SlateDeviceInfo.xml"))
                    .Replace("DEVICE_DIR/", device + "/").Replace("DB_DIR/", database + "/"));
                // Adds the LM.1 module type, backed by LM.xml, to the database's module list,
                // inserted before the list's closing tag.
                Append(Path.Combine(database, "SlateModuleList.xml"), "</data>", "<module><name>LM</name><description>d</description><identifier>LM.1</identifier><moduletype>LM</moduletype><moduleversion>1</moduleversion><modulerevision>0</modulerevision><file>LM.xml</file><osnumber>3</osnumber></module>");
                File.WriteAllText(Path.Combine(database, "LM.xml"), "<doc><data>" + registers + "</data></doc>");
                Append(Path.Combine(database, "SlateEnums.xml"), "</data>", enums);
                // Adds module number 3 of type LM.1 to the device, so the designer device below
                // has a module for the test to pick.
                Append(Path.Combine(device, "modules.xml"), "</doc>", "<module><number>3</number><name>M3</name><description>d</description><type>LM.1</type><option></option><uuid>U3</uuid></module>");
                // The device service is built inside CommandLine.WithArguments, given the device
                // folder; the delegate returns 0 once the test has run.
                CommandLine.WithArguments(() =>
                {
                    test(new SlateDeviceService(new SlateDeviceDataProvider(new SlateCommandLineHelper()), new SlateStringsProvider())
                        .ActualDesignerDevice.DesignerModules.Single(m => m.ModuleNumber == 3));
                    return 0;
                }, device);
            }
        }

        private static void Append(string file, string end, string text)
        {
            // Inserts text before every occurrence of end by rewriting the whole file.
            File.WriteAllText(file, File.ReadAllText(file).Replace(end, text + end));
        }

        /// <summary>
        /// The registers off their defaults as "number=value".
        /// </summary>
        private static string[] Written(ISlateModuleDesigner module)
        {
            // A register counts as written when IsValueDefault is false; its designer number and
            // current Value are joined with '='.
            return module.DesignerRegisters.Where(r => !r.IsValueDefault).Select(r => r.DesignerRegisterNumber + "=" + r.Value).ToArray();
        }

        [Fact]
        public void LimitInputsUseTheirRegisterBlocks()
        {
            // Captions 202; input k at 0x28C + 12k (Cell A's type and units only).
            string registers = Register(202, "U8", "EN_CELL") + Register(652, "U8", "EN_IO") + Register(662, "U16") + Register(664, "U8", "EN_IO") + Register(665, "U8", "EN_SUB")
                + string.Concat(Enumerable.Range(666, 8).Select(n => Register(n, "F32"))) + Register(674, "U16");
            string enums = Enum("EN_CELL", "1=Cell A,2=Cell B,3=None") + Enum("EN_IO", "1=Disabled,16=RTD") + Enum("EN_SUB", "14=Pt1000,12=Ni,11=Pt100");
            WithModule(registers, enums, module =>
            {
                Assert.Equal(ModuleTypes.Limit, module.ModuleType);
                var inputs = LimitInputConfig.GetLimitInputs(module);
                // EN_CELL has three entries, but only Cell A and Cell B come back as limit inputs.
                Assert.Equal(new[] { "Cell A", "Cell B" }, inputs.Select(i => i.ToString()));
                // Inputs whose type is at its default get the default unit.
                Assert.Equal(new[] { "662=95", "674=95" }, Written(module));

                // Cell B is the second input; with the block rule above its registers start at 652
                // + 12 = 664.
                LimitInputConfig cell = inputs[1];
                // Setting the type register to 16 (RTD in EN_IO) determines which subtypes are
                // offered below.
                module.GetDesignerRegister(664).Value = "16";
                // The subtypes keep the EN_SUB order 14 then 11, and Ni (12) is not among them;
                // the first subtype reported is still 11.
                Assert.Equal(new ushort[] { 14, 11 }, cell.InputSubtypes.Select(e => e.Value));
                Assert.Equal(11, cell.GetFirstSubtype().Value);
                // A drive value of 0.5 is rejected with ArgumentException, and nothing is written
                // (see the final list).
                Assert.Throws<ArgumentException>(() => cell.DriveValue = 0.5f);

                CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                // German formatting uses a comma as the decimal separator, so this run shows
                // whether stored values follow the thread culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    cell.DriveValue = 2.5f;
                    cell.InputLow = 3.5f;
                    cell.InputHigh = 4;
                    cell.OutputLow = -5;
                    cell.OutputHigh = 6;
                    cell.OutputOffset = 7;
                    cell.FaultLow = 8;
                    cell.FaultHigh = 9;
                    Assert.Equal(3.5f, cell.InputLow);
                }
                finally
                {
                    // Restored in finally because the culture belongs to the test thread and would
                    // leak into later tests.
                    Thread.CurrentThread.CurrentCulture = culture;
                }
                // Cell B's setters fill 666 to 673 in the order they were called, and the values
                // are stored with a '.' separator even though the culture was German. Registers
                // 662 and 674 keep the default unit written when the inputs were loaded.
                Assert.Equal(new[] { "662=95", "664=16", "666=2.5", "667=3.5", "668=4", "669=-5", "670=6", "671=7", "672=8", "673=9", "674=95" }, Written(module));
            });
        }
    }
}
