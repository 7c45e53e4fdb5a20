namespace Honeywell.SLATE.Common.DataTypes
{
    /// <summary>
    /// A <c>project</c> entry of _SLATEprojects.xml.
    /// </summary>
    public class SlateProject
    {
        public string NiagaraProjectPath { get; set; }
        public string WebProject { get; set; }
        public string WebProjectId { get; set; }
    }
}
