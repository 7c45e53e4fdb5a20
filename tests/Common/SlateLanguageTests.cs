/*
 * Exercises the language handling of the device service on copies of the moduleconfig fixture,
 * starting a fresh service for each step with the device on the command line. The tests switch
 * languages, edit register name texts, save them to the per-language XML and database files, and
 * reload them. They also add and remove language profiles up to a limit of twelve, move French
 * texts to another device through an archive, and keep texts added to a CommonTexts register.
 * Helpers build a device with its own database, find register 1's name text on a module, and look
 * up a profile by two-letter code.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Honeywell.SLATE.Common.DataLayer;
using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.DataTypesRegister;
using Honeywell.SLATE.Common.Helpers;
using Honeywell.SLATE.Common.Services;
using Honeywell.SLATE.Common.Strings;
using Tests.Support;
using Xunit;

namespace Tests.Common
{
    /// <summary>
    /// The languages of a device through the device service, as the Text Edit and Module Configuration view models
    /// call it, on the device of the moduleconfig fixture (module 1 SB.1, module 2 IO.1).
    /// </summary>
    public class SlateLanguageTests
    {
        /// <summary>
        /// Copies the fixture into the folder as "db" and "dev&lt;name&gt;"; the database's SlateStrings.xml gains a
        /// default name text for register 1 of SB.1.
        /// </summary>
        private static string MakeDevice(TestFolder folder, string name)
        {
            string database = folder.Combine("db" + name);
            TestFolder.CopyDirectory(TestFolder.DataPath("moduleconfig/db"), database);
            string device = folder.CopyIn(TestFolder.DataPath("moduleconfig/dev"), "dev" + name);
            // The info file is pointed at this copy's device and database folders, so the devices
            // A and B of one test each read their own database.
            File.WriteAllText(Path.Combine(device, "SlateDeviceInfo.xml"), File.ReadAllText(TestFolder.DataPath("moduleconfig/SlateDeviceInfo.xml"))
                .Replace("DEVICE_DIR/", device + "/").Replace("DB_DIR/", database + "/"));
            string strings = Path.Combine(database, "SlateStrings.xml");
            File.WriteAllText(strings, File.ReadAllText(strings).Replace("</strings>", "<string><module>SB.1</module><id>0001001000</id><value>Label text</value></string></strings>"));
            return device;
        }

        /// <summary>
        /// The service of a designer program started on the device; the work runs with the device on the command line.
        /// </summary>
        private static void WithService(string device, System.Action<SlateDeviceService> work)
        {
            CommandLine.WithArguments(() =>
            {
                // Each call builds a new service and strings provider, so nothing carries over
                // between calls except what was saved to disk. The lambda returns 0 only because
                // WithArguments takes a function.
                work(new SlateDeviceService(new SlateDeviceDataProvider(new SlateCommandLineHelper()), new SlateStringsProvider()));
                return 0;
            }, device);
        }

        private static SlateStringBase NameOfRegister1(SlateDeviceService service, uint module)
        {
            // First throws when the module number or a Name string is absent, so a test fails at
            // this point rather than later.
            return service.ActualDesignerDevice.DesignerModules.First(m => m.ModuleNumber == module).GetDesignerRegister(1)
                .RegisterStrings.First(s => s.StringType == SlateStringTypes.Name);
        }

        private static SlateLanguage Profile(SlateDeviceService service, string code)
        {
            // FirstOrDefault gives null for a code without a profile, which the tests use to check
            // a removal.
            return service.DataProvider.LanguageProfiles.FirstOrDefault(l => l.TwoLetterCode == code);
        }

        [Fact]
        public void EditsSavesAndReloadsALanguage()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder, "");
                string english = Path.Combine(device, "SlateStrings_en_OEM.xml");
                // A text no register shows (the short name) stays in the file; an enumeration value's text is shown.
                File.WriteAllText(english, "<doc><module><module_name>SB</module_name><module_id>UUID-SB</module_id><module_type>SB.1</module_type><module_number>1</module_number></module>" +
                    "<string><module_number>1</module_number><string_id>0001002000</string_id><string_value>Lbl</string_value></string>" +
                    "<string><module_number>1</module_number><string_id>0006010001</string_id><string_value>Aus</string_value></string></doc>");
                WithService(device, service =>
                {
                    // The fixture device starts with these three profiles, in this order.
                    Assert.Equal("English;Spanish;French", string.Join(";", service.DataProvider.LanguageProfiles.Select(l => l.Name)));

                    service.SetLanguage(Profile(service, "en"));
                    SlateStringBase name = NameOfRegister1(service, 1);
                    Assert.Equal("English", service.ActualDesignerDevice.ActualLanguage.Name);
                    Assert.Equal("Label text", name.DefaultText);
                    Assert.Equal("Label text", name.DesignerText);
                    SlateEnumItem off = service.ActualDesignerDevice.DesignerModules[0].GetDesignerRegister(6).Enums[0];
                    // The enumeration's default text comes from the database, and its designer
                    // text comes from the English file's second entry.
                    Assert.Equal("Off Aus", off.NameString.DefaultText + " " + off.NameString.DesignerText);

                    name.DesignerText = "Etikett";
                    service.SaveCustomStrings();
                    // Whitespace between tags is removed so the Contains checks below do not
                    // depend on how the saver indents.
                    string saved = Regex.Replace(File.ReadAllText(english), @">\s+<", "><");
                    // The saved file lists every module of the device, including module 2, which
                    // had no entry before.
                    Assert.Contains("<module><module_name>AI card</module_name><module_id>UUID-IO</module_id><module_type>IO.1</module_type><module_number>2</module_number></module>", saved);
                    Assert.Contains("<string><module_number>1</module_number><string_id>0001001000</string_id><string_value>Etikett</string_value></string>", saved);
                    Assert.Contains("<string_value>Lbl</string_value>", saved);
                    // The language database mirrors the file in table m1 for module 1, one row per
                    // text ordered by StringIndex. The kept short name Lbl is included.
                    Assert.Equal("1001000|1|1|0|Etikett;1002000|1|2|0|Lbl;6010001|6|10|1|Aus", Databases.Query(Path.Combine(device, "SlateStrings_en_OEM.db"), "SELECT * FROM m1 ORDER BY StringIndex"));

                    name.DesignerText = "Unsaved";
                    // Reloading reads the saved texts again, so the unsaved edit is dropped.
                    service.ReloadCustomStrings();
                    Assert.Equal("Etikett", NameOfRegister1(service, 1).DesignerText);

                    service.SetLanguage(Profile(service, "es"));
                    // Spanish has no saved texts, so the name falls back to its default text, and
                    // switching writes no Spanish file.
                    Assert.Equal("Label text", NameOfRegister1(service, 1).DesignerText);
                    Assert.False(File.Exists(Path.Combine(device, "SlateStrings_es_OEM.xml")));

                    // Back to the default text: the text leaves the file.
                    service.SetLanguage(Profile(service, "en"));
                    NameOfRegister1(service, 1).DesignerText = "Label text";
                    service.SaveCustomStrings();
                    Assert.DoesNotContain("0001001000", File.ReadAllText(english));
                });
            }
        }

        [Fact]
        public void AddsAndRemovesALanguage()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder, "");
                WithService(device, service =>
                {
                    // Single throws unless exactly one known language has the code de.
                    SlateLanguage german = SlateLanguage.GetLanguages().Single(l => l.TwoLetterCode == "de");
                    service.AddLanguageProfile(german);
                    Assert.Equal("German", Profile(service, "de").Name);
                    // Adding a profile records its database name in SlateStringsProfiles.xml,
                    // built as SlateStrings_ plus the code plus _OEM.db.
                    Assert.Contains("<profile_db_name>SlateStrings_de_OEM.db</profile_db_name>", File.ReadAllText(Path.Combine(device, "SlateStringsProfiles.xml")));
                    Assert.Throws<System.InvalidOperationException>(() => service.AddLanguageProfile(german));

                    service.SetLanguage(Profile(service, "de"));
                    NameOfRegister1(service, 1).DesignerText = "Beschriftung";
                    service.SaveCustomStrings();
                    // Saving a text in the new language creates its database file, which the
                    // removal below must delete too.
                    Assert.True(File.Exists(Path.Combine(device, "SlateStrings_de_OEM.db")));

                    service.RemoveLanguageProfile(Profile(service, "de"));
                    Assert.Null(Profile(service, "de"));
                    // Removal deletes every SlateStrings_de_OEM file and returns the device to its
                    // three fixture languages.
                    Assert.Empty(Directory.GetFiles(device, "SlateStrings_de_OEM.*"));
                    Assert.Equal(3, service.ActualDesignerDevice.Languages.Length);

                    // At most 12 languages.
                    foreach (SlateLanguage language in SlateLanguage.GetLanguages().Where(l => Profile(service, l.TwoLetterCode) == null).Take(9))
                    {
                        service.AddLanguageProfile(language);
                    }
                    Assert.Throws<System.InvalidOperationException>(() => service.AddLanguageProfile(german));
                    Assert.Equal(12, service.DataProvider.LanguageProfiles.Count());
                });
            }
        }
        /// <summary>
        /// The French texts of one device go over a language archive to a device whose SB.1 is of a later version and
        /// whose IO.1 is of another designer type; the texts go into the archived language, whatever language was current.
        /// </summary>
        [Fact]
        public void ExportsAndImportsALanguageArchive()
        {
            using (var folder = new TestFolder())
            {
                string first = MakeDevice(folder, "A");
                string second = MakeDevice(folder, "B");
                string list = folder.Combine("dbB", "SlateModuleList.xml");
                // Only the first Replace target includes SB.xml, so only SB moves to version 2;
                // the IO module becomes a Burner module.
                File.WriteAllText(list, File.ReadAllText(list).Replace("<moduleversion>1</moduleversion><modulerevision>0</modulerevision><file>SB.xml", "<moduleversion>2</moduleversion><modulerevision>0</modulerevision><file>SB.xml")
                    .Replace("<moduletype>IO</moduletype>", "<moduletype>Burner</moduletype>"));
                string archivePath = folder.Combine("A.sxn");
                WithService(first, service =>
                {
                    service.SetLanguage(Profile(service, "fr"));
                    NameOfRegister1(service, 1).DesignerText = "Étiquette";
                    NameOfRegister1(service, 2).DesignerText = "Entrée";
                    service.SaveCustomStrings();
                    // Both French edits were saved before the export to A.sxn.
                    service.ExportLanguage(archivePath);
                });
                WithService(second, service =>
                {
                    // English is current on device B before the import, which shows that loading
                    // switches the device to the archive's language.
                    service.SetLanguage(Profile(service, "en"));
                    using (SlateLanguageArchive archive = SlateLanguageArchive.LoadArchive(archivePath))
                    {
                        // The archive holds all three profiles of device A in profile order, so
                        // French comes last.
                        Assert.Equal("en;es;fr", string.Join(";", archive.Languages.Select(l => l.TwoLetterCode)));
                        SlateLanguage french = archive.Languages.Last();
                        var modules = archive.GetModulesForLanguage(french);
                        // Archived modules are keyed by module number. Their ID and type read
                        // Unknown, and their text form is SB.1 or IO.1.
                        Assert.Equal("1 SB.1 Unknown SB.1;2 IO.1 Unknown IO.1", string.Join(";", modules.Values.Select(m => m.ModuleNumber + " " + m.ModuleId + " " + m.ModuleType + " " + m)));
                        ISlateModuleDesigner[] deviceModules = service.ActualDesignerDevice.DesignerModules;
                        // Compared with device B's SB module, the archived SB.1 is forward
                        // compatible, a made-up SB.3 is backward compatible, and the archived IO.1
                        // is not compatible.
                        Assert.Equal(ModuleCompatibility.Forward, SlateLanguageArchive.GetCompatibility(modules[1], deviceModules[0].ModuleVersion));
                        Assert.Equal(ModuleCompatibility.Backward, SlateLanguageArchive.GetCompatibility(new SlateLanguageArchiveModule { ModuleVersion = "SB.3" }, deviceModules[0].ModuleVersion));
                        Assert.Equal(ModuleCompatibility.NotCompatible, SlateLanguageArchive.GetCompatibility(modules[2], deviceModules[0].ModuleVersion));
                        Assert.Equal(ModuleTypes.Burner, deviceModules[1].ModuleType);

                        // Loading only module 2, whose type differs, leaves its name at Label
                        // instead of the archived Entrée. Module 1 keeps its default text, and the
                        // device still switches to French.
                        service.LoadLanguageArchive(archive, french, 2);
                        Assert.Equal("French", service.ActualDesignerDevice.ActualLanguage.Name);
                        Assert.Equal("Label", NameOfRegister1(service, 2).DesignerText);
                        Assert.Equal("Label text", NameOfRegister1(service, 1).DesignerText);

                        // With null, every module is loaded. SB takes Étiquette even though device
                        // B has a later SB version, module 2 still shows Label, the texts go to
                        // B's French file, and no English file is written.
                        service.LoadLanguageArchive(archive, french, null);
                        Assert.Equal("Étiquette", NameOfRegister1(service, 1).DesignerText);
                        Assert.Equal("Label", NameOfRegister1(service, 2).DesignerText);
                        Assert.Contains("Étiquette", File.ReadAllText(Path.Combine(second, "SlateStrings_fr_OEM.xml")));
                        Assert.False(File.Exists(Path.Combine(second, "SlateStrings_en_OEM.xml")));
                    }
                });
            }
        }

        /// <summary>
        /// A text added to a CommonTexts register, as the Text Edit program's editor adds it, comes back with its language
        /// on the next start; a removed one leaves the language's file.
        /// </summary>
        [Fact]
        public void KeepsTheAddedCommonTextsOfALanguage()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder, "");
                string list = folder.Combine("db", "SlateModuleList.xml");
                // Retyping the IO module as CommonTexts and adding register 5300 with the EN_ONOFF
                // enumeration to IO.xml gives a register whose enumeration can be extended.
                File.WriteAllText(list, File.ReadAllText(list).Replace("<moduletype>IO</moduletype>", "<moduletype>CommonTexts</moduletype>"));
                string io = folder.Combine("db", "IO.xml");
                File.WriteAllText(io, File.ReadAllText(io).Replace("</data>", "<feature><id>r5300</id><description>Texts</description><type>cfg</type><register_fields><R_Type>RT_CONFIG</R_Type>" +
                    "<RT_IsVerified>True</RT_IsVerified><R_Description>Texts</R_Description><R_Value></R_Value><R_ValueMax></R_ValueMax><R_ValueMin></R_ValueMin><R_DataType>U16</R_DataType>" +
                    "<R_EnumID>EN_ONOFF</R_EnumID><categoryName>CAT_General</categoryName><categorySort>1</categorySort></register_fields><configuration><value>1</value></configuration></feature></data>"));
                // This switches to English and returns register 5300 of module 2, so both services
                // below look at the same register in the same language.
                System.Func<SlateDeviceService, SlateRegisterBase> texts = service =>
                {
                    service.SetLanguage(Profile(service, "en"));
                    return (SlateRegisterBase)service.ActualDesignerDevice.DesignerModules[1].GetDesignerRegister(5300);
                };
                WithService(device, service =>
                {
                    SlateRegisterBase register = texts(service);
                    // The appended item has value 3, designer text Gamma and an empty HMI-only
                    // string.
                    register.Enums = register.Enums.Concat(new[] { new SlateEnumItem(3, new SlateStringEnum(5300, SlateStringTypes.RegisterEnumValue, 3, "") { DesignerText = "Gamma" },
                        new SlateStringEnum(5300, SlateStringTypes.RegisterEnumHMIOnly, 3, "")) }).ToArray();
                    service.SaveCustomStrings();
                });
                WithService(device, service =>
                {
                    SlateRegisterBase register = texts(service);
                    // A new service reads value 3 back from the English texts after the two values
                    // of the enumeration.
                    Assert.Equal("1 Off;2 On;3 Gamma", string.Join(";", register.Enums.Select(e => e.Value + " " + e.NameString.DesignerText)));
                    // Keeping only the first two items and saving again drops the added text from
                    // the English file.
                    register.Enums = register.Enums.Take(2).ToArray();
                    service.SaveCustomStrings();
                    Assert.DoesNotContain("Gamma", File.ReadAllText(Path.Combine(device, "SlateStrings_en_OEM.xml")));
                });
            }
        }
    }
}
