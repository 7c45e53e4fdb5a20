/*
 * Exercises the text-build tool as a separate process and its SlateStringsProvider in this
 * process. MakeDevice writes the scratch layout: a database folder, optionally holding a default
 * string database with empty SB_1 and IO_1 tables plus one SB_1 row. It also writes a device
 * folder with modules 1 (SB.1) and 2 (IO.1) and an English override file. Results are read back
 * through Databases.Query, which returns cells joined by "|" and rows joined by ";", as the
 * expected values show.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Honeywell.SLATE.Common.DataLayer;
using Tests.Support;
using Xunit;

namespace Tests.SlateTextBuild
{
    public class SlateTextBuildTests
    {
        /// <summary>
        /// The tool is expected as a built program in the test output folder.
        /// </summary>
        private static readonly string Exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Honeywell.SLATE.SlateTextBuild.exe");

        [Fact]
        public void BuildsTheStringDatabasesOfADevice()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder, true);

                ToolRun run = TestFolder.Run(Exe, folder.Path, device);

                Assert.Equal(0, run.ExitCode);
                // The expected text keeps the tool's own spelling and is looked for on the error
                // stream, not the output.
                Assert.Contains("Completed succesfully", run.Error);
                // Modules maps each module number to its type's table, with the type's "." turned
                // into "_" (SB.1 becomes SB_1).
                Assert.Equal("1|SB_1;2|IO_1", Databases.Query(Path.Combine(device, "SlateStringsDB.db"), "SELECT * FROM Modules"));
                // A French profile is listed although the device has no French override file.
                Assert.Contains("<profile_db_name>SlateStrings_fr_OEM.db</profile_db_name>", File.ReadAllText(Path.Combine(device, "SlateStringsProfiles.xml")));
                // Index 12001000 is string id 0012001000 without its leading zeros.
                Assert.Equal("Burner's setpoint", Databases.Query(Path.Combine(device, "SlateStrings_en_OEM.db"), "SELECT String FROM m1 WHERE StringIndex = 12001000"));
                // A successful run leaves no compile log; the failing run below expects one
                // holding "Error: ".
                Assert.False(File.Exists(Path.Combine(device, "SlateCompile.txt")));
            }
        }

        [Fact]
        public void MissingDefaultDatabaseFailsAndLeavesTheLanguagesAlone()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder, false);

                ToolRun run = TestFolder.Run(Exe, folder.Path, device);

                Assert.NotEqual(0, run.ExitCode);
                Assert.Contains("Completed with Errors", run.Error);
                Assert.Contains("Error: ", File.ReadAllText(Path.Combine(device, "SlateCompile.txt")));
                // No language database is made when the default one is missing.
                Assert.False(File.Exists(Path.Combine(device, "SlateStrings_en_OEM.db")));
            }
        }

        [Fact]
        public void ProviderRules()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder, true);
                string english = Path.Combine(device, "SlateStrings_en_OEM.db");
                string englishXml = Path.Combine(device, "SlateStrings_en_OEM.xml");

                // Both provider calls run in this process on the same device, without the tool.
                SlateStringsProvider.CreateDefaultLanguageDatabase(device);
                SlateStringsProvider.RefreshCustomLanguageDatabases(device);

                // The default database keeps its module type tables and gains Modules.
                string defaultDb = Path.Combine(device, "SlateStringsDB.db");
                Assert.Equal("1|SB_1;2|IO_1", Databases.Query(defaultDb, "SELECT * FROM Modules"));
                Assert.Equal("Setpoint", Databases.Query(defaultDb, "SELECT String FROM SB_1"));

                // One table per selected module; overrides of other modules are dropped; RegNum is the register.
                foreach (string language in new[] { "en", "es", "fr" })
                {
                    // Every language gets Encoding plus one table per selected module (m1, m2),
                    // even Spanish and French, which have no override file.
                    Assert.Equal("Encoding;m1;m2", Databases.Query(Path.Combine(device, "SlateStrings_" + language + "_OEM.db"), "SELECT name FROM sqlite_master ORDER BY name"));
                }
                // Columns are StringIndex|RegNum|StringType|EnumIndex|String; id 0012010003 gives
                // register 12, type 10 and enum 3. The "Dropped" override under module 2 carries
                // uuid u9, not the module's u2, so m2 stays empty.
                Assert.Equal("12001000|12|1|0|Burner's setpoint;12010003|12|10|3|Third", Databases.Query(english, "SELECT * FROM m1 ORDER BY StringIndex"));
                Assert.Equal("", Databases.Query(english, "SELECT * FROM m2"));

                // An XML older than its database leaves it alone; a newer one rebuilds it.
                File.WriteAllText(englishXml, File.ReadAllText(englishXml).Replace("Third", "Changed"));
                // With the XML's write time set a minute before the database's, the refresh keeps
                // the database even though the XML text changed.
                File.SetLastWriteTime(englishXml, File.GetLastWriteTime(english).AddMinutes(-1));
                SlateStringsProvider.RefreshCustomLanguageDatabases(device);
                Assert.Equal("Third", Databases.Query(english, "SELECT String FROM m1 WHERE EnumIndex = 3"));

                // One minute after the database's write time, the same refresh rebuilds it from
                // the XML.
                File.SetLastWriteTime(englishXml, File.GetLastWriteTime(english).AddMinutes(1));
                SlateStringsProvider.RefreshCustomLanguageDatabases(device);
                Assert.Equal("Changed", Databases.Query(english, "SELECT String FROM m1 WHERE EnumIndex = 3"));
            }
        }

        /// <summary>
        /// A database folder (with SlateStringsDB.db as -compileDB makes it, when asked) and a device
        /// folder with modules 1 (SB.1) and 2 (IO.1) and English overrides of module 1 and of an
        /// unselected module.
        /// </summary>
        private static string MakeDevice(TestFolder folder, bool withDefaultDatabase)
        {
            string database = folder.Combine("db");
            string device = folder.Combine("dev");
            Directory.CreateDirectory(database);
            Directory.CreateDirectory(device);
            if (withDefaultDatabase)
            {
                // Query also runs statements, so it creates the tables; Encoding is left empty.
                Databases.Query(Path.Combine(database, "SlateStringsDB.db"),
                    "CREATE TABLE Encoding (Encoding INTEGER PRIMARY KEY, RegNumMult NUMERIC, StringTypeMult NUMERIC);" +
                    "CREATE TABLE SB_1 (StringIndex INTEGER PRIMARY KEY, RegNum NUMERIC, StringType NUMERIC, EnumIndex NUMERIC, String TEXT);" +
                    "CREATE TABLE IO_1 (StringIndex INTEGER PRIMARY KEY, RegNum NUMERIC, StringType NUMERIC, EnumIndex NUMERIC, String TEXT);" +
                    "INSERT INTO SB_1 VALUES(12001000, 12, 1, 0, 'Setpoint');");
            }
            File.WriteAllText(Path.Combine(device, "SlateDeviceInfo.xml"),
                "<doc><station_name>ST1</station_name><device_name>DEV1</device_name><device_path>" + device + "/</device_path>" +
                "<station_path>" + folder.Path + "/</station_path><database_path>" + database + "/</database_path></doc>");
            File.WriteAllText(Path.Combine(device, "modules.xml"), "<doc>" +
                "<module><number>1</number><name>Burner</name><description /><type>SB.1</type><option>0</option><uuid>u1</uuid></module>" +
                "<module><number>2</number><name>Inputs</name><description /><type>IO.1</type><option>0</option><uuid>u2</uuid></module></doc>");
            // The second module header and its string use number 2 but uuid u9, which no selected
            // module has.
            File.WriteAllText(Path.Combine(device, "SlateStrings_en_OEM.xml"), "<doc>" +
                "<module><module_name>Burner</module_name><module_id>u1</module_id><module_type>SB.1</module_type><module_number>1</module_number></module>" +
                "<module><module_name>Gone</module_name><module_id>u9</module_id><module_type>IO.1</module_type><module_number>2</module_number></module>" +
                "<string><module_number>1</module_number><string_id>0012001000</string_id><string_value>Burner's setpoint</string_value></string>" +
                "<string><module_number>1</module_number><string_id>0012010003</string_id><string_value>Third</string_value></string>" +
                "<string><module_number>2</module_number><string_id>0003001000</string_id><string_value>Dropped</string_value></string></doc>");
            return device;
        }
    }
}
