/*
 * Checks the hand-history parsers. PokerSiteManager.Instance.Parse reads a file from the Data
 * folder, finds the parser for its site and appends Tournament objects to the list passed by ref.
 * Each site's sample file is checked against a row of expected values and then goes through the
 * same Validate calls an import makes. Further tests look at later streets, antes, sitting-out
 * seats, files that must fail, the ParseCustomAttribute event on the Cake parser, the XML format
 * and tournament summaries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BradeBex.Poker;
using BradeBex.Poker.Parsers;
using Xunit;

namespace BradeBex.Poker.Tests
{
    public class ParserTests
    {
        /// <summary>
        /// Sample files are looked up beside the test assembly, in its Data folder.
        /// </summary>
        private static string DataFile(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);
        }

        /// <summary>
        /// Preflop antes come back as one ActionGroup rather than as one action per player, so they
        /// print as a single "Antes" entry.
        /// </summary>
        private static string ActionTypes(List<IAction> actions)
        {
            return string.Join(" ", actions.ConvertAll(a => (a is ActionGroup) ? "Antes" : a.Type.ToString()).ToArray());
        }

        /// <summary>
        /// Per site: file | site | tournament | games | first game: start, players, hero stack,
        /// hero cards, blinds/ante, button, board cards, preflop action types, entry fee.
        /// </summary>
        private static readonly string[] Expected =
        {
            "PokerStars.txt|PokerStars|91234567|17410912345 17410934567|2008-05-04 21:42:10|3|6100|Ah Kd|150/300/0|Carl|5|SmallBlind BigBlind Push Fold Call|10+1",
            "Party.txt|Party|45678901|7123456789 7123457890|2008-05-04 22:10:05|6|1230|Kh Kc|25/50/0|Hero|5|SmallBlind BigBlind Fold Call Fold RaiseTo Fold Fold Call|10+1",
            "FullTilt.txt|FullTilt|65432100|6543210987 6543219876|2008-05-04 21:05:12|4|2940|Qs Qd|100/200/25|Hero|5|Antes SmallBlind BigBlind Fold Raise Fold Call|10+1",
            "Bodog.txt|Bodog|5123456|2315789012 2315791234|2008-05-04 23:01:15|4|2310|Jh Jc|50/100/0|Ann|5|SmallBlind BigBlind Raise Fold Fold Call|0+0",
            "Cereus.txt|Cereus|3456789|1987654321 1987659876|2008-05-05 19:44:02|5|3650|Td Tc|50/100/0|BOB|5|SmallBlind BigBlind Push Call Fold Fold Fold|0+0",
            "Microgaming.txt|Microgaming|456789|3012345678 3012347777|2008-05-04 23:30:41|4|2875|Ac Qc|50/100/0|Ann|5|SmallBlind BigBlind Raise Fold Fold Call|0+0",
            "Cake.txt|Cake|303|ABCD-123456 ABCD-123457|2008-05-05 00:12:44|3|4210|Kc Kh|100/200/0|Bob|5|SmallBlind BigBlind Raise Fold Raise Push Call|0+0",
        };

        [Fact]
        public void ParsesTheHandHistoryOfEachSite()
        {
            foreach (string line in Expected)
            {
                // The fields, split on '|', are indexed in the order given in the summary above
                // Expected.
                string[] e = line.Split('|');
                List<Tournament> tournaments = new List<Tournament>();
                // The file name is the assertion message, so a failing row names its site.
                Assert.True(PokerSiteManager.Instance.Parse(DataFile(e[0]), ref tournaments), e[0]);

                Tournament tournament = Assert.Single(tournaments);
                Assert.Equal(e[1], tournament.PokerSite.Name);
                Assert.Equal(e[2], tournament.Name);
                // Game names must come out in the order they appear in the file.
                Assert.Equal(e[3], string.Join(" ", tournament.Games.ConvertAll(g => g.Name).ToArray()));

                Game game = tournament.Games[0];
                Assert.Same(tournament, game.Tournament);
                Assert.Equal(DateTime.Parse(e[4]), game.StartTime);
                Assert.Equal(int.Parse(e[5]), game.Players.Count);
                Assert.Equal(int.Parse(e[6]), game.Hero.Stack);
                Assert.Equal(e[7], string.Join(" ", game.Hero.HoleCards));
                Assert.Equal(e[8], string.Format("{0}/{1}/{2}", game.SmallBlind, game.BigBlind, game.Ante));
                Assert.Equal(e[9], game.ButtonPlayerName);
                Assert.Equal(int.Parse(e[10]), game.BoardCards.Count);
                // Actions is indexed by street, and index 0 is preflop.
                Assert.Equal(e[11], ActionTypes(game.Actions[0]));
                // The entry fee is printed as the prize pool part plus the rake, for example
                // "10+1".
                Assert.Equal(e[12], tournament.EntryFeePrizePool + "+" + tournament.EntryFeeRake);

                // the importer's next step
                foreach (Game g in tournament.Games)
                    Assert.True(g.Validate(e[0]), g.LastError);
                // ValidateTournament runs once every game of the tournament has passed Validate.
                Assert.True(PokerSiteManager.Instance.ValidateTournament(tournament));
            }
        }

        [Fact]
        public void ParsesStreetsAmountsAndAntesAsInTheFile()
        {
            List<Tournament> tournaments = new List<Tournament>();
            Assert.True(PokerSiteManager.Instance.Parse(DataFile("PokerStars.txt"), ref tournaments));
            // The second PokerStars hand is heads-up, with stacks of 5050 and 8450, Bob in the
            // small blind and Hero in the big blind.
            Game game = tournaments[0].Games[1];
            Assert.Equal("Bob", game.SmallBlindPlayerName);
            Assert.Equal("Hero", game.BigBlindPlayerName);
            Assert.Equal(new[] { 5050, 8450 }, game.Players.ConvertAll(p => p.Stack).ToArray());
            // Streets 1 to 3 are the flop, turn and river; the river holds no actions because a
            // push was called on the turn, yet the board still has all five cards.
            Assert.Equal("Check Bet Raise Call", ActionTypes(game.Actions[1]));
            Assert.Equal("Bet Push Call", ActionTypes(game.Actions[2]));
            Assert.Empty(game.Actions[3]);
            // The third flop action is the raise, and its Amount is 1800.
            Assert.Equal(1800, ((IPlayerAction)game.Actions[1][2]).Amount);
            Assert.Equal("Tc 4h 8d 2c As", string.Join(" ", game.BoardCards.ToArray()));

            tournaments.Clear();
            Assert.True(PokerSiteManager.Instance.Parse(DataFile("Microgaming.txt"), ref tournaments));
            game = tournaments[0].Games[1];
            // In the second Microgaming hand the antes come first in the preflop list as one group
            // of four items, and the blinds are 15 ante and 75 small blind.
            ActionGroup antes = Assert.IsType<ActionGroup>(game.Actions[0][0]);
            Assert.Equal(4, antes.Items.Count);
            Assert.Equal(15, game.Ante);
            Assert.Equal(75, game.SmallBlind);
        }

        [Fact]
        public void ReadsFullTiltAnteLevelsAndSittingOutSeats()
        {
            // game | ante | seats | small blind, big blind | preflop actions
            string[] expected =
            {
                "12345678901|25|Hero:3200 Bob:2450 Ann:4100 j-dog:1500|Bob Ann|Antes SmallBlind BigBlind Fold Push Fold Fold",
                "12345679012|25|Hero:3575 Bob:2325 Ann:3875 j-dog:1475|Ann j-dog|Antes SmallBlind BigBlind Call Fold Fold Check",
                "12345680123|25|Hero:3950 Bob:2300 Ann:3750 j-dog:1250|j-dog Hero|Antes SmallBlind BigBlind Fold Fold Push Call",
            };
            List<Tournament> tournaments = new List<Tournament>();
            Assert.True(PokerSiteManager.Instance.Parse(DataFile("FullTiltAnte.txt"), ref tournaments));
            Tournament tournament = Assert.Single(tournaments);
            // Each game is turned into a row in the same form as expected, so all three hands are
            // compared in order at once.
            Assert.Equal(expected, tournament.Games.ConvertAll(g => string.Join("|", g.Name, g.Ante,
                string.Join(" ", g.Players.ConvertAll(p => p.Name + ":" + p.Stack).ToArray()),
                g.SmallBlindPlayerName + " " + g.BigBlindPlayerName, ActionTypes(g.Actions[0]))).ToArray());
            // The antes group of the first hand holds four items, as many as the four seats listed
            // for it.
            Assert.Equal(4, ((ActionGroup)tournament.Games[0].Actions[0][0]).Items.Count);
            // The second hand's flop must have a check, a bet and a fold.
            Assert.Equal("Check Bet Fold", ActionTypes(tournament.Games[1].Actions[1]));
        }

        [Fact]
        public void RejectsAnotherSitesFileAndABrokenFile()
        {
            List<Tournament> tournaments = new List<Tournament>();
            // The PokerStars parser on its own is handed a Party file and must refuse it.
            IParser stars = PokerSiteManager.Instance.GetPokerSite("PokerStars").Parser;
            Assert.False(stars.Parse(DataFile("Party.txt"), ref tournaments));
            // A file that does not exist makes the manager's Parse return false.
            Assert.False(PokerSiteManager.Instance.Parse(DataFile("missing.txt"), ref tournaments));

            // a hand whose actions name a player who has no seat
            string broken = Path.GetTempFileName();
            try
            {
                string[] lines = File.ReadAllLines(DataFile("PokerStars.txt"));
                // Every line except those starting with "Seat 1:" is copied to a temporary file,
                // which the finally block deletes.
                File.WriteAllLines(broken, Array.FindAll(lines, l => !l.StartsWith("Seat 1:")));
                Assert.False(PokerSiteManager.Instance.Parse(broken, ref tournaments));
            }
            finally
            {
                File.Delete(broken);
            }
            // None of the three failed parses may leave a tournament in the shared list.
            Assert.Empty(tournaments);
        }

        [Fact]
        public void CakeHandIdGivesTournamentAndGameThroughEveryHandler()
        {
            int calls = 0;
            CakeParser parser = new CakeParser();
            // Two handlers are attached to ParseCustomAttribute: the first only counts its calls
            // and returns null, and the second returns a dictionary whose "Tournament.Name" entry
            // replaces the parsed name.
            parser.ParseCustomAttribute += delegate(string key, Dictionary<string, string> values)
            {
                calls++;
                return null;
            };
            parser.ParseCustomAttribute += delegate(string key, Dictionary<string, string> values)
            {
                Dictionary<string, string> result = new Dictionary<string, string>();
                result["Tournament.Name"] = "Cake " + values["Tournament.Name"];
                return result;
            };

            List<Tournament> tournaments = new List<Tournament>();
            Assert.True(parser.Parse(DataFile("Cake.txt"), ref tournaments));
            // Cake.txt holds two hands, and the handler that returns null is still called twice
            // although the other handler supplies a result.
            Assert.Equal(2, calls);
            Tournament tournament = Assert.Single(tournaments);
            // The parsed name "303" reaches the handler in values and comes back as "Cake 303".
            Assert.Equal("Cake 303", tournament.Name);
            Assert.Equal(PokerSiteID.Cake, tournament.PokerSiteID);
            Assert.Equal("ABCD-123456", tournament.Games[0].Name);
        }

        [Fact]
        public void ParsesABradeBexXmlHandHistory()
        {
            List<Tournament> tournaments = new List<Tournament>();
            // The XML format goes through the same manager entry point as the text files.
            Assert.True(PokerSiteManager.Instance.Parse(DataFile("BradeBex.xml"), ref tournaments));

            Tournament tournament = Assert.Single(tournaments);
            Assert.Equal("T1", tournament.Name);
            Assert.Equal(10, tournament.EntryFeePrizePool);
            Assert.Equal(1, tournament.EntryFeeRake);
            Assert.Equal(2, tournament.Games.Count);

            Game game = tournament.Games[0];
            Assert.Equal("G1", game.Name);
            Assert.Equal(new DateTime(2008, 5, 4, 20, 15, 0), game.StartTime);
            Assert.Equal(3, game.Players.Count);
            Assert.Equal("Bob", game.ButtonPlayerName);
            Assert.Equal("Ann", game.SmallBlindPlayerName);
            Assert.Equal(20, game.BigBlind);
            Assert.Equal("As Kh", string.Join(" ", game.Hero.HoleCards));
            Assert.Equal("SmallBlind BigBlind Raise Fold Call", ActionTypes(game.Actions[0]));
            Assert.Equal("Td Tc", string.Join(" ", tournament.Games[1].Hero.HoleCards));
            // The XML game must pass the same Validate as a game from a text file.
            Assert.True(game.Validate("BradeBex.xml"), game.LastError);
        }

        [Fact]
        public void SummariesComeFromTheHerosFinish()
        {
            List<TournamentSummary> summaries = new List<TournamentSummary>();
            // The Party parser returns false for ParseSummaries on its file and must add nothing,
            // since the list ends up holding the PokerStars summary alone.
            Assert.False(PokerSiteManager.Instance.GetPokerSite("Party").Parser.ParseSummaries(DataFile("Party.txt"), ref summaries));
            Assert.True(PokerSiteManager.Instance.GetPokerSite("PokerStars").Parser.ParseSummaries(DataFile("PokerStars.txt"), ref summaries));

            TournamentSummary summary = Assert.Single(summaries);
            Assert.Equal("91234567", summary.Name);
            Assert.Equal(PokerSiteID.PokerStars, summary.PokerSiteID);
            Assert.Equal("Hero", summary.HeroName);
            // The hero finished first of nine players and won 45.
            Assert.Equal(1, summary.Finish);
            Assert.Equal(45, summary.AmountWon);
            Assert.Equal(9, summary.PlayerCount);
        }
    }
}
