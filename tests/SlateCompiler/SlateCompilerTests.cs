using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Tests.Support;
using Xunit;

namespace Tests.SlateCompiler
{
    /// <summary>
    /// The device compiler (011) on the device of the moduleconfig fixture, whose safety base definition gets a status
    /// register (not a configuration register, with units and without the configuration fields).
    /// </summary>
    public class SlateCompilerTests
    {
        private static readonly string Exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Honeywell.SLATE.SlateCompiler.exe");

        private const string StatusRegister =
            "<feature><id>r1001</id><description>Flame signal</description><type>sts</type><data><register>1001</register>" +
            "<units><name>percent</name><abbreviation>%</abbreviation><category>Other</category><bacnetcode>98</bacnetcode></units></data>" +
            "<register_fields><R_Type>RT_STATUS</R_Type><R_Description>Flame desc</R_Description><R_DataType>U16</R_DataType>" +
            "<R_ValueMin>0</R_ValueMin><R_ValueMax>100</R_ValueMax><categoryName>Status</categoryName><categorySort>3</categorySort>" +
            "</register_fields></feature></data>";

        private static string MakeDevice(TestFolder folder)
        {
            string database = folder.CopyIn(TestFolder.DataPath("moduleconfig/db"), "db");
            string device = folder.CopyIn(TestFolder.DataPath("moduleconfig/dev"), "dev");
            File.WriteAllText(Path.Combine(device, "SlateDeviceInfo.xml"), File.ReadAllText(TestFolder.DataPath("moduleconfig/SlateDeviceInfo.xml"))
                .Replace("DEVICE_DIR/", device + "/").Replace("DB_DIR/", database + "/"));
            string sb = Path.Combine(database, "SB.xml");
            File.WriteAllText(sb, File.ReadAllText(sb).Replace("</data>", StatusRegister));
            return device;
        }

        private static ToolRun RunTool(string exeName, TestFolder folder, string device)
        {
            return TestFolder.Run(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exeName), folder.Path, device);
        }

        // The texts of an element's children, joined by ",".
        private static string Texts(XElement element)
        {
            return string.Join(",", element.Elements().Select(e => e.Value.Trim()));
        }

        /// <summary>
        /// The compiler's SlateModReg.xml is what the network visibility step reads: after it, the module configuration
        /// and network visibility steps succeed, the status register becomes a BACnet object and the configuration files
        /// stay those of the configuration registers only.
        /// </summary>
        [Fact]
        public void CompiledRegisterListFeedsTheNextSteps()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);

                ToolRun run = TestFolder.Run(Exe, folder.Path, device);

                Assert.Equal(0, run.ExitCode);
                Assert.Contains("Completed succesfully", run.Error);
                Assert.Equal("m1,m2", string.Join(",", XDocument.Load(Path.Combine(device, "SlateModReg.xml")).Descendants("module_number").Select(e => e.Value)));
                Assert.Equal(0, RunTool("Honeywell.SLATE.ModuleConfig.exe", folder, device).ExitCode);
                ToolRun visibility = RunTool("Honeywell.SLATE.NetworkVisibilityBuild.exe", folder, device);
                Assert.Contains("Completed succesfully", visibility.Error);
                Assert.DoesNotContain("Error:", File.ReadAllText(Path.Combine(device, "SlateCompile.txt")));
                XElement bacnetObject = XDocument.Load(Path.Combine(device, "SlateBACnetObjects.xml")).Root.Element("BACnet_object");
                Assert.Equal("11001,m1SB_Flamesignal,2,6,0,98,m1r1001", string.Join(",", new[] { "id", "name", "BACnet_type", "data_type", "flags", "units", "resource" }
                    .Select(name => bacnetObject.Element(name).Value.Trim())));
                foreach (string file in new[] { "m01config.dat", "m02config.dat" })
                {
                    Assert.Equal(File.ReadAllBytes(TestFolder.DataPath("moduleconfig/expected/" + file)), File.ReadAllBytes(Path.Combine(device, file)));
                }
            }
        }

        [Fact]
        public void CompileOfAFolderWithoutDeviceFails()
        {
            using (var folder = new TestFolder())
            {
                ToolRun run = TestFolder.Run(Exe, folder.Path, folder.Path);

                Assert.NotEqual(0, run.ExitCode);
                Assert.Contains("Completed with Errors", run.Error);
                Assert.Contains("Error: Can't Read Device Info File", File.ReadAllText(folder.Combine("SlateCompile.txt")));
                Assert.False(File.Exists(folder.Combine("SlateModReg.xml")));
            }
        }

        /// <summary>
        /// Modules keep their modules.xml order and number; categories come in the order the definition first names them;
        /// a register carries its MR_TYPE code and size (strings and safety packages their R_MaxSize), its units' BACnet
        /// code (256 without units), its range (the type's range without one), its enumeration id and count ("0" without
        /// one), and access RW for configuration registers, R for the others.
        /// </summary>
        [Fact]
        public void RegisterListRules()
        {
            using (var folder = new TestFolder())
            {
                string device = MakeDevice(folder);
                string modules = Path.Combine(device, "modules.xml");
                File.WriteAllText(modules, File.ReadAllText(modules).Replace("<number>1</number>", "<number>3</number>").Replace("<number>2</number>", "<number>1</number>"));

                Assert.Equal(0, TestFolder.Run(Exe, folder.Path, device).ExitCode);

                XElement[] moduleNodes = XDocument.Load(Path.Combine(device, "SlateModReg.xml")).Root.Elements("module").ToArray();
                Assert.Equal(new[] { "m3,SB,UUID-SB", "m1,AI card,UUID-IO" }, moduleNodes.Select(m => Texts(m.Element("module_info"))));
                Assert.Equal(new[] { "CAT_General,1", "CAT_Text,2", "Status,3" }, moduleNodes[0].Elements("category").Select(c => Texts(c.Element("category_info"))));
                Assert.Equal(9, moduleNodes[0].Descendants("register_info").Count());
                Assert.Equal(12, moduleNodes[1].Descendants("register_info").Count());
                Assert.Equal(new[]
                {
                    "r1,Label,VAR_SB:Label,Label desc,6,2,RW,0,0,256,Register,0,65535,0,0",
                    "r6,Mode,VAR_SB:Mode,Mode desc,2,2,RW,0,0,256,Register,0,0,EN_ONOFF,2",
                    "r8,Safety,VAR_SB:Safety,Safety desc,17,20,RW,0,0,256,Register,0,20,0,0",
                    "r5,Name,VAR_SB:Name,Name desc,14,10,RW,0,0,256,Register,0,10,0,0",
                    "r1001,Flame signal,VAR_SB:Flamesignal,Flame desc,6,2,R,0,0,98,Register,0,100,0,0"
                }, moduleNodes[0].Descendants("register_info").Select(Texts).Where(r => new[] { "r1,", "r5,", "r6,", "r8,", "r1001," }.Any(r.StartsWith)));
            }
        }
    }
}
