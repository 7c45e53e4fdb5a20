/*
 * Test helper that runs one SQL statement against a SQLite file and flattens every result row into
 * a single string for simple assertions.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Tests.Support
{
    public static class Databases
    {
        /// <summary>Runs SQL on a database file through Mono's SQLite provider; rows as "a|b", joined by ";".</summary>
        public static string Query(string path, string sql)
        {
            // Passing true makes a missing provider assembly throw instead of returning null.
            Type type = Type.GetType("Mono.Data.Sqlite.SqliteConnection, Mono.Data.Sqlite, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756", true);
            // The connection string goes to the provider's constructor, and disposal closes the
            // connection.
            using (var connection = (DbConnection)Activator.CreateInstance(type, "Data Source=" + path))
            {
                connection.Open();
                using (DbCommand command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    using (DbDataReader reader = command.ExecuteReader())
                    {
                        var rows = new List<string>();
                        while (reader.Read())
                        {
                            var values = new object[reader.FieldCount];
                            reader.GetValues(values);
                            // A row with values 1 and "x" becomes "1|x".
                            rows.Add(string.Join("|", values));
                        }
                        // Two rows give "1|x;2|y", and no rows give an empty string.
                        return string.Join(";", rows);
                    }
                }
            }
        }
    }
}
