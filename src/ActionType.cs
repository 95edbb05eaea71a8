/*
 * Flags enumeration of hand actions: the low four bits give a category (Group 0x01, Child 0x02,
 * Game 0x04, Player 0x08) and higher bits pick the specific action, so most specific values also
 * carry their category bits.
 */
using System;

namespace BradeBex.Poker
{
    [Flags]
    public enum ActionType
    {
        None					= 0x000000,
        Group                   = 0x000001,
        Child                   = 0x000002,
        Game                    = 0x000004,
        Player                  = 0x000008,

        ActionGroup             = Group,
        GroupedActionItem       = Child,
        GameAction              = Game,
        PlayerAction            = Player,

        /// <summary>
        /// PlayerBet is Player (0x08) plus 0x10, and every betting action from Fold to Push
        /// contains both bits.
        /// </summary>
        PlayerBet               = 0x000018,

        DealHoleCards           = 0x000104,
        DealFlop                = 0x000204,
        DealTurn                = 0x000404,
        DealRiver               = 0x000804,
        
        /// <summary>
        /// Ante carries Child (0x02) as well as Player (0x08), unlike the blinds.
        /// </summary>
        Ante                    = 0x00100A,
        SmallBlind              = 0x002008,
        BigBlind                = 0x004008,

        ReturnChips             = 0x008008,
        CollectChips            = 0x010008,
        Return                  = ReturnChips,
        Win                     = CollectChips,

        PlayerPostActionStart   = 0x100000,

        /// <summary>
        /// Fold through Push rise numerically (Fold 0x100018 &lt; Check &lt; Call 0x400018 &lt; Bet
        /// &lt; Raise &lt; RaiseTo &lt; Push 0x4000018), and comparisons against Call depend on
        /// this order.
        /// </summary>
        Fold                    = 0x100018,
        Check                   = 0x200018,
        Call                    = 0x400018,
        Bet                     = 0x800018,
        Raise                   = 0x1000018,
        RaiseTo                 = 0x2000018,
        Push                    = 0x4000018,
        /// <summary>
        /// All is the Push high bit alone, without the Player bits.
        /// </summary>
        All                     = 0x4000000,
        All_In                  = All,

        TypeMask                = Player,
    }
}
