using System.Collections.Generic;

namespace BradeBex.General.Interfaces
{
    /// <summary>
    /// A node of an action tree.
    /// </summary>
    public interface IActionNode
    {
        IActionNode FirstChild { get; }

        IActionNode NextSibling { get; }

        /// <summary>
        /// This node, then its children and its following siblings, depth first.
        /// </summary>
        IEnumerable<IActionNode> GetAll();
    }
}
