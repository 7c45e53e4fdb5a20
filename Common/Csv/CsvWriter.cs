using System;
using System.Collections.Generic;

namespace Honeywell.SLATE.Common.Csv
{
    /// <summary>
    /// Writes a CSV file line by line.
    /// </summary>
    public class CsvWriter : IDisposable
    {
        public CsvWriter(string filePath)
        {
            throw new NotImplementedException();
        }

        public void WriteRawItem(string rawCell)
        {
            throw new NotImplementedException();
        }

        public void WriteLine(IEnumerable<string> items)
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
        }
    }
}
