using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Honeywell.SLATE.Common.DataTypes;
using Honeywell.SLATE.Common.Helpers;

namespace Honeywell.SLATE.Common.DataLayer
{
    /// <summary>
    /// The project list _SLATEprojects.xml: a <c>projects</c> root with one <c>project</c> element per project.
    /// </summary>
    public static class SlateProjectDataProvider
    {
        /// <summary>
        /// The projects of the file, in file order; none when there is no file.
        /// </summary>
        public static IEnumerable<SlateProject> GetSlateProjects()
        {
            if (!File.Exists(SlatePaths.SlateProjectsFilePath))
            {
                return Enumerable.Empty<SlateProject>();
            }
            XDocument document = XDocument.Parse(File.ReadAllText(SlatePaths.SlateProjectsFilePath));
            return document.Descendants("project").Select(project => new SlateProject
            {
                NiagaraProjectPath = (string)project.Element("niagara_project_path"),
                WebProject = (string)project.Element("web_project"),
                WebProjectId = (string)project.Element("web_project_id")
            }).ToList();
        }

        /// <summary>
        /// Writes the file anew from the given projects. The list is read before this returns; the file is written on
        /// a worker thread.
        /// </summary>
        public static Task SaveProjectsAsync(IEnumerable<SlateProject> projects)
        {
            var document = new XDocument(new XElement("projects", projects.Select(project => new XElement("project",
                new XElement("niagara_project_path", project.NiagaraProjectPath),
                new XElement("web_project", project.WebProject),
                new XElement("web_project_id", project.WebProjectId)))));
            return Task.Run(() => document.Save(SlatePaths.SlateProjectsFilePath));
        }
    }
}
