using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Honeywell.SLATE.Common.Helpers;
using Mono.Data.Sqlite;

namespace Honeywell.SLATE.Common.DataLayer
{
    /// <summary>
    /// The string databases of a device: the default language database (a copy of the database
    /// folder's SlateStringsDB.db with a Modules table) and one custom language database per OEM
    /// profile of SlateStringsProfiles.xml, built from SlateStrings_&lt;language&gt;_OEM.xml.
    /// Failures throw; the caller logs them.
    /// </summary>
    public class SlateStringsProvider
    {
        private const string StringsDatabaseName = "SlateStringsDB.db";
        private const string ProfilesFileName = "SlateStringsProfiles.xml";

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
            string profilesPath = Path.Combine(devicePath, ProfilesFileName);
            if (!File.Exists(profilesPath))
            {
                CreateProfiles(profilesPath);
            }

            XmlNodeList modules = LoadXml(Path.Combine(devicePath, "modules.xml")).SelectNodes("/doc/module");

            foreach (XmlNode profile in LoadXml(profilesPath).SelectNodes("/doc/text_profile"))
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
                XmlNode profile = root.AppendChild(document.CreateElement("text_profile"));
                profile.AppendChild(document.CreateElement("profile_name")).InnerText = profiles[i, 0];
                profile.AppendChild(document.CreateElement("profile_language_id")).InnerText = profiles[i, 1];
                profile.AppendChild(document.CreateElement("profile_type")).InnerText = profiles[i, 2];
                profile.AppendChild(document.CreateElement("profile_db_name")).InnerText =
                    profiles[i, 2] == "SYSTEM" ? StringsDatabaseName : "SlateStrings_" + profiles[i, 1] + "_" + profiles[i, 2] + ".db";
            }
            document.Save(profilesPath);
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
