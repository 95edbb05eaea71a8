/*
 * A tournament: its games in order, the site and tournament structure it was played under, the
 * entry fee and the ids the database gives it. The site and structure are kept by id and name and
 * looked up through PokerSiteManager.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using BradeBex.Poker.Data;

namespace BradeBex.Poker
{
    /// <summary>
    /// Games are held in the order they were added, and StartTime, Hero and FindGame read them
    /// first to last. PokerSite and TournamentStructure are looked up again on every read, so a
    /// change to PokerSiteID or TournamentStructureName takes effect at once.
    /// </summary>
    public class Tournament : IComparable<Tournament>
    {
        /// <summary>
        /// Only None is defined, so Flags stays zero unless other values are cast in.
        /// </summary>
        [Flags]
        public enum TournamentFlags
        {
            None = 0,
        }

        #region Fields

        /// <summary>
        /// Games hands out this list itself, so callers fill and reorder it directly. When no start
        /// time is set, the first entry decides StartTime.
        /// </summary>
        private List<Game> _games = new List<Game>();
        /// <summary>
        /// Keyed by player name with the default string comparison, which is ordinal and
        /// case-sensitive.
        /// </summary>
        private Dictionary<string, string> _opponentModelNames = new Dictionary<string, string>();
        /// <summary>
        /// Ids stay 0 until they are set from outside; nothing in this class assigns them.
        /// </summary>
        private int _id = 0;
        private int _sessionID = 0;
        private int _parsedFileID = 0;
        private int _entryFeeID = 0;
        /// <summary>
        /// Both entry fee parts are whole numbers. The tests build the fee label from the prize
        /// pool, a plus sign and the rake, as in 10+1.
        /// </summary>
        private int _entryFeePrizePool = 0;
        private int _entryFeeRake = 0;
        private int _keywordID = 0;
        private string _name = string.Empty;
        private string _notes = string.Empty;
        /// <summary>
        /// DateTime.MinValue marks a time as unset; the StartTime and Date getters then fall back
        /// to the games.
        /// </summary>
        private DateTime _startTime = DateTime.MinValue;
        private DateTime _date = DateTime.MinValue;
        private TournamentFlags _flags = TournamentFlags.None;
        private PokerSiteID _pokerSiteID = PokerSiteID.Unknown;
        private string _tournamentStructureName = string.Empty;
        private TournamentSourceID _sourceID = TournamentSourceID.Unknown;

        #endregion

        public Tournament()
        {
        }

        #region Properties

        public List<Game> Games
        {
            get { return _games; }
        }

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public int SessionID
        {
            get { return _sessionID; }
            set { _sessionID = value; }
        }

        public int ParsedFileID
        {
            get { return _parsedFileID; }
            set { _parsedFileID = value; }
        }

        public int EntryFeeID
        {
            get { return _entryFeeID; }
            set { _entryFeeID = value; }
        }

        public int EntryFeePrizePool
        {
            get { return _entryFeePrizePool; }
            set { _entryFeePrizePool = value; }
        }

        public int EntryFeeRake
        {
            get { return _entryFeeRake; }
            set { _entryFeeRake = value; }
        }

        public int KeywordID
        {
            get { return _keywordID; }
            set { _keywordID = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Notes
        {
            get { return _notes; }
            set { _notes = value; }
        }

        /// <summary>
        /// The start of the tournament, else of its first game.
        /// </summary>
        public DateTime StartTime
        {
            // With no start time set and games present, the first game's start is returned. With
            // no games either, DateTime.MinValue comes back.
            get { return (DateTime.MinValue == _startTime && 0 < _games.Count) ? _games[0].StartTime : _startTime; }
            set { _startTime = value; }
        }

        public DateTime Date
        {
            // An unset date follows StartTime, so it also falls back to the first game. With no
            // games at all it yields DateTime.MinValue.
            get { return (DateTime.MinValue == _date) ? StartTime.Date : _date; }
            set { _date = value; }
        }

        public TournamentFlags Flags
        {
            get { return _flags; }
            set { _flags = value; }
        }

        public TournamentSourceID SourceID
        {
            get { return _sourceID; }
            set { _sourceID = value; }
        }

        public PokerSiteID PokerSiteID
        {
            get { return _pokerSiteID; }
            set { _pokerSiteID = value; }
        }

        public IPokerSite PokerSite
        {
            // The enum's name is the lookup key, so PokerSiteID.PokerStars is looked up as
            // "PokerStars"; the result is not cached.
            get { return PokerSiteManager.Instance.GetPokerSite(_pokerSiteID.ToString()); }
        }

        public string TournamentStructureName
        {
            get { return _tournamentStructureName; }
            set { _tournamentStructureName = value; }
        }

        public TournamentStructure TournamentStructure
        {
            get
            {
                IPokerSite site = PokerSite;
                // No site means no structure, so TournamentStructure is null whenever PokerSite
                // is.
                return (null != site) ? site.GetTournamentStructure(_tournamentStructureName) : null;
            }
        }

        /// <summary>
        /// The hero of the first game that has one.
        /// </summary>
        public Player Hero
        {
            get
            {
                foreach (Game game in _games)
                {
                    if (null != game.Hero)
                        return game.Hero;
                }
                return null;
            }
        }

        /// <summary>
        /// Players at the start: the structure's count, else the most seen in one game.
        /// </summary>
        public int PlayerCount
        {
            get
            {
                TournamentStructure structure = TournamentStructure;
                // A structure count of zero or less is ignored. With no usable structure and games
                // of 6, 9 and 8 players the result is 9; with no games it is 0.
                if (null != structure && 0 < structure.PlayerCount)
                    return structure.PlayerCount;
                int count = 0;
                foreach (Game game in _games)
                    count = Math.Max(count, game.Players.Count);
                return count;
            }
        }

        /// <summary>
        /// Opponent model name by player name.
        /// </summary>
        public IDictionary<string, string> OpponentModelNames
        {
            get { return _opponentModelNames; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// A linear scan that returns the first game with the id, or null when none matches.
        /// </summary>
        public Game FindGame(int gameID)
        {
            foreach (Game game in _games)
            {
                if (game.ID == gameID)
                    return game;
            }
            return null;
        }

        /// <summary>
        /// Orders by site, then name, then number of games; 0 means the same tournament with the
        /// same hands.
        /// </summary>
        public int CompareTo(Tournament other)
        {
            // A null other sorts first, so any tournament compares greater than null.
            if (null == other)
                return 1;
            int result = _pokerSiteID.CompareTo(other._pokerSiteID);
            if (0 == result)
                result = string.CompareOrdinal(_name, other._name);
            if (0 == result)
                result = _games.Count.CompareTo(other._games.Count);
            return result;
        }

        /// <summary>
        /// A one-line description of a tournament element of a BradeBex hand history: its id, then
        /// the text of each field of its general element ("T1: 10+1, Hero").
        /// </summary>
        public static string DescriptionFromElement(XmlElement element)
        {
            StringBuilder sb = new StringBuilder();
            XmlElement general = element["general"];
            if (null != general)
            {
                foreach (XmlNode node in general.ChildNodes)
                {
                    // Text, comment and whitespace-only nodes are skipped, so only fields with
                    // visible text enter the list.
                    if (node is XmlElement && 0 < node.InnerText.Trim().Length)
                    {
                        if (0 < sb.Length)
                            sb.Append(", ");
                        sb.Append(node.InnerText.Trim());
                    }
                }
            }
            // With no general element, or no field that has text, the empty string comes back and
            // the id is never shown alone.
            if (0 == sb.Length)
                return string.Empty;
            // A missing id attribute gives an empty string, so the text then starts with a colon.
            return string.Format("{0}: {1}", element.GetAttribute("id"), sb);
        }

        public override string ToString()
        {
            return _name;
        }

        #endregion
    }
}
