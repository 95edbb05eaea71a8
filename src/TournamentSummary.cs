/*
 * The result of one tournament as a site's summary reports it.
 */
using System;

namespace BradeBex.Poker
{
    /// <summary>
    /// Each property only reads and writes its own field, with no checks. Unset values are empty
    /// strings, PokerSiteID.Unknown, DateTime.MinValue and zero.
    /// </summary>
    public class TournamentSummary
    {
        private string _name = string.Empty;
        private PokerSiteID _pokerSiteID = PokerSiteID.Unknown;
        private DateTime _startTime = DateTime.MinValue;
        private string _heroName = string.Empty;
        private int _playerCount = 0;
        private int _finish = 0;
        private int _amountWon = 0;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public PokerSiteID PokerSiteID
        {
            get { return _pokerSiteID; }
            set { _pokerSiteID = value; }
        }

        public DateTime StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        public string HeroName
        {
            get { return _heroName; }
            set { _heroName = value; }
        }

        /// <summary>
        /// Unlike Tournament.PlayerCount, this has no fallback to a structure or to the games: it
        /// returns what was set, which is 0 by default.
        /// </summary>
        public int PlayerCount
        {
            get { return _playerCount; }
            set { _playerCount = value; }
        }

        public int Finish
        {
            get { return _finish; }
            set { _finish = value; }
        }

        /// <summary>
        /// AmountWon is an int, so it holds whole amounts only.
        /// </summary>
        public int AmountWon
        {
            get { return _amountWon; }
            set { _amountWon = value; }
        }
    }
}
