/*
 * Runs the export and restore tools as separate processes in a scratch folder, then checks their
 * exit codes, console output, log files and the folders they write. Each test first builds its
 * inputs with the private helpers. MakeStations lays out station and device folders, MakeTemplate
 * zips a station template, and MakeInstall writes the paths file that the tools read from their
 * install folder. The restore tests export first, so the restore reads the AXData layout the
 * export leaves. Run then starts one tool with HOME and TMPDIR pointed at the scratch folder.
 */
using System;
using System.IO;
using System.Linq;
using Honeywell.SLATE.Common.DataTypes;
using Ionic.Zip;
using Tests.Support;
using Xunit;

namespace Tests.StationMigration
{
    /// <summary>
    /// 003 ExportDevices and 006 RestoreBackup, run as 004 runs them, in a working folder that holds the install folder C:\SLATETools.
    /// </summary>
    public class StationMigrationTests
    {
        /// <summary>
        /// Printed once for each exported device whose name the station already holds; the second
        /// restore run counts these exact lines.
        /// </summary>
        private const string SkipMessage = "    -- Skipping import. A device with the same name already exists!";

        [Fact]
        public void ExportDevices_WritesEveryDeviceOfEachStation()
        {
            using (var folder = new TestFolder())
            {
                string stations = MakeStations(folder);
                // Here the target out exists before the run, while the single-station run below
                // leaves creating its target to the tool.
                Directory.CreateDirectory(folder.Combine("out"));

                // The arguments are the target folder, then either a folder of stations or a
                // single station folder, both relative to the working folder.
                ToolRun run = Run(folder, "ExportDevices.exe", "out", "stations");

                Assert.Equal(0, run.ExitCode);
                // Both of A's devices say Boiler in their SlateDeviceInfo.xml, so the second one
                // exported gets the suffix _1 and does not overwrite the first.
                Assert.True(File.Exists(folder.Combine("out", "AXData", "A", "Boiler.sde")));
                Assert.True(File.Exists(folder.Combine("out", "AXData", "A", "Boiler_1.sde")));
                // B has no device folders, yet its AXData folder is still created, empty.
                Assert.Empty(Directory.GetFileSystemEntries(folder.Combine("out", "AXData", "B")));
                // Docs has no config.bog and is left out, so only A and B appear.
                Assert.Equal(new[] { "A", "B" }, Directory.GetDirectories(folder.Combine("out", "AXData")).Select(Path.GetFileName).OrderBy(x => x));
                string log = File.ReadAllText(folder.Combine("out", "exportlog.txt"));
                Assert.Contains("  Exporting all devices from station: A", log);
                Assert.Contains("    Exporting the device: Boiler", log);
                Assert.Contains("Export ended.", log);
                Assert.DoesNotContain("Exception", log);
                // The log file holds exactly what the tool printed.
                Assert.Equal(log, run.Output);

                // A single station folder exports just that station, into a folder that the run creates.
                run = Run(folder, "ExportDevices.exe", "one", Path.Combine(stations, "A"));
                Assert.Equal(0, run.ExitCode);
                Assert.Equal(new[] { "A" }, Directory.GetDirectories(folder.Combine("one", "AXData")).Select(Path.GetFileName));
                Assert.Equal(2, Directory.GetFiles(folder.Combine("one", "AXData", "A"), "*.sde").Length);
            }
        }

