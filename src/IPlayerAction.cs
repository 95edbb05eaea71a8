/*
 * Extends IAction with per-player betting detail: the action amount plus street and total amounts,
 * starting and current stacks, the street index, the largest earlier player action, and conversion
 * to an XmlElement of a given document.
 */
using System.Xml;

namespace BradeBex.Poker
{
    /// <summary>
    /// Summary description for IPlayerAction.
    /// </summary>
    public interface IPlayerAction : IAction
    {
        Player Player
        { 
            get; 
        }

        int Amount
        { 
            get; set; 
        }

        int StreetAmount
        { 
            get; 
        }

        int TotalAmount
        { 
            get; 
        }

        int StartingStack
        { 
            get; 
        }

        int CurrentStack
        { 
            get; 
        }

        int StreetIndex
        { 
            get; 
        }

        IPlayerAction MaxPreviousPlayerAction
        { 
            get; 
        }

        XmlElement ToElement( XmlDocument doc );
    }
}
