namespace BradeBex.General
{
    /// <summary>
    /// An options page shown in the options dialog.
    /// </summary>
    public interface IOptions
    {
        string DisplayName { get; }

        bool HasBrowsableProperties { get; }

        void Save();
    }
}
