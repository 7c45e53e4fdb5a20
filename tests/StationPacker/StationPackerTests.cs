/*
 * Runs the station packer as a separate process on a copy of the moduleconfig device fixture. It
 * checks the zip the packer leaves in a station folder, the exit code, standard error and the
 * SlateCompile.txt log. MakeDevice copies the database and device folders and fills in
 * SlateDeviceInfo.xml; the tests then write the expected build outputs or leave them out.
 */
using System;
using System.IO;
using System.Linq;
using Ionic.Zip;
using Tests.Support;
using Xunit;

namespace Tests.StationPacker
{
    /// <summary>
    /// The station packer (001) on the device of the moduleconfig fixture, with the build outputs the other steps leave.
    /// </summary>
    public class StationPackerTests
    {
        /// <summary>
        /// The packer is taken from the test assembly's own folder.
        /// </summary>
        private static readonly string Exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Honeywell.SLATE.StationPacker.exe");

        /// <summary>
        /// Build outputs the packer looks for in the device folder; in the success test each file
        /// holds its own name.
        /// </summary>
        private static readonly string[] Outputs =
        {
            "SlateModReg.xml", "m01config.dat", "m02config.dat", "SlateStringsDB.db", "SlateStrings_en_OEM.db", "SlateBACnetObjects.xml", "SlateModbusRegisters.xml"
        };

        private static string MakeDevice(TestFolder folder, string stationPath)
        {
            string database = folder.CopyIn(TestFolder.DataPath("moduleconfig/db"), "db");
            string device = folder.CopyIn(TestFolder.DataPath("moduleconfig/dev"), "dev");
            // The fixture's DEVICE_DIR/ and DB_DIR/ placeholders become the copied folders, and
            // stationPath, which may be empty, is inserted as text just before the database_path
            // element.
            File.WriteAllText(Path.Combine(device, "SlateDeviceInfo.xml"), File.ReadAllText(TestFolder.DataPath("moduleconfig/SlateDeviceInfo.xml"))
                .Replace("DEVICE_DIR/", device + "/").Replace("DB_DIR/", database + "/").Replace("<database_path>", stationPath + "<database_path>"));
            return device;
        }

        [Fact]
        public void PacksTheBuildOutputsIntoTheStation()
        {
            using (var folder = new TestFolder())
            {
                string station = Directory.CreateDirectory(folder.Combine("station")).FullName;
                string device = MakeDevice(folder, "<station_path>" + station + "/</station_path>");
                foreach (string file in Outputs)
                {
                    File.WriteAllText(Path.Combine(device, file), file);
                }

                // The device folder is the only argument.
                ToolRun run = TestFolder.Run(Exe, folder.Path, device);

                Assert.Equal(0, run.ExitCode);
                // The result line goes to standard error.
                Assert.Contains("Completed succesfully", run.Error);
                using (ZipFile zip = ZipFile.Read(Path.Combine(station, "DEV1.zip")))
                {
                    // The archive holds every output plus SlateDeviceInfo.xml and nothing else;
                    // order is ignored.
                    Assert.Equal(Outputs.Concat(new[] { "SlateDeviceInfo.xml" }).OrderBy(n => n), zip.EntryFileNames.OrderBy(n => n));
                    var content = new MemoryStream();
                    zip["SlateStrings_en_OEM.db"].Extract(content);
                    // The entry's content is its own file name, which shows the file was packed
                    // unchanged.
                    Assert.Equal("SlateStrings_en_OEM.db", System.Text.Encoding.ASCII.GetString(content.ToArray()));
                }
                // Each packed file is logged in SlateCompile.txt inside the device folder.
                Assert.Contains("Packing m02config.dat", File.ReadAllText(Path.Combine(device, "SlateCompile.txt")));
            }
        }

        // A device not built yet, and a built device without a station folder in its SlateDeviceInfo.xml.
        [Theory]
        [InlineData(false, "Error: No build output")]
        [InlineData(true, "Error: No station folder: SlateDeviceInfo.xml has no station_path")]
        public void PackingWithoutOutputsOrStationFails(bool built, string error)
        {
            using (var folder = new TestFolder())
            {
                string station = Directory.CreateDirectory(folder.Combine("station")).FullName;
                // Unbuilt: a station_path is given but no outputs exist. Built: only
                // SlateModReg.xml exists and there is no station_path, so each case hits a
                // different error.
                string device = MakeDevice(folder, built ? "" : "<station_path>" + station + "</station_path>");
                if (built)
                {
                    File.WriteAllText(Path.Combine(device, "SlateModReg.xml"), "<doc/>");
                }

                ToolRun run = TestFolder.Run(Exe, folder.Path, device);

                Assert.NotEqual(0, run.ExitCode);
                Assert.Contains("Completed with Errors", run.Error);
                Assert.Contains(error, File.ReadAllText(Path.Combine(device, "SlateCompile.txt")));
                // A failed pack leaves the station folder empty.
                Assert.Empty(Directory.GetFiles(station));
            }
        }
    }
}
