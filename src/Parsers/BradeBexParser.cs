/*
 * Reads XML hand-history files, opened through the site manager, into an XmlDocument and walks the
 * element tree. ParseDescriptions maps each top-level tournament element's id to the description
 * built from that element. The cached document and path are shared state that LoadFile keeps
 * consistent. A chain of private methods fills one Game passed by reference: the game element
 * hands off its general data (start time and seated players) and its rounds, the blind round sets
 * blinds, their posters and posts, and the preflop round records its actions and the hero's hole
 * cards. Parse joins the chain for each tournament element under the root.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Collections;
using System.Xml;
using log4net;
using BradeBex.General;

namespace BradeBex.Poker.Parsers
{
    /// <summary>
    /// Hand history parser for BradeBex
    /// </summary>
    class BradeBexParser : IParser
    {
        #region IParser Members

        /// <summary>
        /// The path and document of the last successful load; LoadFile sets or clears both
        /// together.
        /// </summary>
        private string m_file;
        private XmlDocument m_doc;

        private static readonly ILog log = LogManager.GetLogger(typeof(BradeBexParser));

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BradeBexParser()
        {
            m_file = String.Empty;
            m_doc = null;
        }

        private List<TournamentStructure> m_tournamentStructures = new List<TournamentStructure>();

        /// <summary>
        /// The format belongs to no site.
        /// </summary>
        public string SiteID
        {
            get
            {
                return PokerSiteID.Unknown.ToString();
            }
        }

        /// <summary>
        /// Reads each Tournament element under the root: its general element (buy-in and hero),
        /// then its game elements. A game that does not read is logged and skipped; true when any
        /// game was read.
        /// </summary>
        public bool Parse(string file, ref List<Tournament> tournaments)
        {
            m_doc = null;
            if (!LoadFile(file))
                return false;

            List<Tournament> parsed = new List<Tournament>();
            foreach (XmlNode node in m_doc.DocumentElement.ChildNodes)
            {
                XmlElement elemTournament = node as XmlElement;
                if (null == elemTournament || XmlUtil.Elem.Tournament.ToString() != elemTournament.Name)
                    continue;

                Tournament tournament = new Tournament();
                tournament.Name = elemTournament.GetAttribute("id");
                tournament.PokerSiteID = PokerSiteID.Unknown;
                string buyIn = String.Empty;
                string heroPlayerID = String.Empty;
                foreach (XmlNode child in elemTournament.ChildNodes)
                {
                    XmlElement elem = child as XmlElement;
                    if (null != elem && "general" == elem.Name)
                    {
                        ParseGeneralElement(ref buyIn, ref heroPlayerID, elem);
                        string[] fee = buyIn.Split('+');
                        int amount;
                        if (int.TryParse(fee[0], out amount))
                            tournament.EntryFeePrizePool = amount;
                        if (1 < fee.Length && int.TryParse(fee[1], out amount))
                            tournament.EntryFeeRake = amount;
                    }
                    else if (null != elem && "game" == elem.Name)
                    {
                        try
                        {
                            Game game = new Game();
                            game.Tournament = tournament;
                            game.HeroPlayerName = heroPlayerID;
                            ParseGameElement(ref game, elem);
                            tournament.Games.Add(game);
                        }
                        catch (Exception e)
                        {
                            log.WarnFormat("{0}: game {1} skipped: {2}", file, elem.GetAttribute("gamecode"), e.Message);
                        }
                    }
                }
                if (0 < tournament.Games.Count)
                    parsed.Add(tournament);
            }
            tournaments.AddRange(parsed);
            return 0 < parsed.Count;
        }

        /// <summary>
        /// The format carries no tournament results.
        /// </summary>
        public bool ParseSummaries(string file, ref List<TournamentSummary> tournamentSummaries) { return false; }
        public List<TournamentStructure> TournamentStructures { get { return m_tournamentStructures; } }

        /// <summary>
        /// Reuses the cached document when one is held for the same path, otherwise reads the file
        /// again. Any open or XML error is logged as a warning and clears the cache, so the return
        /// value tells whether m_doc can be used.
        /// </summary>
        private bool LoadFile(string file)
        {
            if (null == m_doc || file != m_file)
            {
                try
                {
                    // Load history file
                    using (StreamReader reader = PokerSiteManager.Instance.OpenFile(file))
                    {
                        m_doc = new XmlDocument();
                        m_doc.Load(reader);
                    }
                    m_file = file;
                }
                catch (Exception e)
                {
                    log.Warn(e.Message);

                    m_doc = null;
                    m_file = String.Empty;
                }
            }
            return null != m_doc;
        }

        /// <summary>
				/// Get tournament descriptions
        /// </summary>
        /// <param name="file">file name</param>
        /// <returns>empty table if failed</returns>
        public Hashtable ParseDescriptions(string file)
        {
            Hashtable descriptions = new Hashtable();

            // Clearing the cache forces a fresh read even for the same path, so changes made to
            // the file since the last load are seen.
            m_doc = null;
            if (!LoadFile(file))
                return descriptions;

            XmlElement root = m_doc.DocumentElement;
            // Only the root's direct children are examined, and the cast expects each of them to
            // be an element; a comment or text node there throws InvalidCastException.
            IEnumerator enumerator = root.GetEnumerator();
            while (enumerator.MoveNext())
            {
                XmlElement elem = (XmlElement)enumerator.Current;
                if (XmlUtil.Elem.Tournament.ToString() == elem.Name)
                {
                    string value = Tournament.DescriptionFromElement(elem);
                    // An empty description or a missing id skips the element. A repeated id keeps
                    // the last description, because the indexer overwrites.
                    if (String.Empty != value && elem.HasAttribute("id"))
                        descriptions[elem.GetAttribute("id")] = value;
                }
            }
            return descriptions;
        }

        private void ParseGeneralElement(ref string buyIn,
            ref string heroPlayerID,
            XmlElement elemGeneral)
        {
            IEnumerator enumerator = elemGeneral.GetEnumerator();
            // Both outputs are cleared first, so a missing buyin or nickname child yields an empty
            // string. If a child repeats, the last one wins.
            buyIn = String.Empty;
            heroPlayerID = String.Empty;
            while (enumerator.MoveNext())
            {
                XmlElement elem = (XmlElement)enumerator.Current;
                switch (elem.Name)
                {
                    case "buyin":
                        buyIn = elem.InnerText;
                        break;
                    case "nickname":
                        heroPlayerID = elem.InnerText;
                        break;
                }
            }
        }

        private void ParseGameElement(ref Game game, XmlElement elemGame)
        {
            // GetAttribute returns an empty string when gamecode is absent, so the name is then
            // empty.
            game.Name = elemGame.GetAttribute("gamecode");

            IEnumerator enumerator = elemGame.GetEnumerator();
            // Children are handled in document order. The general element seats the players, so it
            // must come before the preflop round, whose actions look players up by name.
            while (enumerator.MoveNext())
            {
                XmlElement elem = (XmlElement)enumerator.Current;
                switch (elem.Name)
                {
                    case "general":
                        ParseGameGeneralElement(ref game, elem);
                        break;
                    case "round":
                        // Round number 0 goes to the blind parser and 1 to the preflop parser, and
                        // other numbers are skipped. A missing or non-numeric no attribute throws
                        // FormatException.
                        switch (int.Parse(elem.GetAttribute("no"), NumberStyles.Any))
                        {
                            case 0:
                                ParseBlindRoundElement(ref game, elem);
                                break;
                            case 1:
                                ParsePreflopRoundElement(ref game, elem);
                                break;
                        }
                        break;
                }
            }
        }

        private void ParseGameGeneralElement(ref Game game, XmlElement elemGeneral)
        {
            IEnumerator enumerator = elemGeneral.GetEnumerator();
            while (enumerator.MoveNext())
            {
                XmlElement elem = (XmlElement)enumerator.Current;
                switch (elem.Name)
                {
                    case "startdate":
                        // DateTime.Parse uses the current culture, so a date in another layout may
                        // be misread or throw FormatException.
                        game.StartTime = DateTime.Parse(elem.InnerText);
                        break;
                    case "players":
                        ParsePlayersElement(ref game, elem);
                        break;
                }
            }
        }

        private void ParsePlayersElement(ref Game game, XmlElement elemPlayers)
        {
            IEnumerator enumerator = elemPlayers.GetEnumerator();
            while (enumerator.MoveNext())
            {
                XmlElement elem = (XmlElement)enumerator.Current;
                switch (elem.Name)
                {
                    case "player":
                        int seat = int.Parse(elem.GetAttribute("seat"));
                        string name = elem.GetAttribute("name");
                        // Chips are parsed as a double and truncated toward zero, so "1500.75"
                        // becomes 1500. NumberStyles.Any also accepts the current culture's
                        // thousands separators and currency symbols.
                        int chips = (int)double.Parse(elem.GetAttribute("chips"), NumberStyles.Any);

                        Player player = new Player(game, name, seat, chips);
                        game.Players.Add(player);
                        // Any dealer value other than "0", including an absent attribute (read as
                        // empty), marks the button; if several players match, the last one wins.
                        if ("0" != elem.GetAttribute("dealer"))
                            game.ButtonPlayerName = player.Name;
                        break;
                }
            }
        }

        private void ParseBlindRoundElement(ref Game game, XmlElement elemRound)
        {
            IEnumerator enumerator = elemRound.GetEnumerator();
            while (enumerator.MoveNext())
            {
                XmlElement elem = (XmlElement)enumerator.Current;
                switch (elem.Name)
                {
                    case "action":
                        string name = elem.GetAttribute("player");
                        int type = int.Parse(elem.GetAttribute("type"), NumberStyles.Any);
                        int sum = (int)double.Parse(elem.GetAttribute("sum"), NumberStyles.Any);
                        // Type 1 sets the small blind and type 2 the big blind, each with the
                        // posting player's name; other types change nothing. Sums are truncated
                        // like chips, so "7.5" gives 7.
                        switch (type)
                        {
                            case 1:
                                game.SmallBlind = sum;
                                game.SmallBlindPlayerName = name;
                                game.Actions[(int)Game.StreetDefs.Preflop].Add(new GamePlayerAction(game.FindPlayerByName(name), ActionType.SmallBlind, (int)Game.StreetDefs.Preflop, sum));
                                break;
                            case 2:
                                game.BigBlind = sum;
                                game.BigBlindPlayerName = name;
                                game.Actions[(int)Game.StreetDefs.Preflop].Add(new GamePlayerAction(game.FindPlayerByName(name), ActionType.BigBlind, (int)Game.StreetDefs.Preflop, sum));
                                break;
                        }
                        break;
                }
            }
        }

        private void ParsePreflopRoundElement(ref Game game, XmlElement elemRound)
        {
            // Starting at int.MaxValue lets the first action always replace min. After that,
            // firstPlayerName follows the lowest action number whatever the element order: numbers
            // 7, 3, 5 leave 3 and the name from that action.
            int min = int.MaxValue;
            string firstPlayerName = String.Empty;
            IEnumerator enumerator = elemRound.GetEnumerator();
            while (enumerator.MoveNext())
            {
                XmlElement elem = (XmlElement)enumerator.Current;
                switch (elem.Name)
                {
                    case "action":
                        int no = int.Parse(elem.GetAttribute("no"), NumberStyles.Any);
                        string name = elem.GetAttribute("player");
                        int type = int.Parse(elem.GetAttribute("type"), NumberStyles.Any);
                        int sum = (int)double.Parse(elem.GetAttribute("sum"), NumberStyles.Any);

                        if (no < min)
                        {
                            min = no;
                            firstPlayerName = name;
                        }

                        // The player must already have been seated by ParsePlayersElement. Each
                        // mapped action is added to the preflop actions in document order. Types 5
                        // and 6 both count as a raise, and other codes add nothing.
                        Player player = game.FindPlayerByName(name);
                        switch (type)
                        {
                            case 0:
                                game.Actions[(int)Game.StreetDefs.Preflop].Add(new GamePlayerAction(player, ActionType.Fold, (int)Game.StreetDefs.Preflop, sum));
                                break;
                            case 3:
                                game.Actions[(int)Game.StreetDefs.Preflop].Add(new GamePlayerAction(player, ActionType.Call, (int)Game.StreetDefs.Preflop, sum));
                                break;
                            case 5:
                            case 6:
                                game.Actions[(int)Game.StreetDefs.Preflop].Add(new GamePlayerAction(player, ActionType.Raise, (int)Game.StreetDefs.Preflop, sum));
                                break;
                        }
                        break;
                    case "cards":
                        bool isHero;

                        name = elem.GetAttribute("player");
                        string type_text = elem.GetAttribute("type");
                        // The type match is ordinal and case-sensitive, and only pocket cards of
                        // the player whose name matches the hero's are parsed.
                        if (type_text == "Pocket")
                        {
                            isHero = (name == game.Hero.Name);
                        }
                        else
                        {
                            isHero = false;
                        }
                        if (isHero)
                            game.Hero.HoleCards = ParseCards(elem.InnerText);
                        break;
                }
            }
        }

        /// <summary>
				/// Parse the cards
				/// Cards are written as uppercase  
        /// </summary>
        /// <param name="str"></param>
        /// <returns>cards</returns>         
        private string[] ParseCards(string str)
        {
            ArrayList cards = new ArrayList();
            char[] chars = str.ToCharArray();
            // Each suit letter, lowercased, applies to the ranks after it until the next suit
            // letter. A rank that comes before any suit letter gets the null character as its
            // suit.
            char suit = '\0';

            foreach (char ch in chars)
            {
                switch (ch)
                {
                    case 'S':
                    case 'H':
                    case 'D':
                    case 'C':
                        // suit
                        suit = Char.ToLower(ch);
                        break;
                    // '1' becomes rank T, and the '0' after it matches no case and is dropped, so
                    // "SAD10" gives "As" and "Td".
                    case '1':
                        cards.Add("T" + suit);
                        break;
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                    case 'A':
                    case 'J':
                    case 'K':
                    case 'Q':
                        cards.Add(ch.ToString() + suit);
                        break;
                    // These characters are skipped, as are all unlisted ones including lowercase
                    // letters, since the switch has no default case.
                    case ':':
                    case ';':
                    case '<':
                    case '=':
                    case '>':
                    case '?':
                    case '@':
                    case 'B':
                    case 'E':
                    case 'F':
                    case 'G':
                    case 'I':
                    case 'R':
                        break;
                }
            }

            return (string[])cards.ToArray(typeof(string));
        }

        #endregion
    }
}
