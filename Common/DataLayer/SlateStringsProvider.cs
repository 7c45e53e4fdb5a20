using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.DataTypesRegister;
using Honeywell.SLATE.Common.Helpers;
using Honeywell.SLATE.Common.Services;
using Honeywell.SLATE.Common.Strings;
using Ionic.Zip;
using Mono.Data.Sqlite;

namespace Honeywell.SLATE.Common.DataLayer
{
    /// <summary>
    /// The string databases of a device: the default language database (a copy of the database
    /// folder's SlateStringsDB.db with a Modules table) and one custom language database per OEM
    /// profile of SlateStringsProfiles.xml, built from SlateStrings_&lt;language&gt;_OEM.xml; for the
    /// designer programs, the language profiles and the texts of the current language.
    /// Failures throw; the caller logs them.
    /// </summary>
    public class SlateStringsProvider
    {
        private const string StringsDatabaseName = "SlateStringsDB.db";
        private const string ProfilesFileName = "SlateStringsProfiles.xml";

        /// <summary>
        /// The most custom languages a device has, as the Text Edit program allows.
        /// </summary>
        private const int MaxLanguageProfiles = 12;

        /// <summary>
        /// The texts of the current language, keyed "&lt;module number&gt;$&lt;string id&gt;"; the texts of strings that
        /// no register shows (short names, units, events, ...) are kept too.
        /// </summary>
        private Dictionary<string, string> customStrings = new Dictionary<string, string>();

