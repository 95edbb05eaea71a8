using System.Collections.Generic;

namespace BradeBex.Poker.Data
{
    /// <summary>
    /// Options that keep a list of folders.
    /// </summary>
    public interface IFolderListOptions
    {
        List<string> Folders { get; }
    }
}
