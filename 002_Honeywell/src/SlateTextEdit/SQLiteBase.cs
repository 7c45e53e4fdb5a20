// SQLiteBase: the small SQLite wrapper the text editor writes its string databases with, over Mono.Data.Sqlite.
// Written from its callers in MainForm.cs: open (a missing file is created), run SQL that returns no rows
// (an SQL error throws), close.
using Mono.Data.Sqlite;

namespace SlateTextEdit
{
    public class SQLiteBase
    {
        private SqliteConnection connection;

        public SQLiteBase()
        {
        }

        public SQLiteBase(string sFileName)
        {
            OpenDatabase(sFileName);
        }

        public void OpenDatabase(string sFileName)
        {
            connection = new SqliteConnection("Data Source=" + sFileName);
            connection.Open();
        }

        public void ExecuteNonQuery(string sQuery)
        {
            using (SqliteCommand command = new SqliteCommand(sQuery, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        public void CloseDatabase()
        {
            if (connection != null)
            {
                connection.Close();
                connection = null;
            }
        }
    }
}
