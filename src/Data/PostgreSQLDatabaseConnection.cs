using Npgsql;

namespace BradeBex.Data
{
    /// <summary>
    /// A PostgreSQL database, through Npgsql. The constructor connects to the server's database
    /// named after the user, as psql does.
    /// </summary>
    public class PostgreSQLDatabaseConnection : DatabaseConnection
    {
        #region Private Fields

        private string _server;
        private string _userID;
        private string _password;

        #endregion

        public PostgreSQLDatabaseConnection(string server, string userID, string password)
        {
            _server = server;
            _userID = userID;
            _password = password;
            Open(userID);
        }

        /// <summary>
        /// Connects to the named database of the server.
        /// </summary>
        public override bool Open(string database)
        {
            NpgsqlConnectionStringBuilder builder = new NpgsqlConnectionStringBuilder();
            builder.Host = _server;
            builder.Username = _userID;
            builder.Password = _password;
            builder.Database = database;
            if (null != _connection)
                _connection.Dispose();
            _connection = new NpgsqlConnection(builder.ConnectionString);
            _connection.Open();
            return true;
        }

        protected override string GetNamesQuery(bool views)
        {
            return "SELECT table_name FROM information_schema.tables WHERE table_schema=current_schema() AND table_type='"
                + (views ? "VIEW" : "BASE TABLE") + "' ORDER BY table_name;";
        }

        protected override string ColumnsQuery
        {
            get
            {
                return "SELECT column_name FROM information_schema.columns WHERE table_schema=current_schema()"
                    + " AND table_name=@p0 ORDER BY ordinal_position;";
            }
        }

        protected override string GetTypeName(DataType dataType)
        {
            return DataType.Integer == dataType ? "integer" : "text";
        }

        /// <summary>
        /// Takes the views over the table with it.
        /// </summary>
        protected override string DropTableFormat
        {
            get { return "DROP TABLE {0} CASCADE;"; }
        }
    }
}
