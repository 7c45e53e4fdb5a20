using System.IO;

namespace Honeywell.SLATE.Common.Helpers
{
    /// <summary>
    /// File and folder operations of the SLATE tools.
    /// </summary>
    public static class FilesystemHelper
    {
        public static void DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public static void DeleteDirectory(string path)
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }

        public static void CopyFile(string sourcePath, string destinationPath, bool overwrite)
        {
            File.Copy(sourcePath, destinationPath, overwrite);
        }

        /// <summary>
        /// Creates the folder when it is missing; with deleteExisting an existing folder is emptied first.
        /// </summary>
        public static void CheckOrCreateDir(string path, bool deleteExisting)
        {
            if (deleteExisting)
            {
                DeleteDirectory(path);
            }
            Directory.CreateDirectory(path);
        }
    }
}
