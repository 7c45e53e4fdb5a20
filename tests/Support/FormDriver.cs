using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using FarPoint.Win.Spread;
using Xunit;

namespace Tests.Support
{
    /// <summary>
    /// Drives the Network Visibility programs' forms (both versions) in this process: their handlers and grids, the
    /// load timers and splash screen, and the modal windows they open.
    /// </summary>
    public static class FormDriver
    {
        // Shows a dialog and lets its load timer fill the grid.
        public static T Open<T>(T form) where T : Form
        {
            form.Show();
            return Loaded(form);
        }

        // Waits until a shown dialog's load timer has filled the grid and the splash screen shown meanwhile has closed.
        public static T Loaded<T>(T form) where T : Form
        {
            Pump(() => Sheet(form).RowCount > 0 && !((System.Windows.Forms.Timer)Field(form, "timer1")).Enabled);
            Pump(() => !Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "fSplash"));
            return form;
        }

        public static void Pump(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(30), "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Starts the program as a process in the folder and checks that its main window loads (its Load deletes the
        /// legacy SlateNetworkVisibilityBACnet.xml of the device folder, not the one of the working folder) and stays up.
        /// </summary>
        public static void StartsAndStays(string folder, string device, string arguments)
        {
            string marker = System.IO.Path.Combine(device, "SlateNetworkVisibilityBACnet.xml");
            string kept = System.IO.Path.Combine(folder, "SlateNetworkVisibilityBACnet.xml");
            System.IO.File.WriteAllText(marker, "<doc/>");
            System.IO.File.WriteAllText(kept, "<doc/>");
            var info = new ProcessStartInfo("mono", arguments)
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardError = true
            };
            using (Process process = Process.Start(info))
            {
                Pump(() => !System.IO.File.Exists(marker) || !System.IO.File.Exists(kept) || process.HasExited);
                Thread.Sleep(2000);
                bool running = !process.HasExited;
                if (running)
                {
                    process.Kill();
                }
                Assert.True(running, process.StandardError.ReadToEnd());
                Assert.True(System.IO.File.Exists(kept));
            }
        }

        public static object Field(object form, string name)
        {
            return form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
        }

        public static SheetView Sheet(Form form)
        {
            return ((FpSpread)Field(form, "MainGrid")).Sheets[0];
        }

        // Calls one of the form's event handlers, as its control does.
        public static void Handle(Form form, string handler, EventArgs args = null)
        {
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, args ?? EventArgs.Empty });
        }

        // A click on a cell, as the user gives before typing into it.
        public static void ClickCell(Form form, int row, int column)
        {
            form.GetType().GetMethod("MainGrid_CellClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, new CellClickEventArgs(row, column, false) });
        }

        public static void Check(Form form, string checkBox, bool value)
        {
            ((CheckBox)Field(form, checkBox)).Checked = value;
        }

        public static string Column(Form form, int column)
        {
            SheetView sheet = Sheet(form);
            return string.Join(",", Enumerable.Range(0, sheet.RowCount).Select(r => sheet.Cells[r, column].Text));
        }

        /// <summary>
        /// Runs an action that opens modal windows: each message box is answered (its text collected), each other new
        /// window is given to the dialog action.
        /// </summary>
        public static List<string> WithModals(Action action, DialogResult answer, Action<Form> dialog = null)
        {
            var messages = new List<string>();
            var seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !seen.Contains(f)).ToList())
                {
                    seen.Add(form);
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        messages.Add((string)Field(form, "msgbox_text"));
                        form.DialogResult = answer;
                    }
                    else if (dialog != null)
                    {
                        // Later, outside this tick, so that the timer answers the message boxes the dialog opens.
                        form.BeginInvoke(new Action(() => dialog(form)));
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
            }
            return messages;
        }

        // The given children's texts of each element of a saved file, elements split by " | ".
        public static string Objects(string path, string element, params string[] children)
        {
            return string.Join(" | ", XDocument.Load(path).Root.Elements(element).Select(o => string.Join(",", children.Select(c => o.Element(c).Value.Trim()))));
        }
    }
}
