/*
 * Declares a window manager for opening, modally showing and closing windows, file open and save
 * dialogs, and message dialogs whose kind comes from DialogTypes.
 */
using System.Windows;

namespace Honeywell.SLATE.Common.WPF.Service
{
    public enum DialogTypes
    {
        Info,
        Warning,
        Error,
        Question,
        YesNo,
        NoButton,
        Information
    }

    //We pass the messages directly through instead of through an enum
    public interface IWindowManager
    {
        void ShowNewWindow(object window);
        void ShowModalWindow(object window, object owner);
        void CloseWindow(object window);
        string ShowOpenFileDialog(string filter);
        string ShowSaveFileDialog(string title, string filter, string fileName);
        MessageBoxResult ShowDialog(DialogTypes dialogTypes, string message);
        string[] ShowOpenFilesDialog(string filter);
    }
}
