/*
 * Runs SQL over an ADO.NET connection that a subclass opens, and returns results as Hashtable
 * rows, single values, lists or DataTables, with integers narrowed to Int32 and NULL as null.
 * Subclasses supply Open and the engine-specific SQL for table, view and column names, type names
 * and DROP TABLE. Each query and command here runs while one shared lock is held. Initialize reads
 * an XML spreadsheet workbook and, in one transaction, creates the missing tables with their
 * indices, then the missing views, then appends the data-sheet rows each table lacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Xml;
using log4net;

namespace BradeBex.Data
{
    /// <summary>
    /// What SQLiteDatabaseConnection and PostgreSQLDatabaseConnection share: the queries over
    /// ADO.NET and the schema workbook. Subclasses open the connection and name the catalogue.
    /// The import timer and thread share the connection, so one call runs at a time.
    /// </summary>
    public abstract class DatabaseConnection : IDatabaseConnection
    {
        #region Private Fields

        private static readonly ILog log = LogManager.GetLogger(typeof(DatabaseConnection));

        /// <summary>
        /// Assigned by a subclass's Open; every member below assumes it is already open.
        /// </summary>
        protected DbConnection _connection = null;
        /// <summary>
        /// Private helpers such as GetNames and CreateSchema take no lock of their own and are only
        /// reached with this lock held.
        /// </summary>
        private readonly object _locker = new object();

        #endregion

        #region Engine Specifics

        public abstract bool Open(string source);

        /// <summary>
        /// A query of one column: the names of the tables, or of the views, of the database.
        /// </summary>
        protected abstract string GetNamesQuery(bool views);

        /// <summary>
        /// A query of one column: the column names of the table given as the parameter @p0.
        /// </summary>
        protected abstract string ColumnsQuery { get; }

        protected abstract string GetTypeName(DataType dataType);

        protected virtual string DropTableFormat
        {
            get { return "DROP TABLE {0};"; }
        }

        #endregion

        #region IDatabaseConnection Members

        public string[] Tables
        {
            get { lock (_locker) return GetNames(GetNamesQuery(false)); }
        }

        public ArrayList Query(string sql)
        {
            ArrayList rows = new ArrayList();
            // The reader is disposed before the lock is released, so no other call finds an open
            // reader on the shared connection. A result with two columns of the same name keeps
            // the later value in the row's Hashtable.
            lock (_locker)
            using (DbDataReader reader = CreateCommand(sql).ExecuteReader())
            {
                while (reader.Read())
                {
                    Hashtable row = new Hashtable();
                    for (int i = 0; i < reader.FieldCount; i++)
                        row[reader.GetName(i)] = ToValue(reader.GetValue(i));
                    rows.Add(row);
                }
            }
            return rows;
        }

        public int QueryInt(string sql, int defaultValue)
        {
            object value;
            // ExecuteScalar gives null for no rows and DBNull for a NULL value, and ToValue turns
            // both into null, so SELECT MAX(ID) on an empty table returns defaultValue. Other
            // types go through Convert.ToInt32: a REAL 2.5 becomes 2, and text must parse as an
            // integer.
            lock (_locker)
                value = ToValue(CreateCommand(sql).ExecuteScalar());
            return null == value ? defaultValue : Convert.ToInt32(value);
        }

        public ArrayList QuerySingleColumn(string sql)
        {
            ArrayList values = new ArrayList();
            lock (_locker)
            using (DbDataReader reader = CreateCommand(sql).ExecuteReader())
            {
                // Only the first column is read; any further columns of the query are ignored.
                while (reader.Read())
                    values.Add(ToValue(reader.GetValue(0)));
            }
            return values;
        }

        public Hashtable QuerySingleRow(string sql)
        {
            // Every row the query returns is read before the first is kept; null when there are
            // none.
            ArrayList rows = Query(sql);
            return 0 < rows.Count ? (Hashtable)rows[0] : null;
        }

        public DataRow QueryRow(string sql)
        {
            DataTable table = QueryTable(sql);
            return 0 < table.Rows.Count ? table.Rows[0] : null;
        }

        public DataTable QueryTable(string sql)
        {
            DataTable table = new DataTable();
            lock (_locker)
            using (DbDataReader reader = CreateCommand(sql).ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    // Integer field types are narrowed to int so the column type matches the Int32
                    // values ToValue produces; an Int64 column from SQLite, for example, becomes
                    // an Int32 column.
                    Type type = reader.GetFieldType(i);
                    if (IsInteger(type))
                        type = typeof(int);
                    table.Columns.Add(reader.GetName(i), type);
                }
                // One buffer serves every row, since Rows.Add copies its values into a new row;
                // NULLs go in as DBNull.Value, which a DataTable needs in place of null.
                object[] values = new object[reader.FieldCount];
                while (reader.Read())
                {
                    for (int i = 0; i < values.Length; i++)
                        values[i] = ToValue(reader.GetValue(i)) ?? DBNull.Value;
                    table.Rows.Add(values);
                }
            }
            return table;
        }

        public bool Execute(string sql, params object[] values)
        {
            // The whole sql text runs as one command in its own transaction, so a batch of several
            // statements commits together or not at all; on failure it is rolled back, logged and
            // reported as false. An exception from BeginTransaction itself is not caught.
            lock (_locker)
            using (DbTransaction transaction = _connection.BeginTransaction())
            {
                try
                {
                    CreateCommand(sql, transaction, values).ExecuteNonQuery();
                    transaction.Commit();
                    return true;
                }
                catch (Exception e)
                {
                    log.Warn(e.Message);
                    transaction.Rollback();
                    return false;
                }
            }
        }

        public bool TableExists(string tableName)
        {
            // The comparison is ordinal and ignores case, so Games matches games; the names are
            // fetched afresh on each call.
            return 0 <= Array.FindIndex(Tables, delegate(string name)
                { return 0 == string.Compare(name, tableName, StringComparison.OrdinalIgnoreCase); });
        }

        public string[] GetColumns(string tableName)
        {
            // The name is lowercased before it is bound as @p0, so Games is looked up as games.
            lock (_locker)
                return GetNames(ColumnsQuery, tableName.ToLowerInvariant());
        }

        public void DropTable(string tableName)
        {
            // The table name is formatted into the SQL text, because identifiers can't be bound as
            // parameters.
            lock (_locker)
                CreateCommand(string.Format(DropTableFormat, tableName)).ExecuteNonQuery();
        }

        public void Initialize(XmlDocument schema)
        {
            lock (_locker)
                CreateSchema(schema);
        }

        #endregion

        #region Private Methods

        private void CreateSchema(XmlDocument schema)
        {
            // Existing names are read before the transaction starts; the checks against them below
            // use List.Contains, an exact case-sensitive match.
            List<string> tables = new List<string>(GetNames(GetNamesQuery(false)));
            List<string> views = new List<string>(GetNames(GetNamesQuery(true)));
            Dictionary<string, List<string[]>> fields = new Dictionary<string, List<string[]>>();
            List<string[]> viewRows = new List<string[]>();

            // In the sheet named Schema each row holds table, column, type and an optional flag
            // (primary or indexed); a view row holds the view name, its SELECT and the word view
            // as its type. The row whose first cell is Table is the header, and every row needs at
            // least three cells.
            foreach (XmlElement worksheet in schema.DocumentElement.GetElementsByTagName("Worksheet"))
            {
                if ("Schema" != worksheet.GetAttribute("ss:Name"))
                    continue;
                foreach (string[] row in GetRows(worksheet))
                {
                    if ("Table" == row[0])
                        continue;
                    if ("view" == row[2])
                        viewRows.Add(row);
                    else
                    {
                        // Fields are grouped per table in sheet order, which becomes the column
                        // order of the CREATE TABLE and of the positional INSERTs below.
                        if (!fields.ContainsKey(row[0]))
                            fields[row[0]] = new List<string[]>();
                        fields[row[0]].Add(row);
                    }
                }
            }

            // Any exception below, such as an unknown type name in StringToDataType or a failed
            // int.Parse, leaves this transaction uncommitted, and disposing it rolls back every
            // table, view and row created here.
            using (DbTransaction transaction = _connection.BeginTransaction())
            {
                foreach (KeyValuePair<string, List<string[]>> table in fields)
                {
                    // Only missing tables are created; an existing table keeps its shape and gets
                    // no new columns or indices.
                    if (tables.Contains(table.Key))
                        continue;
                    // For rows (Games, ID, integer, primary) and (Games, name, text, indexed) this
                    // builds CREATE TABLE Games (ID <int type> PRIMARY KEY,name <text type>);
                    // followed by CREATE INDEX GamesName ON Games(name); in the same command text.
                    StringBuilder sql = new StringBuilder("CREATE TABLE " + table.Key + " (");
                    for (int i = 0; i < table.Value.Count; i++)
                    {
                        string[] field = table.Value[i];
                        sql.Append((0 < i ? "," : string.Empty) + field[1] + " "
                            + GetTypeName(DatabaseUtil.StringToDataType(field[2])));
                        if (3 < field.Length && "primary" == field[3])
                            sql.Append(" PRIMARY KEY");
                    }
                    sql.Append(");");
                    foreach (string[] field in table.Value)
                    {
                        if (3 < field.Length && "indexed" == field[3])
                            sql.AppendFormat("CREATE INDEX {0}{1}{2} ON {0}({3});", table.Key,
                                field[1].Substring(0, 1).ToUpper(), field[1].Substring(1), field[1]);
                    }
                    CreateCommand(sql.ToString(), transaction).ExecuteNonQuery();
                }

                // Views come after the tables so that a view's SELECT can name a table created in
                // this same transaction.
                foreach (string[] view in viewRows)
                {
                    if (!views.Contains(view[0]))
                        CreateCommand("CREATE VIEW " + view[0] + " AS " + view[1] + ";", transaction).ExecuteNonQuery();
                }

                // Any worksheet named after a schema table is a data sheet, whether or not the
                // table existed before; all of its rows are data, and none is skipped as a header.
                foreach (XmlElement worksheet in schema.DocumentElement.GetElementsByTagName("Worksheet"))
                {
                    string name = worksheet.GetAttribute("ss:Name");
                    if (!fields.ContainsKey(name))
                        continue;
                    List<string[]> rows = GetRows(worksheet);
                    // Sheet rows are matched to table rows by position: with 3 rows in the table
                    // and 5 in the sheet, sheet rows 3 and 4 are inserted. A table that already
                    // has as many rows as the sheet gets nothing.
                    int existingRowCount = Convert.ToInt32(CreateCommand("SELECT COUNT(*) FROM " + name + ";", transaction).ExecuteScalar());
                    for (int rowIndex = existingRowCount; rowIndex < rows.Count; rowIndex++)
                    {
                        string[] row = rows[rowIndex];
                        object[] values = new object[row.Length];
                        for (int i = 0; i < row.Length; i++)
                        {
                            // Each cell takes the type of the schema field at the same position,
                            // so a row with more cells than the table has fields throws.
                            if (DataType.Integer == DatabaseUtil.StringToDataType(fields[name][i][2]))
                                values[i] = int.Parse(row[i]);
                            else
                                values[i] = row[i];
                        }
                        // The INSERT lists no columns, so each row must give a value for every
                        // column, in table order.
                        StringBuilder sql = new StringBuilder("INSERT INTO " + name + " VALUES (@p0");
                        for (int i = 1; i < row.Length; i++)
                            sql.Append(",@p" + i);
                        CreateCommand(sql.Append(");").ToString(), transaction, values).ExecuteNonQuery();
                    }
                }
                // The commit comes only after every table, view and row, so the schema is applied
                // whole or not at all.
                transaction.Commit();
            }
        }

        private DbCommand CreateCommand(string sql)
        {
            return CreateCommand(sql, null);
        }

        private DbCommand CreateCommand(string sql, DbTransaction transaction, params object[] values)
        {
            DbCommand command = _connection.CreateCommand();
            command.CommandText = sql;
            command.Transaction = transaction;
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = "@p" + i;
                parameter.Value = values[i];
                command.Parameters.Add(parameter);
            }
            return command;
        }

        private string[] GetNames(string sql, params object[] values)
        {
            List<string> names = new List<string>();
            // Reads the first column of each row as text.
            using (DbDataReader reader = CreateCommand(sql, null, values).ExecuteReader())
            {
                while (reader.Read())
                    names.Add(reader.GetString(0));
            }
            return names.ToArray();
        }

        /// <summary>
        /// The cell texts of each Row of a worksheet's Table.
        /// </summary>
        private static List<string[]> GetRows(XmlElement worksheet)
        {
            List<string[]> rows = new List<string[]>();
            // The worksheet's first child node must be its Table element or the cast throws; rows
            // and cells are found at any depth below it, and each cell gives its InnerText.
            foreach (XmlElement row in ((XmlElement)worksheet.FirstChild).GetElementsByTagName("Row"))
            {
                List<string> cells = new List<string>();
                foreach (XmlElement cell in row.GetElementsByTagName("Cell"))
                    cells.Add(cell.InnerText);
                rows.Add(cells.ToArray());
            }
            return rows;
        }

        private static bool IsInteger(Type type)
        {
            // Int32 needs no conversion; unsigned and other types pass through unchanged.
            return typeof(long) == type || typeof(short) == type || typeof(byte) == type;
        }

        /// <summary>
        /// A value as the callers unbox it: integers as Int32, NULL as null.
        /// </summary>
        private static object ToValue(object value)
        {
            // An Int64 42, for example, becomes Int32 42, while a value above Int32.MaxValue makes
            // Convert.ToInt32 throw an OverflowException.
            if (null == value || DBNull.Value == value)
                return null;
            if (IsInteger(value.GetType()))
                return Convert.ToInt32(value);
            return value;
        }

        #endregion
    }
}
