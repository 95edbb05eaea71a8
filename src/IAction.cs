/*
 * Common contract for hand actions: a settable ActionType flag value, the game it belongs to, and
 * a localized description for display.
 */
using System;

namespace BradeBex.Poker
{
    /// <summary>
    /// Summary description for IAction.
    /// </summary>
    public interface IAction
    {
        ActionType Type
        {
            get;
            set;
        }

        Game Game
        {
            get;
        }

        string LocalizedDescription
        {
            get;
        }
    }
}
