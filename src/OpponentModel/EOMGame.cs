/*
 * Holds a game snapshot for opponent models to read: blinds, ante and hero seat, fixed at
 * construction. Callers add the players afterwards through IPlayers.
 */
using System.Collections.Generic;

namespace BradeBex.OpponentModel
{
    public class EOMGame : IGame
    {
        private int _id;
        private int _smallBlind;
        private int _bigBlind;
        private int _ante;
        private int _heroIndex;
        /// <summary>
        /// IPlayers returns this list itself rather than a copy, so adding to it is the only way
        /// players get in; EmpiricalOpponentModel.AddGame fills it that way.
        /// </summary>
        private List<IPlayer> _players = new List<IPlayer>();

        public EOMGame(int id, int smallBlind, int bigBlind, int ante, int heroIndex)
        {
            _id = id;
            _smallBlind = smallBlind;
            _bigBlind = bigBlind;
            _ante = ante;
            _heroIndex = heroIndex;
        }

        public int ID
        {
            get { return _id; }
        }

        public int SmallBlind
        {
            get { return _smallBlind; }
        }

        public int BigBlind
        {
            get { return _bigBlind; }
        }

        public int Ante
        {
            get { return _ante; }
        }

        public int HeroIndex
        {
            get { return _heroIndex; }
        }

        public IList<IPlayer> IPlayers
        {
            get { return _players; }
        }
    }
}