        /// <summary>
        /// Replaces the device's SlateStringsDB.db with a copy of the database folder's one and
        /// adds the Modules table: one row per selected module, its type with '.' turned to '_'
        /// as the string table names are.
        /// </summary>
        public static void CreateDefaultLanguageDatabase(string devicePath)
        {
            string sourcePath = Path.Combine(ReadDatabasePath(devicePath), StringsDatabaseName);
            string targetPath = Path.Combine(devicePath, StringsDatabaseName);
            XmlNodeList modules = LoadXml(Path.Combine(devicePath, "modules.xml")).SelectNodes("/doc/module");

            FilesystemHelper.DeleteFile(targetPath);
            FilesystemHelper.CopyFile(sourcePath, targetPath, false);

            using (SqliteConnection connection = OpenDatabase(targetPath))
            using (SqliteTransaction transaction = connection.BeginTransaction())
            {
                Execute(connection, "CREATE TABLE Modules (ModuleNumber INTEGER PRIMARY KEY, ModuleType TEXT);");
                foreach (XmlNode module in modules)
                {
                    Execute(connection, "INSERT INTO Modules VALUES(@p0, @p1);",
                        Convert.ToInt32(module["number"].InnerText), module["type"].InnerText.Replace(".", "_"));
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Builds SlateStrings_&lt;language&gt;_OEM.db for each OEM profile, creating the profiles
        /// file when it is missing. A database whose XML file is older than it is left alone.
        /// </summary>
        public static void RefreshCustomLanguageDatabases(string devicePath)
        {
            XmlNodeList modules = LoadXml(Path.Combine(devicePath, "modules.xml")).SelectNodes("/doc/module");

            foreach (XmlNode profile in ReadProfiles(devicePath).SelectNodes("/doc/text_profile"))
            {
                string profileType = profile["profile_type"].InnerText;
                if (profileType != "OEM")
                {
                    continue;
                }

                string baseName = "SlateStrings_" + profile["profile_language_id"].InnerText + "_" + profileType;
                string xmlPath = Path.Combine(devicePath, baseName + ".xml");
                string databasePath = Path.Combine(devicePath, baseName + ".db");

                // Kept only when the XML is strictly older; equal times rebuild.
                if (File.Exists(xmlPath) && File.Exists(databasePath)
                    && File.GetLastWriteTime(xmlPath) < File.GetLastWriteTime(databasePath))
                {
                    continue;
                }

                FilesystemHelper.DeleteFile(databasePath);
                BuildLanguageDatabase(databasePath, xmlPath, modules);
            }
        }

        /// <summary>
        /// One table m&lt;number&gt; per selected module, even without overrides, then the
        /// overrides of the modules whose module_id is a selected module's uuid (the first entry
        /// per module_number). An id "RRRR0TTEEE" gives RegNum RRRR, StringType TT, EnumIndex EEE.
        /// </summary>
        private static void BuildLanguageDatabase(string databasePath, string xmlPath, XmlNodeList modules)
        {
            using (SqliteConnection connection = OpenDatabase(databasePath))
            using (SqliteTransaction transaction = connection.BeginTransaction())
            {
                Execute(connection, "CREATE TABLE Encoding (Encoding INTEGER PRIMARY KEY, RegNumMult NUMERIC, StringTypeMult NUMERIC);");

                HashSet<string> selectedUuids = new HashSet<string>();
                foreach (XmlNode module in modules)
                {
                    Execute(connection, "CREATE TABLE m" + Convert.ToInt32(module["number"].InnerText) + " (StringIndex INTEGER PRIMARY KEY, RegNum NUMERIC, StringType NUMERIC, EnumIndex NUMERIC, String TEXT);");
                    selectedUuids.Add(module["uuid"].InnerText);
                }

                if (File.Exists(xmlPath))
                {
                    XmlDocument stringsDocument = LoadXml(xmlPath);
                    HashSet<string> editedModuleNumbers = new HashSet<string>();
                    foreach (XmlNode module in stringsDocument.SelectNodes("/doc/module"))
                    {
                        if (selectedUuids.Contains(module["module_id"].InnerText))
                        {
                            editedModuleNumbers.Add(module["module_number"].InnerText);
                        }
                    }

                    foreach (XmlNode text in stringsDocument.SelectNodes("/doc/string"))
                    {
                        string moduleNumber = text["module_number"].InnerText;
                        if (!editedModuleNumbers.Contains(moduleNumber))
                        {
                            continue;
                        }
                        string stringId = text["string_id"].InnerText;
                        Execute(connection, "INSERT INTO m" + Convert.ToInt32(moduleNumber) + " VALUES(@p0, @p1, @p2, @p3, @p4);",
                            Convert.ToInt64(stringId), Convert.ToInt64(stringId.Substring(0, 4)), Convert.ToInt64(stringId.Substring(5, 2)),
                            Convert.ToInt64(stringId.Substring(7, 3)), text["string_value"].InnerText);
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// English, Spanish and French of type OEM, then the English system default profile that
        /// names the default database.
        /// </summary>
        private static void CreateProfiles(string profilesPath)
        {
            XmlDocument document = new XmlDocument();
            XmlNode root = document.AppendChild(document.CreateElement("doc"));
            string[,] profiles = { { "English", "en", "OEM" }, { "Spanish", "es", "OEM" }, { "French", "fr", "OEM" }, { "English System Default", "en", "SYSTEM" } };
            for (int i = 0; i < profiles.GetLength(0); i++)
            {
                AppendProfile(root, profiles[i, 0], profiles[i, 1], profiles[i, 2]);
            }
            document.Save(profilesPath);
        }

        private static void AppendProfile(XmlNode root, string name, string language, string type)
        {
            XmlNode profile = root.AppendChild(root.OwnerDocument.CreateElement("text_profile"));
            AppendElement(profile, "profile_name", name);
            AppendElement(profile, "profile_language_id", language);
            AppendElement(profile, "profile_type", type);
            AppendElement(profile, "profile_db_name", type == "SYSTEM" ? StringsDatabaseName : "SlateStrings_" + language + "_" + type + ".db");
        }

        private static void AppendElement(XmlNode parent, string name, string text)
        {
            parent.AppendChild(parent.OwnerDocument.CreateElement(name)).InnerText = text;
        }

        /// <summary>
        /// The device's SlateStringsProfiles.xml, created when missing.
        /// </summary>
        private static XmlDocument ReadProfiles(string devicePath)
        {
            string profilesPath = Path.Combine(devicePath, ProfilesFileName);
            if (!File.Exists(profilesPath))
            {
                CreateProfiles(profilesPath);
            }
            return LoadXml(profilesPath);
        }

        /// <summary>
        /// The custom languages of the device: its OEM profiles.
        /// </summary>
        internal static List<SlateLanguage> ReadLanguageProfiles(string devicePath)
        {
            return LanguageProfiles(ReadProfiles(devicePath));
        }

        private static List<SlateLanguage> LanguageProfiles(XmlDocument profiles)
        {
            return profiles.SelectNodes("/doc/text_profile[profile_type='OEM']").Cast<XmlNode>()
                .Select(p => new SlateLanguage { Name = p["profile_name"].InnerText, TwoLetterCode = p["profile_language_id"].InnerText }).ToList();
        }

        /// <summary>
        /// Adds an OEM profile for the language; a device has at most MaxLanguageProfiles of them, one per language.
        /// </summary>
        internal static void AddLanguageProfile(string devicePath, SlateLanguage language)
        {
            XmlDocument profiles = ReadProfiles(devicePath);
            List<SlateLanguage> languages = LanguageProfiles(profiles);
            if (languages.Contains(language) || (languages.Count >= MaxLanguageProfiles))
            {
                throw new InvalidOperationException("Unable to add language " + language.Name + ": it exists or the device has " + MaxLanguageProfiles + " languages.");
            }
            AppendProfile(profiles.DocumentElement, language.Name, language.TwoLetterCode, "OEM");
            profiles.Save(Path.Combine(devicePath, ProfilesFileName));
        }

        /// <summary>
        /// Removes the language's OEM profile with its text file and database.
        /// </summary>
        internal static void RemoveLanguageProfile(string devicePath, SlateLanguage language)
        {
            XmlDocument profiles = ReadProfiles(devicePath);
            foreach (XmlNode profile in profiles.SelectNodes("/doc/text_profile[profile_type='OEM']").Cast<XmlNode>()
                .Where(p => p["profile_language_id"].InnerText == language.TwoLetterCode).ToList())
            {
                profiles.DocumentElement.RemoveChild(profile);
            }
            profiles.Save(Path.Combine(devicePath, ProfilesFileName));
            FilesystemHelper.DeleteFile(CustomStringsPath(devicePath, language));
            FilesystemHelper.DeleteFile(Path.ChangeExtension(CustomStringsPath(devicePath, language), ".db"));
        }

        private static string CustomStringsPath(string devicePath, SlateLanguage language)
        {
            return Path.Combine(devicePath, "SlateStrings_" + language.TwoLetterCode + "_OEM.xml");
        }

        /// <summary>
        /// Makes the language the device's current one: its register texts take their default text from the
        /// database's SlateStrings.xml and their designer text from the language's SlateStrings_&lt;language&gt;_OEM.xml.
        /// </summary>
        internal void LoadCustomStrings(SlateDevice device, SlateLanguage language)
        {
            Dictionary<string, string> defaults = new Dictionary<string, string>();
            foreach (XmlNode text in LoadXml(Path.Combine(device.DatabasePath, "SlateStrings.xml")).SelectNodes("/doc/strings/string"))
            {
                defaults[text["module"].InnerText + "$" + text["id"].InnerText] = text["value"].InnerText;
            }
            customStrings = ReadCustomStrings(device, language);
            device.ActualLanguage = language;
            ShowCustomStrings(device, defaults);
        }

        /// <summary>
        /// Writes the current language's texts that differ from the defaults into its text file, then refreshes the
        /// language databases. The texts of values that a CommonTexts register no longer holds are dropped.
        /// </summary>
        internal void SaveCustomStrings(SlateDevice device)
        {
            foreach (SlateRegisterBase register in device.Modules.Where(m => m.ModuleType == ModuleTypes.CommonTexts).SelectMany(m => m.Registers))
            {
                foreach (KeyValuePair<string, ushort> text in CommonTexts(register).Where(t => register.GetEnumItem(t.Value) == null))
                {
                    customStrings.Remove(text.Key);
                }
            }
            foreach (SlateModule module in device.Modules)
            {
                foreach (SlateStringBase text in module.Registers.SelectMany(r => r.RegisterStrings))
                {
                    string key = module.ModuleNumber + "$" + text.StringId;
                    if (string.IsNullOrEmpty(text.DesignerText) || (text.DesignerText == text.DefaultText))
                    {
                        customStrings.Remove(key);
                    }
                    else
                    {
                        customStrings[key] = text.DesignerText;
                    }
                }
            }
            CreateCustomStringsDocument(device, customStrings, null).Save(CustomStringsPath(device.DevicePath, device.ActualLanguage));
            RefreshCustomLanguageDatabases(device.DevicePath);
        }

        /// <summary>
        /// Writes every language of the device, as its text file holds it, into a language archive: one
        /// SlateStrings_&lt;language&gt;_OEM.xml each, whose modules also name their designer type and version.
        /// </summary>
        internal static void ExportLanguages(SlateDevice device, string path)
        {
            using (ZipFile zip = new ZipFile())
            {
                foreach (SlateLanguage language in ReadLanguageProfiles(device.DevicePath))
                {
                    MemoryStream stream = new MemoryStream();
                    CreateCustomStringsDocument(device, ReadCustomStrings(device, language), language).Save(stream);
                    zip.AddEntry(Path.GetFileName(CustomStringsPath("", language)), stream.ToArray());
                }
                zip.Save(path);
            }
        }

        /// <summary>
        /// Takes the archived language's texts of each module (or of the module of that number) into the current
        /// language, from the archived module that fits it (the same designer type and module type, as the older
        /// program's .mtx import checks, and a comparable version; the same number first), and saves them.
        /// The archived language becomes the current one first, its profile added when missing.
        /// </summary>
        internal void LoadLanguageArchive(SlateDevice device, SlateLanguageArchive archive, SlateLanguage language, uint? moduleNumber)
        {
            if (!ReadLanguageProfiles(device.DevicePath).Contains(language))
            {
                AddLanguageProfile(device.DevicePath, language);
            }
            LoadCustomStrings(device, language);
            IDictionary<uint, SlateLanguageArchiveModule> archived = archive.GetModulesForLanguage(language);
            foreach (SlateModule module in device.Modules.Where(m => (moduleNumber == null) || (m.ModuleNumber == moduleNumber)))
            {
                SlateLanguageArchiveModule source = archived.Values
                    .Where(m => (m.ModuleType == module.ModuleType)
                        && (SlateLanguageArchive.GetCompatibility(m, module.ModuleVersion) != ModuleCompatibility.NotCompatible))
                    .OrderBy(m => m.ModuleNumber != module.ModuleNumber).FirstOrDefault();
                if (source != null)
                {
                    foreach (KeyValuePair<string, string> text in archive.GetStrings(language, source.ModuleNumber))
                    {
                        customStrings[module.ModuleNumber + "$" + text.Key] = text.Value;
                    }
                }
            }
            ShowCustomStrings(device, new Dictionary<string, string>());
            SaveCustomStrings(device);
        }

        /// <summary>
        /// The texts of the language's text file, keyed "&lt;module number&gt;$&lt;string id&gt;", of the modules whose
        /// module_id is the uuid of a module of the device (under that module's number).
        /// </summary>
        private static Dictionary<string, string> ReadCustomStrings(SlateDevice device, SlateLanguage language)
        {
            Dictionary<string, string> texts = new Dictionary<string, string>();
            string path = CustomStringsPath(device.DevicePath, language);
            if (!File.Exists(path))
            {
                return texts;
            }
            XmlDocument document = LoadXml(path);
            Dictionary<string, uint> numbers = new Dictionary<string, uint>();
            foreach (XmlNode module in document.SelectNodes("/doc/module"))
            {
                SlateModule deviceModule = device.Modules.FirstOrDefault(m => m.Uuid == module["module_id"].InnerText);
                if (deviceModule != null)
                {
                    numbers[module["module_number"].InnerText] = deviceModule.ModuleNumber;
                }
            }
            foreach (XmlNode text in document.SelectNodes("/doc/string"))
            {
                uint number;
                if (numbers.TryGetValue(text["module_number"].InnerText, out number))
                {
                    texts[number + "$" + text["string_id"].InnerText] = text["string_value"].InnerText;
                }
            }
            return texts;
        }

        /// <summary>
        /// Sets the default texts found in the defaults (keyed "&lt;module type&gt;$&lt;string id&gt;") and the designer
        /// texts from the current language, the default where it has none. A CommonTexts register first gains the values
        /// that only the current language's texts hold (added in the Text Edit program), with empty default texts.
        /// </summary>
        private void ShowCustomStrings(SlateDevice device, Dictionary<string, string> defaults)
        {
            foreach (SlateRegisterBase register in device.Modules.Where(m => m.ModuleType == ModuleTypes.CommonTexts).SelectMany(m => m.Registers))
            {
                register.Enums = register.Enums.Concat(CommonTexts(register).Select(t => t.Value).Distinct()
                    .Where(v => register.GetEnumItem(v) == null).OrderBy(v => v)
                    .Select(v => new SlateEnumItem(v, new SlateStringEnum(register.DesignerRegisterNumber, SlateStringTypes.RegisterEnumValue, v, string.Empty),
                        new SlateStringEnum(register.DesignerRegisterNumber, SlateStringTypes.RegisterEnumHMIOnly, v, string.Empty)))).ToArray();
            }
            foreach (SlateModule module in device.Modules)
            {
                foreach (SlateStringBase text in module.Registers.SelectMany(r => r.RegisterStrings))
                {
                    string value;
                    if (defaults.TryGetValue(module.Identifier + "$" + text.StringId, out value))
                    {
                        text.DefaultText = value;
                    }
                    text.DesignerText = customStrings.TryGetValue(module.ModuleNumber + "$" + text.StringId, out value) ? value : text.DefaultText;
                }
            }
        }

        /// <summary>
        /// The current language's value texts and HMI-only texts of a CommonTexts module's register (string ids
        /// "RRRR010EEE" and "RRRR011EEE"), keyed as they are kept, with the value EEE that each belongs to.
        /// </summary>
        private List<KeyValuePair<string, ushort>> CommonTexts(SlateRegisterBase register)
        {
            string prefix = register.Module.ModuleNumber + "$" + register.DesignerRegisterNumber.ToString("D4") + "01";
            return customStrings.Keys.Where(k => k.StartsWith(prefix))
                .Select(k => new KeyValuePair<string, ushort>(k, ushort.Parse(k.Substring(prefix.Length + 1)))).ToList();
        }

        /// <summary>
        /// A text file in the shape of the older Text Edit program: one module element per module of the device, then
        /// one string element per text. For an archive the root also names the language and each module its designer
        /// type and version.
        /// </summary>
        private static XmlDocument CreateCustomStringsDocument(SlateDevice device, Dictionary<string, string> texts, SlateLanguage archiveLanguage)
        {
            XmlDocument document = new XmlDocument();
            XmlNode root = document.AppendChild(document.CreateElement("doc"));
            if (archiveLanguage != null)
            {
                XmlNode language = root.AppendChild(document.CreateElement("language"));
                AppendElement(language, "profile_name", archiveLanguage.Name);
                AppendElement(language, "profile_language_id", archiveLanguage.TwoLetterCode);
            }
            foreach (SlateModule module in device.Modules)
            {
                XmlNode node = root.AppendChild(document.CreateElement("module"));
                AppendElement(node, "module_name", module.Name);
                AppendElement(node, "module_id", module.Uuid);
                AppendElement(node, "module_type", module.Identifier);
                AppendElement(node, "module_number", module.ModuleNumber.ToString());
                if (archiveLanguage != null)
                {
                    AppendElement(node, "designer_type", module.ModuleType.ToString());
                    AppendElement(node, "module_version", module.ModuleVersion);
                }
            }
            foreach (KeyValuePair<string, string> text in texts)
            {
                XmlNode node = root.AppendChild(document.CreateElement("string"));
                AppendElement(node, "module_number", text.Key.Split('$')[0]);
                AppendElement(node, "string_id", text.Key.Split('$')[1]);
                AppendElement(node, "string_value", text.Value);
            }
            return document;
        }

        /// <summary>
        /// database_path of the device's SlateDeviceInfo.xml.
        /// </summary>
        private static string ReadDatabasePath(string devicePath)
        {
            return LoadXml(Path.Combine(devicePath, "SlateDeviceInfo.xml")).DocumentElement["database_path"].InnerText;
        }

        private static XmlDocument LoadXml(string path)
        {
            XmlDocument document = new XmlDocument() { XmlResolver = null };
            document.Load(path);
            return document;
        }

        /// <summary>
        /// Opens the database file, creating it when missing.
        /// </summary>
        private static SqliteConnection OpenDatabase(string path)
        {
            SqliteConnection connection = new SqliteConnection("Data Source=" + path);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Runs one statement; its values are the parameters @p0, @p1, ...
        /// </summary>
        private static void Execute(SqliteConnection connection, string sql, params object[] values)
        {
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                }
                command.ExecuteNonQuery();
            }
        }
    }
}
