using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Honeywell.SLATE.Common.Csv
{
    /// <summary>
    /// Writes a CSV file line by line: comma separated, lines ending in CR LF, UTF-8 with a byte order mark so that a
    /// spreadsheet reads units such as °F.
    /// </summary>
    public class CsvWriter : IDisposable
    {
        private const string Separator = ",";
        private readonly StreamWriter writer;

        public CsvWriter(string filePath)
        {
            writer = new StreamWriter(filePath, false, Encoding.UTF8) { NewLine = "\r\n" };
        }

        /// <summary>
        /// Writes a cell as it is given, already quoted, and its separator; the line goes on.
        /// </summary>
        public void WriteRawItem(string rawCell)
        {
            writer.Write(rawCell + Separator);
        }

        /// <summary>
        /// Writes the cells and ends the line. A cell holding a comma, a quote or a line break is quoted, its quotes
        /// doubled.
        /// </summary>
        public void WriteLine(IEnumerable<string> items)
        {
            writer.WriteLine(string.Join(Separator, items.Select(Quote)));
        }

        private static string Quote(string item)
        {
            if (item == null || item.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
            {
                return item;
            }
            return "\"" + item.Replace("\"", "\"\"") + "\"";
        }

        public void Dispose()
        {
            writer.Dispose();
        }
    }
}
