using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Honeywell.SLATE.Common.DataLayer;
using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.DataTypesRegister;
using Honeywell.SLATE.Common.Exceptions;
using Honeywell.SLATE.Common.Helpers;
using Honeywell.SLATE.Common.Services;
using Tests.Support;
using Xunit;

namespace Tests.Common
{
    /// <summary>
    /// The device service as the designer programs' view models use it, on the device of the moduleconfig fixture.
    /// </summary>
    public class SlateDeviceServiceTests
    {
        private static readonly string Exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Honeywell.SLATE.ModuleConfig.exe");

        /// <summary>
        /// A modules.xml entry of one more module of the fixture's SB.1 type.
        /// </summary>
        private static string Module(uint number, string uuid)
        {
            return $"<module><number>{number}</number><name>M{number}</name><description>d</description><type>SB.1</type><option></option><uuid>{uuid}</uuid></module>";
        }

        /// <summary>
        /// Copies the fixture's device (with the extra modules.xml entries) and runs the test on a service built as the
        /// programs' locators build it, the device folder being the command line's.
        /// </summary>
        private static void WithService(string extraModules, Action<SlateDeviceService, string> test)
        {
            using (var folder = new TestFolder())
            {
                string database = folder.CopyIn(TestFolder.DataPath("moduleconfig/db"), "db");
                string device = folder.CopyIn(TestFolder.DataPath("moduleconfig/dev"), "dev");
                File.WriteAllText(Path.Combine(device, "SlateDeviceInfo.xml"), File.ReadAllText(TestFolder.DataPath("moduleconfig/SlateDeviceInfo.xml"))
                    .Replace("DEVICE_DIR/", device + "/").Replace("DB_DIR/", database + "/"));
                string modules = Path.Combine(device, "modules.xml");
                File.WriteAllText(modules, File.ReadAllText(modules).Replace("</doc>", extraModules + "</doc>"));
                CommandLine.WithArguments(() =>
                {
                    test(new SlateDeviceService(new SlateDeviceDataProvider(new SlateCommandLineHelper()), new SlateStringsProvider()), device);
                    return 0;
                }, device);
            }
        }

        /// <summary>
        /// The registers of SlateModuleConfig.xml as "id=value".
        /// </summary>
        private static string[] Saved(string device)
        {
            return XDocument.Load(Path.Combine(device, "SlateModuleConfig.xml")).Descendants("register")
                .Select(r => r.Element("id").Value + "=" + r.Element("value").Value).ToArray();
        }

        [Fact]
        public void LoadsModulesCategoriesRegistersEnumsAndUnits()
        {
            WithService(Module(0, "UUID-M0"), (service, device) =>
            {
                ISlateDeviceDesigner designerDevice = service.ActualDesignerDevice;
                Assert.Same(designerDevice, service.ActualDesignerDevice);

                // Module 0 is kept but not listed.
                Assert.Equal(new uint[] { 1, 2, 0 }, ((SlateDevice)designerDevice).Modules.Select(m => m.ModuleNumber));
                ISlateModuleDesigner[] modules = designerDevice.DesignerModules;
                Assert.Equal(new uint[] { 1, 2 }, modules.Select(m => m.ModuleNumber));
                ISlateModuleDesigner sb = modules[0];
                Assert.Equal("SB.1", sb.ModuleVersion);

                // Categories ordered by sort; the IO module's "Configured Input/Output Setup" is hidden with its
                // registers.
                Assert.Equal(new[] { "General", "Text" }, sb.ConfigurableCategories.Select(c => c.ToString()));
                Assert.Equal(new ulong[] { 1, 2, 3, 4, 6, 7, 8 },
                    sb.ConfigurableRegisters.Where(r => r.Category == sb.ConfigurableCategories[0]).Select(r => r.DesignerRegisterNumber));
                Assert.Equal(new[] { "General" }, modules[1].ConfigurableCategories.Select(c => c.ToString()));
                Assert.Equal(new ulong[] { 1 }, modules[1].ConfigurableRegisters.Select(r => r.DesignerRegisterNumber));

                // The saved user value over the default; sizes of a string and of a fixed type.
                ISlateRegisterDesigner count = sb.GetDesignerRegister(2);
                Assert.Equal("7", count.Value);
                Assert.False(count.IsValueDefault);
                Assert.True(sb.GetDesignerRegister(5).IsStringType);
                Assert.Equal(10, sb.GetDesignerRegister(5).SizeInBytes);
                Assert.Equal(4, sb.GetDesignerRegister(4).SizeInBytes);
                Assert.Null(sb.GetDesignerRegister(99));
                Assert.True(sb.IsSettingsSaved);

                // The enumeration of SlateEnums.xml; its default 0 starts at 1.
                ISlateRegisterDesigner onOff = sb.GetDesignerRegister(6);
                Assert.True(onOff.IsEnumType);
                Assert.Equal(new[] { "1 Off Turned off", "2 On Turned on" },
                    onOff.Enums.Select(e => e.Value + " " + e.NameString.DefaultText + " " + e.DescriptionString.DesignerText));
                Assert.Same(onOff.GetEnumItem(1), onOff.SelectedEnumItem);

                // Units of SlateUnits.xml; no units and an unknown code give the unit-less VAL-float.
                Assert.Equal("%", SlateUnitsDataProvider.GetUnit(98).ShortName);
                Assert.Equal("Other", SlateUnitsDataProvider.GetCategory(98));
                Assert.Equal(new[] { "Unit - less", "Other" }, SlateUnitsDataProvider.UnitsCategories);
                Assert.Equal(new uint[] { 98 }, SlateUnitsDataProvider.GetUnits("Other").Select(u => u.BacNetCode));
                Assert.Equal(95u, SlateUnitsDataProvider.DefaultUnit.BacNetCode);
                Assert.Same(SlateUnitsDataProvider.DefaultUnit, SlateUnitsDataProvider.GetUnit(256));
            });
        }

