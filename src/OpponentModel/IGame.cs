using System.Collections.Generic;

namespace BradeBex.OpponentModel
{
    /// <summary>
    /// The situation an opponent model looks at: blinds, ante, the hero's seat and the players in
    /// acting order, the big blind last.
    /// </summary>
    public interface IGame
    {
        int ID { get; }

        int SmallBlind { get; }

        int BigBlind { get; }

        int Ante { get; }

        int HeroIndex { get; }

        IList<IPlayer> IPlayers { get; }
    }
}