        [Fact]
        public void RestoreBackup_CreatesStationsFromTemplateAndImportsTheirDevices()
        {
            using (var folder = new TestFolder())
            {
                MakeStations(folder);
                Directory.CreateDirectory(folder.Combine("out"));
                // Restore reads the export's output, so the export must succeed first; the
                // template zip then goes beside AXData in the same folder.
                Assert.Equal(0, Run(folder, "ExportDevices.exe", "out", "stations").ExitCode);
                MakeTemplate(folder.Combine("out", "StationTemplate.zip"));
                MakeInstall(folder, "Niagara-3.8.38");
                string n4 = folder.Combine("n4");
                Directory.CreateDirectory(n4);

                // Only the export folder and the new stations folder are passed, with no library
                // folders.
                ToolRun run = Run(folder, "RestoreBackup.exe", "out", "n4");

                Assert.Equal(0, run.ExitCode);
                // Neither station exists under n4 yet, so each one is created from the template.
                Assert.Contains("  Station not found, creating...", run.Output);
                Assert.Contains("Import ended.", run.Output);
                NiagaraStation[] stations = NiagaraStation.GetStations(n4);
                Assert.Equal(new[] { "A", "B" }, stations.Select(x => x.StationName));
                Assert.Equal(new[] { "Boiler", "Boiler_1" }, stations[0].DeviceStubs.Select(x => x.DeviceName));
                Assert.Empty(stations[1].DeviceStubs);
                // B gets the template's config.bog even though it had no devices to import.
                Assert.True(File.Exists(Path.Combine(n4, "B", "config.bog")));
                // DevY was exported second, as Boiler_1, and its files arrive in the Boiler_1
                // folder of the new station.
                Assert.Equal("DevY", File.ReadAllText(Path.Combine(n4, "A", "Boiler_1", "modules.xml")));
                string deviceInfo = File.ReadAllText(Path.Combine(n4, "A", "Boiler_1", "SlateDeviceInfo.xml"));
                // device_path is rewritten to the device's new folder with a trailing separator,
                // while database_path keeps the exported value /db/.
                Assert.Contains("<device_path>" + Path.Combine(n4, "A", "Boiler_1") + Path.DirectorySeparatorChar + "</device_path>", deviceInfo);
                Assert.Contains("<database_path>/db/</database_path>", deviceInfo);

                // A second run finds the stations and skips the devices they already have.
                run = Run(folder, "RestoreBackup.exe", "out", "n4");
                Assert.Equal(0, run.ExitCode);
                Assert.DoesNotContain("Station not found", run.Output);
                // Splitting on \n and trimming \r lets the count hold whether the tool ends lines
                // with \n or \r\n; A's two devices give two skip lines and B gives none.
                Assert.Equal(2, run.Output.Split('\n').Count(x => x.TrimEnd('\r') == SkipMessage));
                Assert.Equal(2, NiagaraStation.GetStations(n4)[0].DeviceStubs.Count());
                // importlog.txt is appended to across runs, so each run adds one Import ended.
                // line.
                Assert.Equal(2, File.ReadAllText(folder.Combine("out", "importlog.txt")).Split('\n').Count(x => x.Contains("Import ended.")));
            }
        }

        [Fact]
        public void RestoreBackup_WithoutTemplate_SaysSoAndCreatesNoStation()
        {
            using (var folder = new TestFolder())
            {
                // An AXData station folder is present, but no StationTemplate.zip sits beside it.
                Directory.CreateDirectory(folder.Combine("out", "AXData", "A"));
                MakeInstall(folder, "Niagara-3.8.38");
                Directory.CreateDirectory(folder.Combine("n4"));

                ToolRun run = Run(folder, "RestoreBackup.exe", "out", "n4");

                // A missing template is reported, but the run still ends with exit code 0.
                Assert.Equal(0, run.ExitCode);
                Assert.Contains("  Error: Station template not found.", run.Output);
                Assert.Empty(Directory.GetFileSystemEntries(folder.Combine("n4")));
            }
        }

        [Fact]
        public void RestoreBackup_WithLibraryPaths_RewritesProjectsAndMergesLibraries()
        {
            using (var folder = new TestFolder())
            {
                Directory.CreateDirectory(folder.Combine("out", "AXData"));
                Directory.CreateDirectory(folder.Combine("n4"));
                // A 4.10 install root; the projects file below points at one 3.8 station path and
                // at one path outside the install.
                MakeInstall(folder, "Niagara-4.10");
                File.WriteAllText(folder.Combine("C:\\SLATETools", "_SLATEprojects.xml"),
                    @"<projects><project><niagara_project_path>C:\SLATETools\Niagara\Niagara-3.8.38\stations\A\Proj.xml</niagara_project_path></project>" +
                    @"<project><niagara_project_path>D:\other\Proj2.xml</niagara_project_path></project></projects>");
                // Two 3.8 library modules, A and B, each with an index.xml and a jar whose content
                // is its own name.
                foreach (string library in new[] { "A", "B" })
                {
                    string path = folder.Combine("n3", "Niagara-3.8.38", "modules", library);
                    Directory.CreateDirectory(path);
                    File.WriteAllText(Path.Combine(path, "index.xml"), "<index><1b4e28ba-2fa1-11d2-883f-0016d3cca42" + library + " name=\"" + library + "\"/></index>");
                    File.WriteAllText(Path.Combine(path, "Standard.jar"), library);
                }
                // The library target already holds B with its own index, but not A.
                string target = folder.Combine("n4lib", "Niagara-4.10");
                Directory.CreateDirectory(Path.Combine(target, "B"));
                File.WriteAllText(Path.Combine(target, "B", "index.xml"), "<index><aaaaaaaa-2fa1-11d2-883f-0016d3cca400 name=\"N4\"/></index>");

                // The two extra arguments are the 3.8 library folder and the target library
                // folder.
                ToolRun run = Run(folder, "RestoreBackup.exe", "out", "n4", "n3", "n4lib");

                Assert.Equal(0, run.ExitCode);
                Assert.Contains("  Updating _SLATEprojects.xml with Niagara 4 path...", run.Output);
                Assert.Contains("  Migrating Niagara Library...", run.Output);
                string projects = File.ReadAllText(folder.Combine("C:\\SLATETools", "_SLATEprojects.xml"));
                string stations = Path.Combine(folder.Path, "Niagara4.10", "tridium", "stations");
                // The project under the old stations folder moves to the same station's shared
                // folder under HOME/Niagara4.10/tridium/stations; backslashes are turned into
                // slashes so the check holds on any platform.
                Assert.Contains(">" + stations + "/A/shared/Proj.xml<", projects.Replace('\\', '/'));
                // A project path outside the old install stays unchanged.
                Assert.Contains(@">D:\other\Proj2.xml<", projects);
                // A, absent from the target, is copied exactly.
                Assert.Equal("<index><1b4e28ba-2fa1-11d2-883f-0016d3cca42A name=\"A\"/></index>", File.ReadAllText(Path.Combine(target, "A", "index.xml")));
                Assert.Equal("A", File.ReadAllText(Path.Combine(target, "A", "Standard.jar")));
                // B's jar is copied into the B folder that already existed in the target.
                Assert.Equal("B", File.ReadAllText(Path.Combine(target, "B", "Standard.jar")));
                string merged = File.ReadAllText(Path.Combine(target, "B", "index.xml"));
                // B's index is merged, not replaced: both the existing entry and the copied one
                // are kept, and the space before /> shows the file was written out again as XML.
                Assert.Contains("<aaaaaaaa-2fa1-11d2-883f-0016d3cca400 name=\"N4\" />", merged);
                Assert.Contains("<1b4e28ba-2fa1-11d2-883f-0016d3cca42B name=\"B\" />", merged);
            }
        }

