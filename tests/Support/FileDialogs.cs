using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests.Support
{
    /// <summary>
    /// Answers Mono's file dialog. It opens in the folder it last showed, which a test has deleted by then, so the
    /// dialog is taken to the file's folder first (as a click on a folder does) and given the file's name.
    /// </summary>
    public static class FileDialogs
    {
        public static void GoTo(Form dialog, string path)
        {
            Control view = All(dialog).Single(c => c.GetType().Name == "MWFFileView");
            view.GetType().GetMethod("ChangeDirectory", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { typeof(object), typeof(string) }, null)
                .Invoke(view, new object[] { null, Path.GetDirectoryName(path) });
            FileName(dialog).Text = Path.GetFileName(path);
        }

        public static ComboBox FileName(Form dialog)
        {
            return All(dialog).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
        }

        private static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }
    }
}
