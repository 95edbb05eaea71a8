using Mono.Data.Sqlite;

namespace BradeBex.Data
{
    /// <summary>
    /// A SQLite database file, through Mono's Mono.Data.Sqlite.
    /// </summary>
    public class SQLiteDatabaseConnection : DatabaseConnection
    {
        public SQLiteDatabaseConnection()
        {
        }

        /// <summary>
        /// Opens the file at path, creating it when it does not exist.
        /// </summary>
        public override bool Open(string path)
        {
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = path;
            _connection = new SqliteConnection(builder.ConnectionString);
            _connection.Open();
            return true;
        }

        protected override string GetNamesQuery(bool views)
        {
            return "SELECT name FROM sqlite_master WHERE type='" + (views ? "view" : "table")
                + "' AND name NOT LIKE 'sqlite_%' ORDER BY name;";
        }

        protected override string ColumnsQuery
        {
            get { return "SELECT name FROM pragma_table_info(@p0);"; }
        }

        protected override string GetTypeName(DataType dataType)
        {
            return DataType.Integer == dataType ? "INTEGER" : "TEXT";
        }
    }
}
