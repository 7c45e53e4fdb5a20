/*
 * Checks that the project list is read from its XML file and that saving the read entries writes a
 * file that reads back the same. The process's current directory is pointed at a scratch folder,
 * so the list file is looked up inside that folder and no real install is touched. Each project is
 * flattened to one "path|web project|id" string so that whole lists compare in one assertion.
 */
using System;
using System.IO;
using System.Linq;
using Honeywell.SLATE.Common.DataLayer;
using Tests.Support;
using Xunit;

namespace Tests.Common
{
    /// <summary>
    /// The project list C:\SLATETools\_SLATEprojects.xml, under a working folder that holds the install folder.
    /// </summary>
    public class SlateProjectDataProviderTests
    {
        [Fact]
        public void Projects_ReadAndSavedBack_KeepTheirEntries()
        {
            // The current directory is process-wide, so it is kept here and restored in the
            // finally block for the tests that run later.
            string current = Environment.CurrentDirectory;
            using (var folder = new TestFolder())
            {
                try
                {
                    Environment.CurrentDirectory = folder.Path;
                    // Before any list file exists, the provider returns an empty sequence rather
                    // than throwing.
                    Assert.Empty(SlateProjectDataProvider.GetSlateProjects());
                    string path = folder.Combine("C:\\SLATETools", "_SLATEprojects.xml");
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    File.WriteAllText(path, @"<projects><project><niagara_project_path>C:\st\A\P1.xml</niagara_project_path>" +
                        "<web_project>WA</web_project><web_project_id>A</web_project_id></project>" +
                        @"<project><niagara_project_path>C:\st\B\P2.xml</niagara_project_path><web_project /><web_project_id /></project></projects>");
                    // The second project's empty web_project and web_project_id elements show as
                    // nothing between the bars.
                    string[] expected = { @"C:\st\A\P1.xml|WA|A", @"C:\st\B\P2.xml||" };

                    var projects = SlateProjectDataProvider.GetSlateProjects().ToList();
                    Assert.Equal(expected, projects.Select(p => p.NiagaraProjectPath + "|" + p.WebProject + "|" + p.WebProjectId));

                    // Deleting the file first means the last read can only see what
                    // SaveProjectsAsync wrote.
                    File.Delete(path);
                    // Wait blocks until the asynchronous save has finished, so the read below
                    // never races the write.
                    SlateProjectDataProvider.SaveProjectsAsync(projects).Wait();

                    Assert.Equal(expected, SlateProjectDataProvider.GetSlateProjects().Select(p => p.NiagaraProjectPath + "|" + p.WebProject + "|" + p.WebProjectId));
                }
                finally
                {
                    Environment.CurrentDirectory = current;
                }
            }
        }
    }
}
