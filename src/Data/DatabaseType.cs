namespace BradeBex.Data
{
    /// <summary>
    /// The database engine DatabaseOptions opens.
    /// </summary>
    public enum DatabaseType
    {
        SQLite,
        PostgreSQL
    }
}
