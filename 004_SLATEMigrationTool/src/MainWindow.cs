/*
 * Migrates a SLATE installation's data into the C:\SLATETools layout from a WPF window: Niagara 3
 * stations, the _SLATEprojects.xml projects file and the webEditor folder. The constructor checks
 * fixed and discovered folders to fill in the source boxes. Each Migrate button runs its work on a
 * pool thread through Task.Run, while ShowInProcess disables the buttons until the work ends.
 * Worker code reports back through SetStatus, which queues a text update, and ShowMessage, which
 * blocks until the box is closed. Stations pass through two external helper programs, projects
 * through a timestamped file backup and a pipe notice to a running SLATE Tool, and the web editor
 * through move-to-backup, copy and project-reference cleanup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Xml.Linq;

namespace SLATE_Migration_Tool
{
	public partial class MainWindow : Window
	{
		private string SLATE_TOOL_DIRECTORY = "C:\\SLATETools\\";

		private string SLATE_NIAGARA_DIRECTORY = "C:\\SLATETools\\Niagara\\";

		private string USER_DIRECTORY = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);

		/// <summary>
		/// Relative path with a leading backslash and no trailing one; it is appended straight onto
		/// a base folder, e.g. C:\SLATETools plus this gives
		/// C:\SLATETools\Niagara\Niagara-3.8.38\stations.
		/// </summary>
		private string N3_STATIONS_DIRECTORY = "\\Niagara\\Niagara-3.8.38\\stations";

		/// <summary>
		/// Absolute stations folder under the user profile; it is both the default shown
		/// destination and the fixed target that MigrateStations writes to.
		/// </summary>
		private string N4_STATIONS_DIRECTORY = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "\\Niagara4.10\\tridium\\stations";

		private string DESKTOP_DIRECTORY = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

		/// <summary>
		/// Prompt text that also marks "nothing chosen yet": handlers compare the text boxes to it
		/// with Equals, and SelectDirectory tests for the "Please" prefix instead.
		/// </summary>
		private string SELECT_SOURCE_DIRECTORY = "Please choose source folder";

		private string SELECT_SOURCE_FILE = "Please choose source XML file";

		private string DEFAULT_STATUS = "Ready";

		/// <summary>
		/// The same file name is expected in the source folder and written to SLATE_TOOL_DIRECTORY,
		/// so source and target differ only in their folder.
		/// </summary>
		private string PROJECTS_XML = "_SLATEprojects.xml";

		private string WEB_EDITOR_DIRECTORY = "webEditor";

		public MainWindow()
		{
			InitializeComponent();
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			// Without C:\SLATETools\Niagara the app asks to shut down; Shutdown is queued on the
			// dispatcher, so the rest of the constructor still runs.
			if (!Directory.Exists(SLATE_NIAGARA_DIRECTORY))
			{
				ShowMessage("SLATE Tool istallation was not found! Cannot continue - exiting.", "Error");
				Application.Current.Shutdown();
			}
			destinationStationsPath.Text = N4_STATIONS_DIRECTORY;
			// Candidates are tried in list order and the first hit wins for each text box, so
			// these four fixed places take precedence over folders found by the scans below.
			List<string> candidateDirectories = new List<string>
			{
				DESKTOP_DIRECTORY + "\\SLATETools",
				USER_DIRECTORY + "\\Documents\\SLATETools",
				USER_DIRECTORY + "\\Downloads\\SLATETools",
				"C:\\Temp\\SlateTools"
			};
			foreach (string directory in Directory.GetDirectories("C:\\", "*", SearchOption.TopDirectoryOnly))
			{
				// Adds top-level folders like C:\SLATETools_old or C:\SLATETools 2, but not ones
				// ending in "Tools" such as C:\SLATETools itself, which is covered by the default
				// path below.
				if (directory.Contains("SLATETools") && !directory.EndsWith("Tools"))
				{
					candidateDirectories.Add(directory);
				}
			}
			foreach (string directory in Directory.GetDirectories(DESKTOP_DIRECTORY, "*", SearchOption.TopDirectoryOnly))
			{
				if (directory.Contains("SLATETools") && !directory.EndsWith("Tools"))
				{
					candidateDirectories.Add(directory);
				}
			}
			sourceStationsPath.Text = SELECT_SOURCE_DIRECTORY;
			if (!Directory.Exists(sourceStationsPath.Text))
			{
				foreach (string candidate in candidateDirectories)
				{
					if (Directory.Exists(candidate + N3_STATIONS_DIRECTORY))
					{
						sourceStationsPath.Text = candidate + N3_STATIONS_DIRECTORY;
						break;
					}
				}
				// Used only when no candidate holds Niagara 3 stations: falls back to
				// C:\SLATETools\Niagara\Niagara-3.8.38\stations, and keeps the prompt text if that
				// folder is missing too.
				if (sourceStationsPath.Text.Equals(SELECT_SOURCE_DIRECTORY))
				{
					string defaultStationsPath = SLATE_TOOL_DIRECTORY.TrimEnd('\\') + N3_STATIONS_DIRECTORY;
					if (Directory.Exists(defaultStationsPath))
					{
						sourceStationsPath.Text = defaultStationsPath;
					}
				}
			}
			// A bare folder is enough here; the full check for stations, webEditor and projects
			// file happens only when the user picks a folder in SelectSlateToolDirectory.
			sourceAll.Text = SELECT_SOURCE_DIRECTORY;
			foreach (string candidate in candidateDirectories)
			{
				if (Directory.Exists(candidate))
				{
					sourceAll.Text = candidate;
					break;
				}
			}
			sourceProjects.Text = SELECT_SOURCE_FILE;
			foreach (string candidate in candidateDirectories)
			{
				if (File.Exists(Path.Combine(candidate, PROJECTS_XML)))
				{
					sourceProjects.Text = Path.Combine(candidate, PROJECTS_XML);
					break;
				}
			}
			sourceWebEditor.Text = SELECT_SOURCE_DIRECTORY;
			foreach (string candidate in candidateDirectories)
			{
				if (Directory.Exists(Path.Combine(candidate, WEB_EDITOR_DIRECTORY)))
				{
					sourceWebEditor.Text = Path.Combine(candidate, WEB_EDITOR_DIRECTORY);
					break;
				}
			}
		}

		private bool IsNiagaraRunning()
		{
			bool isRunning = false;
			// Looks only at processes named wb or wb_w, and counts one as the SLATE AX Tool only
			// if its main window title matches exactly.
			foreach (Process process in Process.GetProcessesByName("wb").Concat(Process.GetProcessesByName("wb_w")).ToArray())
			{
				if (process.MainWindowTitle.Equals("Honeywell SLATE Tool"))
				{
					isRunning = true;
					break;
				}
			}
			return isRunning;
		}

		private void SelectDirectory(object sender, RoutedEventArgs e)
		{
			using (CommonOpenFileDialog dialog = new CommonOpenFileDialog())
			{
				dialog.IsFolderPicker = true;
				if (sender == stationSourceButton)
				{
					// While the box still shows the prompt, the dialog opens in the SLATE Niagara
					// folder; otherwise it opens in the folder currently shown.
					dialog.InitialDirectory = sourceStationsPath.Text.StartsWith("Please") ? SLATE_NIAGARA_DIRECTORY : sourceStationsPath.Text;
				}
				if (dialog.ShowDialog() == CommonFileDialogResult.Ok && sender == stationSourceButton)
				{
					sourceStationsPath.Text = dialog.FileName;
				}
			}
		}

		/// <summary>
		/// With isParent true, each direct subfolder is checked for config.bog in its own top
		/// level, and the first hit returns true; e.g. stations\Site1\config.bog is found. With
		/// isParent false the loop changes nothing and only sourcePath itself is checked. Either
		/// way, config.bog directly in sourcePath also counts.
		/// </summary>
		private bool IsStationDirectory(string sourcePath, bool isParent)
		{
			bool found = false;
			foreach (string subDirectory in Directory.EnumerateDirectories(sourcePath))
			{
				if (isParent)
				{
					found = IsStationDirectory(subDirectory, false);
				}
				if (found)
				{
					return true;
				}
			}
			return Directory.GetFiles(sourcePath, "config.bog", SearchOption.TopDirectoryOnly).Length != 0;
		}

		private static string GetLinesWithError(string output)
		{
			// Splits only on Environment.NewLine, so text with bare "\n" endings stays one line;
			// matching lines are trimmed and joined with a newline after each.
			string[] lines = output.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
			string result = "";
			foreach (string line in lines)
			{
				if (line.Contains("Exception") || line.Contains("Error"))
				{
					result = result + line.Trim() + Environment.NewLine;
				}
			}
			return result;
		}

		private async void MigrateStations(object sender, RoutedEventArgs e)
		{
			if (sourceStationsPath.Text.Equals(SELECT_SOURCE_DIRECTORY))
			{
				ShowMessage("Please choose a source directory first.", "Alert");
				return;
			}
			string sourcePath = sourceStationsPath.Text;
			// Stays false when the SLATE AX Tool is running or the migration fails, so the success
			// box appears only after a full run that returned true.
			bool succeeded = false;
			ShowInProcess(true);
			await Task.Run(() =>
			{
				SetStatus("Checking if SLATE AX Tool is running");
				if (IsNiagaraRunning())
				{
					ShowMessage("Please close the SLATE AX Tool first.", "Alert");
					return;
				}
				succeeded = MigrateStations(sourcePath);
			});
			ShowInProcess(false);
			SetStatus(DEFAULT_STATUS);
			if (succeeded)
			{
				ShowMessage("Station migration completed.", "Information");
			}
		}

		/// <summary>
		/// Runs on a worker thread. ExportDevices.exe exports the source stations into
		/// C:\SLATETools\N3backup\StationsExport, then RestoreBackup.exe restores them from there
		/// into the Niagara 4 stations folder. Returns true only when the import reports no errors
		/// and no "already exists". Every other outcome shows its own message and returns false.
		/// </summary>
		private bool MigrateStations(string sourcePath)
		{
			try
			{
				Thread.Sleep(10);
				string targetPath = N4_STATIONS_DIRECTORY;
				string exportTool = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SupportFiles\\ExportDevices.exe");
				string restoreTool = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SupportFiles\\RestoreBackup.exe");
				// Only the export tool's presence is checked up front; a missing restore tool
				// surfaces as an exception from Process.Start, which the inner catch reports.
				if (!File.Exists(exportTool))
				{
					ShowMessage("File was not found!\n\n" + exportTool, "Error");
					return false;
				}
				string exportDirectory = SLATE_TOOL_DIRECTORY + "N3backup\\StationsExport";
				string templatePath = exportDirectory + "\\StationTemplate.zip";
				// Any AXdata left from an earlier export is removed before each run, and the
				// embedded template zip is written again, replacing the file from the previous
				// run.
				if (Directory.Exists(exportDirectory + "\\AXdata"))
				{
					Directory.Delete(exportDirectory + "\\AXdata", true);
				}
				Directory.CreateDirectory(exportDirectory);
				File.WriteAllBytes(templatePath, SLATE_Migration_Tool.Properties.Resources.StationTemplate);
				// The export folder and template are prepared before this check, so they exist
				// even when no station is found.
				if (!IsStationDirectory(sourcePath, true))
				{
					ShowMessage("No station found!", "Information");
					return false;
				}
				if (!Directory.Exists(targetPath))
				{
					Directory.CreateDirectory(targetPath);
				}
				Argument arguments = new Argument(exportDirectory).Add(sourcePath);
				bool importFailed = false;
				try
				{
					Process process = new Process();
					ProcessStartInfo startInfo = new ProcessStartInfo
					{
						FileName = exportTool,
						Arguments = arguments.Value,
						UseShellExecute = false,
						RedirectStandardOutput = true,
						RedirectStandardInput = true,
						CreateNoWindow = true
					};
					process.StartInfo = startInfo;
					process.Start();
					// Closing the redirected input gives the export tool end-of-input at once, so
					// it cannot block waiting on the console.
					process.StandardInput.Close();
					string output = "";
					string line;
					DirectoryInfo installationDirectory;
					while ((line = process.StandardOutput.ReadLine()) != null)
					{
						// This message means a station is still running. The export is abandoned:
						// its remaining output is read until the process exits, and it is released.
						if (line.Contains("Please stop the station and try again."))
						{
							ShowMessage(line.Replace("Exception caught:", "").Trim(), "Warning");
							SetStatus(DEFAULT_STATUS);
							process.StandardOutput.ReadToEnd();
							process.WaitForExit();
							process.Dispose();
							return false;
						}
						// Lines are joined without separators, so the error checks below are plain
						// substring tests over the whole output; each line also shows in the
						// status bar.
						output += line;
						SetStatus(line);
					}
					process.WaitForExit();
					// Export errors only inform the user; the import still runs on whatever was
					// exported.
					if (output.Contains("Exception") || output.Contains("Error"))
					{
						string missingFiles = "";
						if (output.Contains("Could not find a part of the path"))
						{
							missingFiles = "Some devices are missing their files.\n\n";
						}
						ShowMessage(string.Format("Export of stations completed with error(s).\n\n{0}For more information see the log file:\n{1}\\exportlog.txt", missingFiles, exportDirectory), "Information");
					}
					arguments = new Argument(exportDirectory).Add(targetPath);
					// Walks two levels up from the stations folder; e.g.
					// C:\SLATETools\Niagara\Niagara-3.8.38\stations gives C:\SLATETools\Niagara.
					// Only when that folder is named "Niagara" does the restore tool also get its
					// path and SLATE_NIAGARA_DIRECTORY.
					installationDirectory = Directory.GetParent(sourcePath).Parent;
					if (installationDirectory.Name.Equals("Niagara"))
					{
						arguments.Add(installationDirectory.FullName).Add(SLATE_NIAGARA_DIRECTORY);
					}
					output = "";
					process = new Process();
					startInfo = new ProcessStartInfo
					{
						FileName = restoreTool,
						Arguments = arguments.Value,
						UseShellExecute = false,
						RedirectStandardOutput = true,
						RedirectStandardInput = true,
						CreateNoWindow = true
					};
					process.StartInfo = startInfo;
					process.Start();
					while ((line = process.StandardOutput.ReadLine()) != null)
					{
						output += line;
						SetStatus(line);
					}
					process.WaitForExit();
					if (output.Contains("Exception") || output.Contains("Error"))
					{
						ShowMessage(string.Format("Import of stations completed with error(s).\n\nFor more information see the log file:\n{0}\\importlog.txt", exportDirectory), "Information");
						importFailed = true;
					}
					if (!importFailed)
					{
						// When items already exist, the user gets the completion box here and
						// false is returned, so the click handler does not show a second
						// "completed" box.
						if (output.Contains("already exists"))
						{
							ShowMessage(string.Format("Station migration completed.\n\nSome stations or devices already exists in:\n{0}\n\nFor more information see the log file:\n{1}\\importlog.txt", targetPath, exportDirectory), "Information");
							return false;
						}
						return true;
					}
				}
				catch (Exception ex)
				{
					ShowMessage("Error while processing: " + ex.Message + "\n\n" + ex.StackTrace, "Error");
				}
			}
			catch (Exception ex)
			{
				ShowMessage(ex.Message, "Error");
			}
			// Reached after any exception or an import with errors; both have already shown a
			// message.
			return false;
		}

		private string AddQuotes(string text)
		{
			return "\"" + text + "\"";
		}

		private void SetStatus(string text)
		{
			// Any text containing "---" is dropped, so the previous status stays on screen.
			if (text.Contains("---"))
			{
				return;
			}
			// BeginInvoke queues the update at background priority and returns at once, so worker
			// threads can stream tool output here without waiting for the UI.
			Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
			{
				status.Text = "Status: " + text.Trim();
			}));
		}

		private void ShowMessage(string message, string caption = "Information")
		{
			MessageBoxImage image = MessageBoxImage.None;
			// Caption matching ignores case; a caption other than the four listed shows no icon.
			switch (caption.ToLower())
			{
			case "information":
				image = MessageBoxImage.Asterisk;
				break;
			case "error":
				image = MessageBoxImage.Hand;
				break;
			case "warning":
			case "alert":
				image = MessageBoxImage.Exclamation;
				break;
			}
			// Invoke blocks the caller until the box is closed, so a worker thread pauses at each
			// message and the order of boxes follows the order of calls.
			Application.Current.Dispatcher.Invoke(new Action(() =>
			{
				MessageBox.Show(this, message, caption, MessageBoxButton.OK, image);
			}));
		}

		private void SelectSlateToolDirectory(object sender, RoutedEventArgs e)
		{
			using (CommonOpenFileDialog dialog = new CommonOpenFileDialog())
			{
				dialog.IsFolderPicker = true;
				if (sender == sourceAllButton)
				{
					dialog.InitialDirectory = sourceAll.Text.Equals(SELECT_SOURCE_DIRECTORY) ? DESKTOP_DIRECTORY : sourceAll.Text;
				}
				if (dialog.ShowDialog() == CommonFileDialogResult.Ok && sender == sourceAllButton)
				{
					bool isComplete = true;
					// A folder is accepted only if it holds the Niagara 3 stations path, a
					// webEditor folder and the projects file; otherwise the box keeps its old
					// text.
					if (!Directory.Exists(dialog.FileName + N3_STATIONS_DIRECTORY))
					{
						isComplete = false;
					}
					else if (!Directory.Exists(Path.Combine(dialog.FileName, WEB_EDITOR_DIRECTORY)))
					{
						isComplete = false;
					}
					else if (!File.Exists(Path.Combine(dialog.FileName, PROJECTS_XML)))
					{
						isComplete = false;
					}
					if (isComplete)
					{
						sourceAll.Text = dialog.FileName;
						return;
					}
					ShowMessage("Selected folder does not conntain all files needed for the migration.", "Information");
				}
			}
		}

		private void ShowInProcess(bool inProcess)
		{
			// Dispatched with Invoke so workers can call it too; all four Migrate buttons are
			// switched together, so only one migration runs at a time from this window.
			Button[] buttons = new Button[] { migrateAllButton, migrateStationsButton, migrateProjectsButton, migrateWebEditorButton };
			Application.Current.Dispatcher.Invoke(new Action(() =>
			{
				foreach (Button button in buttons)
				{
					button.IsEnabled = !inProcess;
					button.Content = inProcess ? "Please wait..." : "Migrate";
				}
				Mouse.OverrideCursor = inProcess ? Cursors.Wait : Cursors.Arrow;
			}));
		}

		private async void MigrateAll(object sender, RoutedEventArgs e)
		{
			string sourcePath = sourceAll.Text;
			ShowInProcess(true);
			// The web editor question is asked before any work begins, so the user is not prompted
			// midway. Projects, stations and web editor then run in that order. Their return
			// values are not checked, so the final box appears whenever the SLATE AX Tool is not
			// running.
			await Task.Run(() =>
			{
				SetStatus("Checking if SLATE AX Tool is running");
				if (IsNiagaraRunning())
				{
					ShowMessage("Please close the SLATE AX Tool first.", "Alert");
					return;
				}
				SetStatus("Checking the Web Editor");
				// Checks the existing target folder, C:\SLATETools\webEditor, not the source.
				bool migrateWebEditor = IsWebEditorMigrationAllowed(Path.Combine(SLATE_TOOL_DIRECTORY, WEB_EDITOR_DIRECTORY));
				MigrateProjects(Path.Combine(sourcePath, PROJECTS_XML));
				MigrateStations(sourcePath + N3_STATIONS_DIRECTORY);
				if (migrateWebEditor)
				{
					MigrateWebEditorFiles(Path.Combine(sourcePath, WEB_EDITOR_DIRECTORY), Path.Combine(SLATE_TOOL_DIRECTORY, WEB_EDITOR_DIRECTORY));
				}
				ShowMessage("Migration completed.", "Information");
			});
			ShowInProcess(false);
			SetStatus(DEFAULT_STATUS);
		}

		private void SelectProjectXmlFile(object sender, RoutedEventArgs e)
		{
			using (CommonOpenFileDialog dialog = new CommonOpenFileDialog())
			{
				dialog.DefaultExtension = "xml";
				if (sender == sourceProjectXmlButton)
				{
					dialog.InitialDirectory = sourceProjects.Text.Equals(SELECT_SOURCE_FILE) ? DESKTOP_DIRECTORY : Path.GetDirectoryName(sourceProjects.Text);
				}
				if (dialog.ShowDialog() == CommonFileDialogResult.Ok && sender == sourceProjectXmlButton)
				{
					// The chosen file must exist and its name must end with _SLATEprojects.xml,
					// compared without case; otherwise the box keeps its previous path.
					if (File.Exists(dialog.FileName) && dialog.FileName.ToLower().EndsWith(PROJECTS_XML.ToLower()))
					{
						sourceProjects.Text = dialog.FileName;
						return;
					}
					ShowMessage("Selected file is not " + PROJECTS_XML, "Alert");
				}
			}
		}

		private async void MigrateProjects(object sender, RoutedEventArgs e)
		{
			string path = sourceProjects.Text;
			ShowInProcess(true);
			bool result = false;
			await Task.Run(() =>
			{
				result = MigrateProjects(path);
			});
			// The success box appears only when the source file existed; a missing source shows
			// nothing.
			if (result)
			{
				ShowMessage("Projects file " + PROJECTS_XML + " was migrated.", "Information");
			}
			ShowInProcess(false);
		}

		private bool MigrateProjects(string sourcePath)
		{
			if (!File.Exists(sourcePath))
			{
				return false;
			}
			string targetPath = Path.Combine(SLATE_TOOL_DIRECTORY, PROJECTS_XML);
			// Before the target is overwritten, the current projects file is copied beside itself
			// with a timestamp, e.g. C:\SLATETools\_SLATEprojects.xml becomes
			// C:\SLATETools\_SLATEprojects.yyyy-MM-dd_HH-mm-ss.xml. Copy returns without doing
			// anything when no target exists yet, so a first migration makes no backup. A missing
			// source migrates nothing and returns false. Replace
			// acts on every ".xml" in the path, not only the extension.
			Copy(targetPath, targetPath.Replace(".xml", ".") + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".xml", true);
			Copy(sourcePath, targetPath, true);
			UpdateProjectList();
			SetStatus(DEFAULT_STATUS);
			return true;
		}

		/// <summary>
		/// Each process whose window title starts with "SLATE Tool - Version 3" gets an "update"
		/// sent over the local pipe projectListPipe. If the pipe does not connect within one
		/// second, the user is told to restart the SLATE Tool instead.
		/// </summary>
		private void UpdateProjectList()
		{
			SetStatus("Checking if the SLATE Tool needs to be updated.");
			foreach (Process process in Process.GetProcesses())
			{
				if (!string.IsNullOrEmpty(process.MainWindowTitle) && process.MainWindowTitle.StartsWith("SLATE Tool - Version 3"))
				{
					try
					{
						NamedPipeClientStream pipe = new NamedPipeClientStream("projectListPipe");
						pipe.Connect(1000);
						StreamWriter writer = new StreamWriter(pipe);
						writer.Write("update");
						writer.Flush();
						pipe.Close();
					}
					catch
					{
						ShowMessage("SLATE Tool is running.\n\nTo update the project list close and reopen the SLATE Tool.", "Information");
					}
				}
			}
			SetStatus(DEFAULT_STATUS);
		}

		private void SelectWebEditorDirectory(object sender, RoutedEventArgs e)
		{
			using (CommonOpenFileDialog dialog = new CommonOpenFileDialog())
			{
				dialog.IsFolderPicker = true;
				if (sender == sourceWebEditorButton)
				{
					dialog.InitialDirectory = sourceWebEditor.Text.Equals(SELECT_SOURCE_DIRECTORY) ? DESKTOP_DIRECTORY : sourceWebEditor.Text;
				}
				if (dialog.ShowDialog() == CommonFileDialogResult.Ok && sender == sourceWebEditorButton)
				{
					// A folder counts as a Web Editor only if localserver.war lies directly inside
					// it.
					if (File.Exists(dialog.FileName + "\\localserver.war"))
					{
						sourceWebEditor.Text = dialog.FileName;
						return;
					}
					ShowMessage("Selected folder does not contain the Web Editor.", "Information");
				}
			}
		}

		private async void MigrateWebEditor(object sender, RoutedEventArgs e)
		{
			ShowInProcess(true);
			try
			{
				bool result = false;
				string sourcePath = sourceWebEditor.Text;
				string targetPath = SLATE_TOOL_DIRECTORY + WEB_EDITOR_DIRECTORY;
				// The projects file is looked for beside the chosen folder; e.g.
				// D:\SLATETools\webEditor gives D:\SLATETools\_SLATEprojects.xml, which is
				// migrated first when present.
				string projectXmlPath = Path.Combine(Path.GetDirectoryName(sourcePath), PROJECTS_XML);
				// This runs on the UI thread before the worker starts, so the replace question
				// appears while the window is still usable; declining re-enables the buttons and
				// stops.
				if (!IsWebEditorMigrationAllowed(targetPath))
				{
					ShowInProcess(false);
					return;
				}
				await Task.Run(() =>
				{
					if (File.Exists(projectXmlPath))
					{
						MigrateProjects(projectXmlPath);
					}
					result = MigrateWebEditorFiles(sourcePath, targetPath);
				});
				// A partial copy by a user who is not an administrator offers a restart with
				// elevation; an administrator only gets the "not all files" notice.
				if (!result && !IsUserAdministrator())
				{
					Application.Current.Dispatcher.Invoke(new Action(() =>
					{
						if (MessageBox.Show(this, "Could not migrate all Web Editor files.\n\nDo you want to run the Migration Tool as administrator?", "Question", MessageBoxButton.YesNoCancel, MessageBoxImage.Question) == MessageBoxResult.Yes)
						{
							RunAsAdministrator();
						}
					}));
				}
				else if (!result)
				{
					ShowMessage("Migration completed.\n\nNot all files could be migrated.", "Information");
				}
				else
				{
					ShowMessage("Web Editor was migrated.", "Information");
				}
			}
			catch (Exception ex)
			{
				ShowMessage("Error occured: " + ex.Message, "Error");
			}
			ShowInProcess(false);
		}

		private bool IsWebEditorMigrationAllowed(string targetPath)
		{
			if (!Directory.Exists(targetPath))
			{
				return true;
			}
			MessageBoxResult result;
			// Subfolders of any kind count, including earlier backups; files are counted at every
			// depth, except ones named localserver.war or start.bat. So a target with only those
			// two files and no subfolders is replaced without asking.
			int directoryCount = Directory.GetDirectories(targetPath).Length;
			int fileCount = Directory.GetFiles(targetPath, "*.*", SearchOption.AllDirectories)
				.Where(file => Path.GetFileName(file) != "localserver.war" && Path.GetFileName(file) != "start.bat")
				.Count();
			if (directoryCount > 0 || fileCount > 0)
			{
				// No is preset so the answer stays negative if the dispatched box does not set it;
				// Invoke lets this run from MigrateAll's worker thread.
				result = MessageBoxResult.No;
				Application.Current.Dispatcher.Invoke(new Action(() =>
				{
					result = MessageBox.Show(this, "Do you want to replace the existing Web Editor files?\nYour existing files will be backed up.", "Question", MessageBoxButton.YesNo, MessageBoxImage.Question);
				}));
				if (result != MessageBoxResult.Yes)
				{
					return false;
				}
			}
			return true;
		}

		private void RunAsAdministrator()
		{
			ProcessStartInfo startInfo = new ProcessStartInfo();
			startInfo.UseShellExecute = true;
			startInfo.WorkingDirectory = Environment.CurrentDirectory;
			// Starts this program again through the shell with the "runas" verb, which asks
			// Windows for elevation.
			startInfo.FileName = Assembly.GetEntryAssembly().CodeBase;
			startInfo.Verb = "runas";
			try
			{
				Process.Start(startInfo);
			}
			catch
			{
				ShowMessage("This application requires elevated credentials in order to operate correctly!", "Information");
			}
			// The current instance exits with code 1 in every case, whether the elevated copy
			// started or the message above was shown.
			Environment.Exit(1);
		}

		public bool IsUserAdministrator()
		{
			try
			{
				// Any failure while reading the current identity counts as not an administrator.
				return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Moves the current web editor content (sourcePath) into a new backup folder inside it
		/// (targetPath). Returns true when some file could not be backed up, which stops
		/// MigrateWebEditorFiles from copying. A missing web editor folder is created empty and
		/// reported as no errors.
		/// </summary>
		private bool BackupWebEditorDirectory(string sourcePath, string targetPath)
		{
			bool hasErrors = false;
			bool targetExists = Directory.Exists(targetPath);
			if (!Directory.Exists(sourcePath) && Directory.Exists(SLATE_TOOL_DIRECTORY))
			{
				Directory.CreateDirectory(sourcePath);
				return false;
			}
			foreach (string directory in Directory.GetDirectories(sourcePath, "*", SearchOption.AllDirectories))
			{
				// Earlier backup_ folders are not copied into the new backup. Their tree is
				// mirrored first, with attributes, because File.Move needs the destination folder
				// to exist; e.g. webEditor\css becomes webEditor\backup_<timestamp>\css.
				if (!directory.Contains("\\backup_"))
				{
					string backupDirectory = directory.Replace(sourcePath, targetPath);
					Directory.CreateDirectory(backupDirectory);
					DirectoryInfo sourceInfo = new DirectoryInfo(directory);
					DirectoryInfo backupInfo = new DirectoryInfo(backupDirectory);
					backupInfo.Attributes = sourceInfo.Attributes;
				}
			}
			foreach (string file in Directory.GetFiles(sourcePath, "*.*", SearchOption.AllDirectories))
			{
				try
				{
					if (!targetExists)
					{
						Directory.CreateDirectory(targetPath);
					}
					if (file.Contains("\\backup_"))
					{
						continue;
					}
					string backupFile = file.Replace(sourcePath, targetPath);
					// localserver.war is copied and stays in place, while every other file is
					// moved out; top-level files are moved too, so only localserver.war remains at
					// the root.
					if (file.EndsWith("\\localserver.war"))
					{
						Copy(file, backupFile, true);
					}
					else
					{
						File.Move(file, backupFile);
					}
				}
				catch
				{
					hasErrors = true;
				}
			}
			// Only top-level subfolders are deleted, since deleting one removes its contents. Any
			// folder whose name contains "backup" is kept, including the new backup and all older
			// ones.
			foreach (string directory in Directory.GetDirectories(sourcePath))
			{
				if (!directory.Contains("backup"))
				{
					Directory.Delete(directory, true);
				}
			}
			return hasErrors;
		}

		private bool MigrateWebEditorFiles(string sourcePath, string targetPath)
		{
			SetStatus("Migrating Web Editor");
			Thread.Sleep(1000);
			// The backup folder sits inside the target and is named to the second; e.g.
			// C:\SLATETools\webEditor\backup_<yyyy-MM-dd_HH-mm-ss>.
			string backupPath = targetPath + "\\backup_" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss");
			// The existing files must be moved out before the copy. The backup's _settings.xml is
			// compared afterwards with the new one, so this order cannot change. Nothing is copied
			// when some files could not be backed up.
			bool hasErrors = BackupWebEditorDirectory(targetPath, backupPath) || CopyDirectory(sourcePath, targetPath);
			// Runs even when the copy was skipped, and does nothing unless the projects file, the
			// new settings and the backup's settings all exist.
			RemoveProjectReferences(backupPath);
			SetStatus(DEFAULT_STATUS);
			// True only when both the backup and the copy reported no failed file.
			return !hasErrors;
		}

		private void RemoveProjectReferences(string backupPath)
		{
			string projectsPath = Path.Combine(SLATE_TOOL_DIRECTORY, PROJECTS_XML);
			string settingsPath = Path.Combine(SLATE_TOOL_DIRECTORY, WEB_EDITOR_DIRECTORY, "_settings.xml");
			// backupPath is absolute, so Path.Combine drops the earlier parts and this resolves to
			// backupPath\_settings.xml.
			string backupSettingsPath = Path.Combine(SLATE_TOOL_DIRECTORY, WEB_EDITOR_DIRECTORY, backupPath, "_settings.xml");
			if (!File.Exists(projectsPath) || !File.Exists(settingsPath) || !File.Exists(backupSettingsPath))
			{
				return;
			}
			XDocument projects = XDocument.Load(projectsPath);
			XDocument settings = XDocument.Load(settingsPath);
			XDocument backupSettings = XDocument.Load(backupSettingsPath);
			IEnumerable<string> currentWebProjects = settings.Descendants("project").Select(project => project.Value);
			// Finds project ids listed in the old settings but gone from the new ones. For
			// example, if the backup lists A and B and the new file lists B, only A is processed:
			// every project whose web_project_id is A has its web_project and web_project_id
			// elements emptied.
			foreach (string webProjectId in backupSettings.Descendants("project").Select(project => project.Value).Except(currentWebProjects))
			{
				foreach (XElement project in projects.Descendants("project").Where(project => project.Element("web_project_id")?.Value == webProjectId))
				{
					project.Descendants()
						.Where(element => element.Name.LocalName.Equals("web_project") || element.Name.LocalName.Equals("web_project_id"))
						.ToList()
						.ForEach(element => element.Value = "");
				}
			}
			// The projects file is saved and the SLATE Tool is notified even when no id was
			// removed.
			projects.Save(projectsPath);
			UpdateProjectList();
		}

		private bool CopyDirectory(string sourcePath, string targetPath)
		{
			bool hasErrors = false;
			foreach (string directory in Directory.GetDirectories(sourcePath, "*", SearchOption.AllDirectories))
			{
				// Paths are mapped by replacing the source prefix with the target; the whole tree
				// is created with attributes before any file is copied into it.
				string targetDirectory = directory.Replace(sourcePath, targetPath);
				Directory.CreateDirectory(targetDirectory);
				DirectoryInfo sourceInfo = new DirectoryInfo(directory);
				DirectoryInfo targetInfo = new DirectoryInfo(targetDirectory);
				targetInfo.Attributes = sourceInfo.Attributes;
			}
			foreach (string file in Directory.GetFiles(sourcePath, "*.*", SearchOption.AllDirectories))
			{
				try
				{
					string targetFile = file.Replace(sourcePath, targetPath);
					// An existing localserver.war in the target is kept; any other file overwrites
					// its counterpart. A failed file marks the result as having errors, and the
					// loop continues with the next file.
					if (file.EndsWith("\\localserver.war") && File.Exists(targetFile))
					{
						continue;
					}
					Copy(file, targetFile, true);
					FileInfo sourceInfo = new FileInfo(file);
					FileInfo targetInfo = new FileInfo(targetFile);
					targetInfo.Attributes = sourceInfo.Attributes;
				}
				catch
				{
					hasErrors = true;
				}
			}
			return hasErrors;
		}

		private void Copy(string sourceFilePath, string destinationFilePath, bool replace = true)
		{
			// A missing source is a silent no-op. With replace false, an existing destination is
			// left as is; with true, it is deleted first and then rewritten in 4 KB chunks.
			if (!File.Exists(sourceFilePath))
			{
				return;
			}
			if (replace && File.Exists(destinationFilePath))
			{
				File.Delete(destinationFilePath);
			}
			else if (!replace && File.Exists(destinationFilePath))
			{
				return;
			}
			using (FileStream source = new FileStream(sourceFilePath, FileMode.Open, FileAccess.Read))
			{
				using (FileStream destination = new FileStream(destinationFilePath, FileMode.Create))
				{
					byte[] buffer = new byte[4096];
					int bytesRead;
					while ((bytesRead = source.Read(buffer, 0, buffer.Length)) > 0)
					{
						destination.Write(buffer, 0, bytesRead);
					}
				}
			}
		}
	}
}
