/*
 * Runs the module-configuration program as a separate process against a scratch copy of the
 * moduleconfig fixture and checks the files it leaves in the device folder. MakeDevice prepares
 * the copy for every test; the test then edits a fixture file, runs the executable with the
 * scratch folder and device folder, and inspects the exit code, the error stream and the outputs.
 * Compiled .dat files are compared byte for byte with expected copies or searched for byte runs
 * with Contains. Text outputs are compared as whole strings.
 */
using System;
using System.IO;
using System.Linq;
using Tests.Support;
using Xunit;

namespace Tests.ModuleConfig
{
    /// <summary>
    /// The module-configuration build step (012) on the device of the moduleconfig fixture: the expected files are
    /// those of the older Module Configuration program's compile.
    /// </summary>
    public class ModuleConfigTests
    {
        /// <summary>
        /// The executable is expected beside the test assembly, in the application base directory.
        /// </summary>
        private static readonly string Exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Honeywell.SLATE.ModuleConfig.exe");

        /// <summary>
        /// Copies the fixture's database and device folders into the scratch folder and writes the device's
        /// SlateDeviceInfo.xml; returns the device folder.
        /// </summary>
        private static string MakeDevice(TestFolder folder)
        {
            string database = folder.CopyIn(TestFolder.DataPath("moduleconfig/db"), "db");
            string device = folder.CopyIn(TestFolder.DataPath("moduleconfig/dev"), "dev");
            // The fixture's SlateDeviceInfo.xml refers to the folders through DEVICE_DIR/ and
            // DB_DIR/ placeholders, which are replaced with the scratch paths.
            string info = File.ReadAllText(TestFolder.DataPath("moduleconfig/SlateDeviceInfo.xml"))
                .Replace("DEVICE_DIR/", device + "/").Replace("DB_DIR/", database + "/");
            File.WriteAllText(Path.Combine(device, "SlateDeviceInfo.xml"), info);
            return device;
        }

        /// <summary>
        /// Compares part against every start offset where it fully fits, and returns on the first
        /// match. An empty part matches at offset 0, and data shorter than part never matches.
        /// </summary>
        private static bool Contains(byte[] data, params byte[] part)
        {
            for (int i = 0; i + part.Length <= data.Length; i++)
            {
                if (data.Skip(i).Take(part.Length).SequenceEqual(part))
                {
                    return true;
                }
            }
            return false;
        }

        [Fact]
        public void CompilesTheFixtureDevice()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);
                // A leftover m07config.dat is planted so the last assertion can show that a
                // compile removes outputs it did not produce.
                File.WriteAllText(Path.Combine(device, "m07config.dat"), "stale");

                ToolRun run = TestFolder.Run(Exe, folder.Path, device);

