/*
 * Reads a site's text hand histories by the regular expressions of a definition string, so that
 * each site is only data. The definition holds one "Key=value" per line; blank lines and lines
 * starting with '#' are skipped:
 *   Site=PokerStars             the PokerSiteID name given to every tournament read
 *   DateFormat=yyyy/MM/dd H:mm:ss   formats for Game.StartTime, '|' between alternatives
 *   Hand=regex                  the first line of a hand; a file without one is another site's
 *   End=regex                   optional; the rest of the hand is skipped after it
 *   Rule=regex                  a line of the hand, tried in definition order, the first match wins
 * The rules are Info (values only), Seat, Hero, Flop, Turn, River, Finish, and the action types
 * Ante, SmallBlind, BigBlind, Fold, Check, Call, Bet, Raise, RaiseTo and Push. A named group gives
 * a value whose key is the group name with '_' for '.', e.g. (?<Player_Name>...) is "Player.Name";
 * a group used several times gives its captures joined by spaces. Keys: Tournament.Name, Game.Name,
 * Game.StartTime, Game.SmallBlind, Game.BigBlind, Game.Ante, Game.ButtonSeat, Game.ButtonName,
 * Game.Board, Player.Name, Player.Seat, Player.Stack, Player.HoleCards, Action.Amount,
 * Summary.Finish, Summary.AmountWon and Custom.* (handed to ParseCustomAttribute).
 * Tournament.EntryFeePrizePool and Tournament.EntryFeeRake take the buy-in in whole units.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using log4net;

namespace BradeBex.Poker.Parsers
{
    /// <summary>
    /// Holds one site's parsed definition. Parse and ParseSummaries each read the whole file again.
    /// </summary>
    public class RegexParser : IParser
    {
        #region Declarations
        private static readonly ILog log = LogManager.GetLogger(typeof(RegexParser));
        /// <summary>
        /// The "10" alternative lets sites that write ten as "10" be read, because [2-9] alone
        /// would not match it; ParseCards turns it into "T".
        /// </summary>
        private static readonly Regex CardRegex = new Regex(@"(10|[2-9TJQKA])([cdhs])", RegexOptions.IgnoreCase);

        private string _siteID = string.Empty;
        /// <summary>
        /// Left empty when the definition has no DateFormat; ParseHand then falls back to
        /// DateTime.Parse.
        /// </summary>
        private string[] _dateFormats = new string[0];
        /// <summary>
        /// Without a Hand line in the definition this stays null, and ParseFile returns false at
        /// once.
        /// </summary>
        private Regex _hand = null;
        private Regex _end = null;
        /// <summary>
        /// The rules are a list rather than a dictionary: definition order is match priority, and
        /// one key may appear several times, for example two Seat patterns.
        /// </summary>
        private List<KeyValuePair<string, Regex>> _rules = new List<KeyValuePair<string, Regex>>();
        private List<TournamentStructure> _tournamentStructures = new List<TournamentStructure>();
        #endregion

        /// <summary>
        /// Each handler is called with every Custom.* key and the current value table; see
        /// AddValues.
        /// </summary>
        public event CustomAttributeParser ParseCustomAttribute;

        public RegexParser(string definition)
        {
            // Splitting on '\n' alone is enough, because Trim also removes a trailing '\r'.
            foreach (string text in definition.Split('\n'))
            {
                string line = text.Trim();
                int equalsIndex = line.IndexOf('=');
                // A line without '=' or starting with '=' is skipped. The split is at the first
                // '=', so a regex may itself contain '='.
                if (0 == line.Length || line.StartsWith("#") || 0 >= equalsIndex)
                    continue;

                string key = line.Substring(0, equalsIndex).Trim();
                string value = line.Substring(equalsIndex + 1).Trim();
                switch (key)
                {
                    case "Site":
                        _siteID = value;
                        break;
                    case "DateFormat":
                        _dateFormats = value.Split('|');
                        break;
                    case "Hand":
                        // A malformed pattern makes the Regex constructor throw, so a bad
                        // definition fails here, not during parsing.
                        _hand = new Regex(value);
                        break;
                    case "End":
                        _end = new Regex(value);
                        break;
                    // Any other key becomes a rule. In ParseHand it must be Info, Seat, Hero,
                    // Flop, Turn, River, Finish or an ActionType name; otherwise Enum.Parse throws
                    // and a hand with a matching line is skipped.
                    default:
                        _rules.Add(new KeyValuePair<string, Regex>(key, new Regex(value)));
                        break;
                }
            }
        }

        #region IParser Members
        public virtual string SiteID
        {
            get { return _siteID; }
        }

        public virtual List<TournamentStructure> TournamentStructures
        {
            get { return _tournamentStructures; }
        }

        public virtual bool Parse(string file, ref List<Tournament> tournaments)
        {
            // ParseFile adds new tournaments to the caller's list and appends games to tournaments
            // already in it.
            return ParseFile(file, tournaments, null);
        }

        /// <summary>
        /// Summaries come from the Finish lines of the hero; a format without them gives false.
        /// </summary>
        public virtual bool ParseSummaries(string file, ref List<TournamentSummary> tournamentSummaries)
        {
            List<TournamentSummary> summaries = new List<TournamentSummary>();
            // The tournaments built here go into a throwaway list. Summaries are collected apart,
            // so the caller's list is untouched when the result is false.
            if (!ParseFile(file, new List<Tournament>(), summaries) || 0 == summaries.Count)
                return false;

            tournamentSummaries.AddRange(summaries);
            return true;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Splits the file into hands and adds each good one to its tournament, found in the list
        /// or made with the site's default structure. A hand that does not hold together is logged
        /// and skipped; true when any was read.
        /// </summary>
        private bool ParseFile(string file, List<Tournament> tournaments, List<TournamentSummary> summaries)
        {
            if (null == _hand)
                return false;

            string text;
            try
            {
                // Any failure opening or reading the file is logged and gives false, with nothing
                // added.
                using (StreamReader reader = PokerSiteManager.Instance.OpenFile(file))
                    text = reader.ReadToEnd();
            }
            catch (Exception ex)
            {
                log.Warn(ex.Message);
                return false;
            }

            List<Game> games = new List<Game>();
            Dictionary<string, Dictionary<string, string>> finishes = new Dictionary<string, Dictionary<string, string>>();
            List<string> handLines = null;
            // This is a character offset into the decoded text, not a byte offset. It becomes
            // Game.FileOffset and appears in skip warnings.
            long handOffset = 0;
            int offset = 0;
            while (offset < text.Length)
            {
                // Lines are cut by hand, not with ReadLine, so that the offset of each hand's
                // first line is known.
                int next = text.IndexOf('\n', offset);
                if (0 > next)
                    next = text.Length;
                string line = text.Substring(offset, next - offset).TrimEnd('\r');

                // A Hand line closes any open hand and starts a new one. The Hand line itself
                // becomes lines[0] through the block below.
                if (_hand.IsMatch(line))
                {
                    ParseHand(handLines, handOffset, file, games, finishes);
                    handLines = new List<string>();
                    handOffset = offset;
                }
                // handLines is null before the first Hand line and after an End line, so text
                // there is ignored.
                if (null != handLines)
                {
                    // The End line is not part of the hand. The hand is parsed at once, and lines
                    // up to the next Hand line are dropped.
                    if (null != _end && _end.IsMatch(line))
                    {
                        ParseHand(handLines, handOffset, file, games, finishes);
                        handLines = null;
                    }
                    else
                        handLines.Add(line);
                }
                // Past the last newline, next + 1 exceeds the text length and the loop ends.
                offset = next + 1;
            }
            // This parses the last hand when the file ends without an End line.
            ParseHand(handLines, handOffset, file, games, finishes);

            // Site must name a PokerSiteID member, or Enum.Parse throws out of ParseFile uncaught.
            PokerSiteID siteID = (PokerSiteID)Enum.Parse(typeof(PokerSiteID), _siteID);
            foreach (Game game in games)
            {
                // Matching by site and name gathers hands from many files into one tournament. The
                // first hand of an unseen tournament supplies the Tournament object, and later
                // hands' own Tournament objects, with their fees, are replaced by it.
                Tournament tournament = tournaments.Find(delegate(Tournament t) { return t.PokerSiteID == siteID && t.Name == game.Tournament.Name; });
                if (null == tournament)
                {
                    tournament = game.Tournament;
                    tournament.PokerSiteID = siteID;
                    // The structure name is set only when a PokerSite is known for the site ID.
                    if (null != tournament.PokerSite)
                        tournament.TournamentStructureName = tournament.PokerSite.DefaultTournamentStructure;
                    tournaments.Add(tournament);
                }
                game.Tournament = tournament;
                tournament.Games.Add(game);
            }

            if (null != summaries)
            {
                foreach (KeyValuePair<string, Dictionary<string, string>> finish in finishes)
                {
                    // finishes is keyed by tournament name, so only the last hero Finish line per
                    // tournament in this file makes a summary. Each key came from a game added to
                    // the list, so it is found.
                    Tournament tournament = tournaments.Find(delegate(Tournament t) { return t.Name == finish.Key; });
                    TournamentSummary summary = new TournamentSummary();
                    summary.Name = tournament.Name;
                    summary.PokerSiteID = siteID;
                    summary.StartTime = tournament.StartTime;
                    summary.HeroName = finish.Value["Player.Name"];
                    summary.PlayerCount = tournament.PlayerCount;
                    // A Finish line without these groups gives place 1 and nothing won.
                    summary.Finish = finish.Value.ContainsKey("Summary.Finish") ? ToInt(finish.Value["Summary.Finish"]) : 1;
                    summary.AmountWon = finish.Value.ContainsKey("Summary.AmountWon") ? ToInt(finish.Value["Summary.AmountWon"]) : 0;
                    summaries.Add(summary);
                }
            }
            // True when at least one hand parsed, even if other hands were skipped.
            return 0 < games.Count;
        }

        private void ParseHand(List<string> lines, long offset, string file, List<Game> games, Dictionary<string, Dictionary<string, string>> finishes)
        {
            // This is called with null before the first Hand line and with an empty list after an
            // immediate End.
            if (null == lines || 0 == lines.Count)
                return;

            Game game = new Game();
            game.FileOffset = offset;
            Dictionary<string, string> hand = new Dictionary<string, string>();
            Dictionary<string, string> finish = null;
            // Action lines take the current street. Flop, Turn and River lines move it on, so they
            // must come before that street's actions.
            int street = (int)Game.StreetDefs.Preflop;
            // Shared by all Ante lines of this hand; see AddAction.
            ActionGroup antes = null;
            try
            {
                // The Hand line keeps all its named groups. Later lines contribute only
                // Tournament.* and Game.* keys.
                AddValues(hand, _hand, _hand.Match(lines[0]));
                for (int i = 1; i < lines.Count; i++)
                {
                    // Rules are tried in definition order, and the break after the switch stops at
                    // the first match; a line no rule matches is ignored.
                    foreach (KeyValuePair<string, Regex> rule in _rules)
                    {
                        Match match = rule.Value.Match(lines[i]);
                        if (!match.Success)
                            continue;

                        Dictionary<string, string> values = new Dictionary<string, string>();
                        AddValues(values, rule.Value, match);
                        foreach (KeyValuePair<string, string> value in values)
                        {
                            // A later line overwrites an earlier value for the same key.
                            if (value.Key.StartsWith("Tournament.") || value.Key.StartsWith("Game."))
                                hand[value.Key] = value.Value;
                        }

                        switch (rule.Key)
                        {
                            case "Info":
                                break;
                            case "Seat":
                                // A Seat rule must capture Player.Name, Player.Seat and
                                // Player.Stack; a missing one throws KeyNotFoundException and the
                                // hand is skipped.
                                game.AddPlayer(values["Player.Name"], ToInt(values["Player.Seat"]), ToInt(values["Player.Stack"]));
                                break;
                            case "Hero":
                                game.HeroPlayerName = values["Player.Name"];
                                // The Hero line must come after that player's Seat line, or
                                // GetPlayer throws and the hand is skipped.
                                GetPlayer(game, values).HoleCards = ParseCards(values["Player.HoleCards"]).ToArray();
                                break;
                            case "Flop":
                            case "Turn":
                            case "River":
                                // The rule key is the street's name in Game.StreetDefs.
                                street = (int)Enum.Parse(typeof(Game.StreetDefs), rule.Key);
                                if (values.ContainsKey("Game.Board"))
                                    game.BoardCards.AddRange(ParseCards(values["Game.Board"]));
                                break;
                            case "Finish":
                                // Only the hero's Finish line is kept, and a later one replaces an
                                // earlier one.
                                if (values["Player.Name"] == game.HeroPlayerName)
                                    finish = values;
                                break;
                            default:
                                // Every other rule key is taken as an ActionType name.
                                AddAction(game, (ActionType)Enum.Parse(typeof(ActionType), rule.Key), street, values, ref antes);
                                break;
                        }
                        break;
                    }
                }

                // Game.Name and, below, Tournament.Name are required; a missing one throws and the
                // hand is skipped.
                game.Name = hand["Game.Name"];
                if (hand.ContainsKey("Game.StartTime"))
                {
                    // ParseExact tries each format in turn. If none fits it throws FormatException
                    // and the hand is skipped.
                    if (0 < _dateFormats.Length)
                        game.StartTime = DateTime.ParseExact(hand["Game.StartTime"], _dateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces);
                    else
                        game.StartTime = DateTime.Parse(hand["Game.StartTime"], CultureInfo.InvariantCulture);
                }
                // Captured blind and ante values override the amounts AddAction took from blind
                // and ante lines earlier in this hand.
                if (hand.ContainsKey("Game.SmallBlind"))
                    game.SmallBlind = ToInt(hand["Game.SmallBlind"]);
                if (hand.ContainsKey("Game.BigBlind"))
                    game.BigBlind = ToInt(hand["Game.BigBlind"]);
                if (hand.ContainsKey("Game.Ante"))
                    game.Ante = ToInt(hand["Game.Ante"]);
                if (hand.ContainsKey("Game.ButtonName"))
                    game.ButtonPlayerName = hand["Game.ButtonName"];
                // A seat that resolves to a seated player overrides Game.ButtonName; an unknown
                // seat leaves it as it was.
                if (hand.ContainsKey("Game.ButtonSeat"))
                {
                    int seat = ToInt(hand["Game.ButtonSeat"]);
                    Player button = game.Players.Find(delegate(Player p) { return p.Seat == seat; });
                    if (null != button)
                        game.ButtonPlayerName = button.Name;
                }
                // Throwing here sends the hand to the catch below, so a hand with fewer than two
                // players is neither added nor gives a finish.
                if (2 > game.Players.Count)
                    throw new FormatException("fewer than two players");

                Tournament tournament = new Tournament();
                tournament.Name = hand["Tournament.Name"];
                if (hand.ContainsKey("Tournament.EntryFeePrizePool"))
                    tournament.EntryFeePrizePool = ToInt(hand["Tournament.EntryFeePrizePool"]);
                if (hand.ContainsKey("Tournament.EntryFeeRake"))
                    tournament.EntryFeeRake = ToInt(hand["Tournament.EntryFeeRake"]);
                game.Tournament = tournament;
                games.Add(game);
                // A finish is recorded only for a hand that parsed completely.
                if (null != finish)
                    finishes[tournament.Name] = finish;
            }
            catch (Exception ex)
            {
                // Any failure in the hand lands here, so one bad hand never stops the file.
                log.WarnFormat("{0}: hand at {1} skipped: {2}", file, offset, ex.Message);
            }
        }

        private void AddAction(Game game, ActionType type, int street, Dictionary<string, string> values, ref ActionGroup antes)
        {
            Player player = GetPlayer(game, values);
            // Without an Action.Amount group the amount is 0, as for a fold or check.
            int amount = values.ContainsKey("Action.Amount") ? ToInt(values["Action.Amount"]) : 0;
            GamePlayerAction action = new GamePlayerAction(player, type, street, amount);

            // The antes go into one group, as the stacks already take Player.Ante off.
            if (ActionType.Ante == type)
            {
                // The group is added to the street's actions where the first Ante line appears,
                // and the later antes join it.
                if (null == antes)
                {
                    antes = new ActionGroup(game);
                    game.Actions[street].Add(antes);
                }
                antes.Items.Add(action);
                // The largest posted ante wins; antes of 10, 10 and 5 give 10, unless a Game.Ante
                // value overrides it later.
                game.Ante = Math.Max(game.Ante, amount);
                return;
            }

            if (ActionType.SmallBlind == type)
            {
                game.SmallBlindPlayerName = player.Name;
                // The posted blind sets the game's blind, unless a captured Game.SmallBlind
                // overrides it after the lines are read.
                game.SmallBlind = amount;
            }
            else if (ActionType.BigBlind == type)
            {
                game.BigBlindPlayerName = player.Name;
                game.BigBlind = amount;
            }
            game.Actions[street].Add(action);
        }

        private static Player GetPlayer(Game game, Dictionary<string, string> values)
        {
            // The name must equal that of a player from a Seat line.
            Player player = game.FindPlayerByName(values["Player.Name"]);
            if (null == player)
                throw new FormatException(string.Format("'{0}' is not seated", values["Player.Name"]));
            return player;
        }

        /// <summary>
        /// Adds the named groups of the match, then what every ParseCustomAttribute handler makes
        /// of each Custom.* value.
        /// </summary>
        private void AddValues(Dictionary<string, string> values, Regex regex, Match match)
        {
            foreach (string name in regex.GetGroupNames())
            {
                Group group = match.Groups[name];
                // GetGroupNames also returns numbered groups such as "0"; the digit test skips
                // them along with groups that did not take part in the match.
                if (!group.Success || char.IsDigit(name[0]))
                    continue;

                List<string> captures = new List<string>();
                foreach (Capture capture in group.Captures)
                    captures.Add(capture.Value.Trim());
                // For example, a Game_Board group matched three times as "Ah", "Kd" and "2c" gives
                // "Game.Board" = "Ah Kd 2c". An existing key is overwritten.
                values[name.Replace('_', '.')] = string.Join(" ", captures.ToArray());
            }

            if (null == ParseCustomAttribute)
                return;
            // The keys are copied first because handler results are written into values inside the
            // loop. Keys a handler adds are not revisited.
            foreach (string key in new List<string>(values.Keys))
            {
                if (!key.StartsWith("Custom."))
                    continue;
                // Calling the handlers one by one merges every handler's result. Invoking the
                // event directly would return only the last handler's table.
                foreach (CustomAttributeParser handler in ParseCustomAttribute.GetInvocationList())
                {
                    Dictionary<string, string> result = handler(key, values);
                    if (null != result)
                    {
                        foreach (KeyValuePair<string, string> value in result)
                            values[value.Key] = value.Value;
                    }
                }
            }
        }

        private static List<string> ParseCards(string text)
        {
            List<string> cards = new List<string>();
            foreach (Match match in CardRegex.Matches(text))
            {
                // For example, "10H" becomes "Th" and "qS" becomes "Qs". Text between cards is
                // ignored.
                string rank = ("10" == match.Groups[1].Value) ? "T" : match.Groups[1].Value.ToUpper();
                cards.Add(rank + match.Groups[2].Value.ToLower());
            }
            return cards;
        }

        private static int ToInt(string text)
        {
            // Parsing as a double, then truncating toward zero, accepts thousands separators and
            // decimals: "1,500" gives 1500 and "12.75" gives 12. Unparsable text throws, and the
            // hand is skipped.
            return (int)double.Parse(text, NumberStyles.Any, CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
