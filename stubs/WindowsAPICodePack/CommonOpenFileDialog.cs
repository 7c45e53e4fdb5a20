// Replaces Microsoft.WindowsAPICodePack.Dialogs (CommonOpenFileDialog, CommonFileDialogResult), the folder and file
// pickers of the Migration Tool (004), over Windows Forms' own FolderBrowserDialog and OpenFileDialog. Written from
// the callers only.
using System;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    /// <summary>How the user closed the dialog.</summary>
    public enum CommonFileDialogResult
    {
        Ok,
        Cancel
    }

    /// <summary>Picks one folder (IsFolderPicker) or one existing file.</summary>
    public class CommonOpenFileDialog : IDisposable
    {
        public bool IsFolderPicker { get; set; }

        /// <summary>The folder the dialog opens in.</summary>
        public string InitialDirectory { get; set; }

        /// <summary>The extension added to a file name typed without one.</summary>
        public string DefaultExtension { get; set; }

        /// <summary>The chosen folder or file.</summary>
        public string FileName { get; private set; }

        public CommonFileDialogResult ShowDialog()
        {
            if (IsFolderPicker)
            {
                using (FolderBrowserDialog dialog = new FolderBrowserDialog { SelectedPath = InitialDirectory ?? "" })
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        return CommonFileDialogResult.Cancel;
                    }
                    FileName = dialog.SelectedPath;
                }
            }
            else
            {
                using (OpenFileDialog dialog = new OpenFileDialog { InitialDirectory = InitialDirectory ?? "", DefaultExt = DefaultExtension ?? "" })
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        return CommonFileDialogResult.Cancel;
                    }
                    FileName = dialog.FileName;
                }
            }
            return CommonFileDialogResult.Ok;
        }

        public void Dispose()
        {
        }
    }
}