                Assert.Equal(0, run.ExitCode);
                Assert.Contains("Completed succesfully", run.Error);
                // The .dat outputs are compared as raw bytes; the .txt outputs and the compile log
                // below are compared as text.
                foreach (string file in new[] { "m01config.dat", "m02config.dat" })
                {
                    Assert.Equal(File.ReadAllBytes(TestFolder.DataPath("moduleconfig/expected/" + file)), File.ReadAllBytes(Path.Combine(device, file)));
                }
                foreach (string file in new[] { "m01config.txt", "m02config.txt", "SlateCompile.txt" })
                {
                    Assert.Equal(File.ReadAllText(TestFolder.DataPath("moduleconfig/expected/" + file)), File.ReadAllText(Path.Combine(device, file)));
                }
                Assert.False(File.Exists(Path.Combine(device, "m07config.dat")));
            }
        }

        [Fact]
        public void MissingModulesXmlIsAnError()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);
                // Without modules.xml the run must fail, log an error naming the file, and leave
                // no .dat file behind.
                File.Delete(Path.Combine(device, "modules.xml"));

                ToolRun run = TestFolder.Run(Exe, folder.Path, device);

                Assert.NotEqual(0, run.ExitCode);
                Assert.Contains("Completed with Errors", run.Error);
                string log = File.ReadAllText(Path.Combine(device, "SlateCompile.txt"));
                Assert.Contains("Error: ", log);
                Assert.Contains("modules.xml", log);
                Assert.Empty(Directory.GetFiles(device, "*.dat"));
            }
        }

        /// <summary>
        /// Module 1 is little-endian and every other module big-endian, whatever its type; register 1 holds the module
        /// number; a negative S8 is its signed byte; SafetyPackage registers are left out.
        /// </summary>
        [Fact]
        public void RecordRules()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);
                string modules = Path.Combine(device, "modules.xml");
                // The Replace order matters: module 1 is renumbered to 3 first, so turning 2 into
                // 1 afterwards cannot catch the original module 1 a second time.
                File.WriteAllText(modules, File.ReadAllText(modules).Replace("<number>1</number>", "<number>3</number>").Replace("<number>2</number>", "<number>1</number>"));
                string sb = Path.Combine(folder.Path, "db", "SB.xml");
                // Appends an S8 register r9, configured to -1, to SB.xml, inside its data element.
                File.WriteAllText(sb, File.ReadAllText(sb).Replace("</data>", "<feature><id>r9</id><description>Trim</description><type>cfg</type><register_fields><R_Type>RT_CONFIG</R_Type><RT_IsVerified>True</RT_IsVerified><R_Description>t</R_Description><R_Value></R_Value><R_ValueMax></R_ValueMax><R_ValueMin></R_ValueMin><R_DataType>S8</R_DataType><R_EnumID></R_EnumID><categoryName>CAT_General</categoryName><categorySort>1</categorySort></register_fields><configuration><value>-1</value></configuration></feature></data>"));

                ToolRun run = TestFolder.Run(Exe, folder.Path, device);

                Assert.Equal(0, run.ExitCode);
                // m03config.dat is compiled from the module that was numbered 1 before the
                // renumbering above.
                byte[] safetyBase = File.ReadAllBytes(Path.Combine(device, "m03config.dat"));
                // The same offsets, 22 and 32, are checked here and in m01config.dat below, each
                // against its own expected bytes.
                Assert.Equal(new byte[] { 0x00, 0x08 }, safetyBase.Skip(22).Take(2));
                Assert.Equal(new byte[] { 0x00, 0x01, 0x00, 0x06, 0x02, 0x00, 0x00, 0x03 }, safetyBase.Skip(32).Take(8));
                // The run for register 9 ends in 0xFF, the signed byte of the -1 set in SB.xml.
                Assert.True(Contains(safetyBase, 0x00, 0x09, 0x00, 0x05, 0x01, 0x00, 0xFF));
                Assert.False(Contains(safetyBase, 0x00, 0x08, 0x00, 0x11));
                byte[] io = File.ReadAllBytes(Path.Combine(device, "m01config.dat"));
                Assert.Equal(new byte[] { 0x0C, 0x00 }, io.Skip(22).Take(2));
                Assert.Equal(new byte[] { 0x01, 0x00, 0x06, 0x00, 0x02, 0x00, 0x01, 0x00 }, io.Skip(32).Take(8));
            }
        }

        /// <summary>
        /// The saved user value (SlateModuleConfig.xml, tool version 0.24 and later) and the wire-sheet binding
        /// (modulebindings.xml with the block map) reach the compiled values; without them the defaults are compiled.
        /// </summary>
        [Theory]
        [InlineData(true, (byte)0x07, new byte[] { 0x41, 0x20, 0x00, 0x00 }, new byte[] { 0x00, 0x62 })]
        [InlineData(false, (byte)0x05, new byte[] { 0x00, 0x00, 0x00, 0x00 }, new byte[] { 0x01, 0x00 })]
        public void UserValuesAndBindingsReachTheValues(bool merged, byte registerTwo, byte[] highIn, byte[] units)
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);
                string config = Path.Combine(device, "SlateModuleConfig.xml");
                if (merged)
                {
                    // With merged, the saved config's version text 0.42 is changed to 0.24.
                    // Otherwise the saved config and the bindings file are both deleted, so only
                    // defaults can be compiled.
                    File.WriteAllText(config, File.ReadAllText(config).Replace("0.42", "0.24"));
                }
                else
                {
                    File.Delete(config);
                    File.Delete(Path.Combine(device, "modulebindings.xml"));
                }
                // The text is captured before the run so the end of the test can show that the
                // compile left the saved config unchanged.
                string configBefore = merged ? File.ReadAllText(config) : null;

                ToolRun run = TestFolder.Run(Exe, folder.Path, device);

                Assert.Equal(0, run.ExitCode);
                byte[] safetyBase = File.ReadAllBytes(Path.Combine(device, "m01config.dat"));
                // The last byte of this run is the expected value: 0x07 with the user values
                // merged, 0x05 with defaults only.
                Assert.True(Contains(safetyBase, 0x02, 0x00, 0x04, 0x00, 0x01, 0x00, registerTwo));
                byte[] io = File.ReadAllBytes(Path.Combine(device, "m02config.dat"));
                // The expected bytes from the InlineData are appended to a fixed prefix, and the
                // combined run is searched for anywhere in m02config.dat.
                Assert.True(Contains(io, new byte[] { 0x00, 0x0C, 0x00, 0x0C, 0x04, 0x00 }.Concat(highIn).ToArray()));
                Assert.True(Contains(io, new byte[] { 0x00, 0x12, 0x00, 0x06, 0x02, 0x00 }.Concat(units).ToArray()));
                if (merged)
                {
                    Assert.Equal(configBefore, File.ReadAllText(config));
                    // No .bak copy may appear beside the saved config after the run.
                    Assert.False(File.Exists(config + ".bak"));
                }
            }
        }
    }
}
