using System.Collections;
using System.Data;
using System.Xml;

namespace BradeBex.Data
{
    /// <summary>
    /// An open database. Rows come back with bare column names as keys, integers as Int32 and
    /// NULL as null.
    /// </summary>
    public interface IDatabaseConnection
    {
        string[] Tables { get; }

        /// <summary>
        /// Opens the data source: a file for SQLite, a database name for PostgreSQL.
        /// </summary>
        bool Open(string source);

        /// <summary>
        /// Creates the tables, indices and views of the schema workbook that are missing, and
        /// appends the rows of its data sheets that the tables lack.
        /// </summary>
        void Initialize(XmlDocument schema);

        ArrayList Query(string sql);

        int QueryInt(string sql, int defaultValue);

        ArrayList QuerySingleColumn(string sql);

        Hashtable QuerySingleRow(string sql);

        DataRow QueryRow(string sql);

        DataTable QueryTable(string sql);

        /// <summary>
        /// Runs a batch of statements in one transaction, with the values as parameters @p0, @p1,
        /// ...; false when any of them fails.
        /// </summary>
        bool Execute(string sql, params object[] values);

        bool TableExists(string tableName);

        string[] GetColumns(string tableName);

        void DropTable(string tableName);
    }
}
