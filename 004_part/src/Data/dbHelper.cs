/*
 * Runs SQL against PostgreSQL, one call at a time. Each public method hands its SQL and values to
 * Run. Run opens a fresh connection, binds the values in order and passes the open command to a
 * callback. The callback reads a table, a row count or a single value, and the connection is
 * disposed before the result returns.
 */
using Npgsql;
using System;
using System.Data;

namespace Data
{
    // runs the SQL of the db* classes on PostgreSQL; the values are bound as @p0, @p1, ...
    public class dbHelper
    {
        private readonly string connectionString;

        public dbHelper(string connectionString)
        {
            this.connectionString = connectionString;
        }

        private T Run<T>(string sql, object[] values, Func<NpgsqlCommand, T> action)
        {
            using (var connection = new NpgsqlConnection(connectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
                connection.Open();
                return action(command);
            }
        }

        // "@p{first}, ..." for count values
        public static string Parameters(int first, int count)
        {
            var names = new string[count];
            // Parameters(1, 3) gives "@p1, @p2, @p3", and a count of 0 gives an empty string.
            for (int i = 0; i < count; i++) names[i] = "@p" + (first + i);
            return string.Join(", ", names);
        }

        public DataTable Fill(string sql, params object[] values)
        {
            return Run(sql, values, command =>
            {
                var table = new DataTable();
                new NpgsqlDataAdapter(command).Fill(table);
                return table;
            });
        }

        public int Execute(string sql, params object[] values)
        {
            return Run(sql, values, command => command.ExecuteNonQuery());
        }

        public object Scalar(string sql, params object[] values)
        {
            // ExecuteScalar yields the first column of the first row.
            return Run(sql, values, command => command.ExecuteScalar());
        }
    }
}
