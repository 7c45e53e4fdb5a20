/*
 * Holds one settable language file path and has no other behaviour.
 */
namespace Honeywell.SLATE.Niagara.TextEdit.Services
{
    public class FileSelectionService
    {
        public string LanguageFilePath { get; set; }

        public FileSelectionService()
        {
        }
    }
}
