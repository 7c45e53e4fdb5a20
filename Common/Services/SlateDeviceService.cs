using System;
using System.Collections.Generic;
using Honeywell.SLATE.Common.DataLayer;
using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.DataTypesRegister;

namespace Honeywell.SLATE.Common.Services
{
    /// <summary>
    /// The device of the command line as the designer programs edit it: loaded once, with the module and register
    /// that the windows share, its user configuration, its languages and its report data.
    /// </summary>
    public class SlateDeviceService
    {
        private readonly SlateStringsProvider stringsProvider;
        private SlateDevice device;

        public SlateDeviceService(SlateDeviceDataProvider dataProvider, SlateStringsProvider stringsProvider)
        {
            DataProvider = dataProvider;
            this.stringsProvider = stringsProvider;
        }

        public SlateDeviceDataProvider DataProvider { get; }

        public ISlateDeviceDesigner ActualDesignerDevice
        {
            get { return Device; }
        }

        /// <summary>
        /// The device, loaded when first asked for.
        /// </summary>
        private SlateDevice Device
        {
            get { return device ?? (device = DataProvider.LoadSlateDevice()); }
        }

        public ISlateModuleDesigner SelectedModule { get; set; }
        public ISlateRegisterDesigner SelectedRegister { get; set; }

        public IEnumerable<SlateBacNetObject> BacNetObjects
        {
            get { return new SlateReportDataProvider(Device).ReadBacNetObjects(); }
        }

        public IEnumerable<SlateModbusObject> ModbusObjects
        {
            get { return new SlateReportDataProvider(Device).ReadModbusObjects(); }
        }

        public IEnumerable<WiresheetBlockData> WiresheetBlocks
        {
            get { return new SlateReportDataProvider(Device).ReadWiresheetBlocks(); }
        }

        /// <summary>
        /// Writes the user values of every module to the device's SlateModuleConfig.xml.
        /// </summary>
        public void SaveUserModuleConfig()
        {
            SlateDeviceDataProvider.SaveUserModuleConfig(Device);
        }

        /// <summary>
        /// Drops the unsaved changes: the device is read again and its values go into the modules and registers
        /// that the windows hold.
        /// </summary>
        public void ReloadConfiguration()
        {
            SlateDevice actual = Device;
            SlateDevice loaded = DataProvider.LoadSlateDevice();
            for (int i = 0; i < actual.Modules.Count; i++)
            {
                for (int j = 0; j < actual.Modules[i].Registers.Count; j++)
                {
                    actual.Modules[i].Registers[j].LoadValue(loaded.Modules[i].Registers[j].Value);
                    actual.Modules[i].Registers[j].UserValue = loaded.Modules[i].Registers[j].UserValue;
                }
                actual.Modules[i].IsSettingsSaved = true;
            }
        }

        public void SetLanguage(SlateLanguage language)
        {
            stringsProvider.LoadCustomStrings(Device, language);
        }

        public void AddLanguageProfile(SlateLanguage language)
        {
            SlateStringsProvider.AddLanguageProfile(ActualDesignerDevice.DevicePath, language);
        }

        public void RemoveLanguageProfile(SlateLanguage language)
        {
            SlateStringsProvider.RemoveLanguageProfile(ActualDesignerDevice.DevicePath, language);
        }

        public void SaveCustomStrings()
        {
            stringsProvider.SaveCustomStrings(Device);
        }

        public void ReloadCustomStrings()
        {
            stringsProvider.LoadCustomStrings(Device, ActualDesignerDevice.ActualLanguage);
        }

        public void ExportLanguage(string path)
        {
            SlateStringsProvider.ExportLanguages(Device, path);
        }

        public void LoadLanguageArchive(SlateLanguageArchive archive, SlateLanguage language, uint? moduleNumber)
        {
            stringsProvider.LoadLanguageArchive(Device, archive, language, moduleNumber);
        }
    }
}
