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
            get { return device ?? (device = DataProvider.LoadSlateDevice()); }
        }

        public ISlateModuleDesigner SelectedModule { get; set; }
        public ISlateRegisterDesigner SelectedRegister { get; set; }

        public IEnumerable<SlateBacNetObject> BacNetObjects
        {
            get { return new SlateReportDataProvider((SlateDevice)ActualDesignerDevice).ReadBacNetObjects(); }
        }

        public IEnumerable<SlateModbusObject> ModbusObjects
        {
            get { return new SlateReportDataProvider((SlateDevice)ActualDesignerDevice).ReadModbusObjects(); }
        }

        public IEnumerable<WiresheetBlockData> WiresheetBlocks
        {
            get { return new SlateReportDataProvider((SlateDevice)ActualDesignerDevice).ReadWiresheetBlocks(); }
        }

        public void SaveUserModuleConfig()
        {
            throw new NotImplementedException();
        }

        public void ReloadConfiguration()
        {
            throw new NotImplementedException();
        }

        public void SetLanguage(SlateLanguage language)
        {
            throw new NotImplementedException();
        }

        public void AddLanguageProfile(SlateLanguage language)
        {
            throw new NotImplementedException();
        }

        public void RemoveLanguageProfile(SlateLanguage language)
        {
            throw new NotImplementedException();
        }

        public void SaveCustomStrings()
        {
            throw new NotImplementedException();
        }

        public void ReloadCustomStrings()
        {
            throw new NotImplementedException();
        }

        public void ExportLanguage(string path)
        {
            throw new NotImplementedException();
        }

        public void LoadLanguageArchive(SlateLanguageArchive archive, SlateLanguage language, uint? moduleNumber)
        {
            throw new NotImplementedException();
        }
    }
}