        [Fact]
        public void SavesReloadsResetsAndCompilesUserValues()
        {
            WithService("", (service, device) =>
            {
                ISlateModuleDesigner sb = service.ActualDesignerDevice.DesignerModules[0];
                ISlateRegisterDesigner count = sb.GetDesignerRegister(2);
                ISlateRegisterDesigner onOff = sb.GetDesignerRegister(6);
                count.Value = "9";
                onOff.SetEnumValue(onOff.GetEnumItem(2));
                Assert.False(sb.IsSettingsSaved);

                service.SaveUserModuleConfig();
                Assert.True(sb.IsSettingsSaved);
                Assert.Equal(new[] { "r2=9", "r6=2" }, Saved(device));

                // Reloading drops the unsaved change in the same register objects.
                count.Value = "11";
                service.ReloadConfiguration();
                Assert.Equal("9", count.Value);
                Assert.Equal("On", onOff.SelectedEnumItem.NameString.DefaultText);
                Assert.True(sb.IsSettingsSaved);

                // A default is no user value: the reset register leaves the file.
                onOff.Reset();
                Assert.True(onOff.IsValueDefault);
                Assert.False(sb.IsSettingsSaved);
                service.SaveUserModuleConfig();
                Assert.Equal(new[] { "r2=9" }, Saved(device));

                ToolRun run = TestFolder.Run(Exe, device, device);
                Assert.Contains("Completed succesfully", run.Error);
                string data = BitConverter.ToString(File.ReadAllBytes(Path.Combine(device, "m01config.dat")));
                Assert.Contains("02-00-04-00-01-00-09", data);
                Assert.Contains("06-00-02-00-02-00-01-00", data);
            });
        }

        [Fact]
        public void ImportsAnExportedConfigurationIntoAModuleOfItsTypeOnly()
        {
            WithService(Module(3, "UUID-SB3"), (service, device) =>
            {
                ISlateModuleDesigner[] modules = service.ActualDesignerDevice.DesignerModules;
                modules[0].GetDesignerRegister(4).Value = "2.5";
                string file = Path.Combine(device, "SB.cfg");
                SlateDeviceDataProvider.ExportModuleConfiguration(modules[0], file);

                // The target is reset first: its own change goes; the changed values of module 1 (r2 saved, r4) come.
                ISlateModuleDesigner target = modules[2];
                target.GetDesignerRegister(3).Value = "4";
                Assert.Equal(2, SlateDeviceDataProvider.ImportModuleConfiguration(target, file));
                Assert.Equal(new[] { "7", "-3", "2.5" }, new ulong[] { 2, 3, 4 }.Select(n => target.GetDesignerRegister(n).Value));
                Assert.False(target.IsSettingsSaved);

                Assert.Throws<SlateException>(() => SlateDeviceDataProvider.ImportModuleConfiguration(modules[1], file));
            });
        }
    }
}
