namespace BradeBex.Data
{
    /// <summary>
    /// The kind of a column in the schema resource; every number is stored as an Int32.
    /// </summary>
    public enum DataType
    {
        Integer,
        Text
    }
}