        [Theory]
        [InlineData("ExportDevices.exe")]
        [InlineData("RestoreBackup.exe")]
        public void WithoutArguments_ReportsInputErrorAndEndsWithMinusOne(string tool)
        {
            using (var folder = new TestFolder())
            {
                // The tool waits for a key; its standard input is closed, which Mono's ReadKey takes as the key.
                ToolRun run = Run(folder, tool);

                // An exit code of -1 is seen by the parent process as 255.
                Assert.Equal(255, run.ExitCode);
                Assert.Contains("Input parameter error!", run.Output);
            }
        }

        /// <summary>Station A holds two device folders that both name their device Boiler, B none; Docs is not a station.</summary>
        private static string MakeStations(TestFolder folder)
        {
            string stations = folder.Combine("stations");
            foreach (string station in new[] { "A", "B" })
            {
                Directory.CreateDirectory(Path.Combine(stations, station));
                File.WriteAllText(Path.Combine(stations, station, "config.bog"), "<bajaObjectGraph/>");
            }
            Directory.CreateDirectory(Path.Combine(stations, "Docs"));
            foreach (string device in new[] { "DevX", "DevY" })
            {
                string path = Path.Combine(stations, "A", device);
                Directory.CreateDirectory(path);
                File.WriteAllText(Path.Combine(path, "SlateDeviceInfo.xml"), "<doc><station_name>A</station_name><device_name>Boiler</device_name><device_path>/old/" + device +
                    "/</device_path><station_path>/old/</station_path><database_path>/db/</database_path></doc>");
                // modules.xml holds its source folder's name, so a restored device can be traced
                // back to DevX or DevY.
                File.WriteAllText(Path.Combine(path, "modules.xml"), device);
            }
            return stations;
        }

        private static void MakeTemplate(string zipPath)
        {
            using (var zip = new ZipFile())
            {
                // The template holds only config.bog, which the restore test later finds in each
                // new station.
                zip.AddEntry("config.bog", "<bajaObjectGraph/>");
                zip.Save(zipPath);
            }
        }

        /// <summary>The install folder C:\SLATETools as the tools name it, under the working folder.</summary>
        private static void MakeInstall(TestFolder folder, string niagaraVersion)
        {
            string install = folder.Combine("C:\\SLATETools");
            Directory.CreateDirectory(install);
            // niagara_root ends in a slash and points at a version folder under the install folder
            // that is never created.
            File.WriteAllText(Path.Combine(install, "_SLATEpaths.xml"),
                "<paths><niagara_root>" + Path.Combine(install, "Niagara", niagaraVersion) + "/</niagara_root></paths>");
        }

        /// <summary>Runs a tool in the scratch folder, which is also its user profile (Niagara 4 stations) and temp folder.</summary>
        private static ToolRun Run(TestFolder folder, string tool, params string[] arguments)
        {
            // HOME and TMPDIR are process-wide and the started tool inherits them, so they are
            // saved, set for this one run and restored in finally even if the run throws.
            string home = Environment.GetEnvironmentVariable("HOME");
            string temp = Environment.GetEnvironmentVariable("TMPDIR");
            Environment.SetEnvironmentVariable("HOME", folder.Path);
            Environment.SetEnvironmentVariable("TMPDIR", folder.Path);
            try
            {
                // Tools are taken from beside the test assembly and started with the scratch
                // folder as their working folder, which is how relative arguments such as out
                // resolve inside it.
                return TestFolder.Run(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, tool), folder.Path, arguments);
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", home);
                Environment.SetEnvironmentVariable("TMPDIR", temp);
            }
        }
    }
}
