/*
 * Runs Game and Player on a six-handed preflop hand built in code. The tests check seat positions,
 * derived actions, stacks, betting options and validation errors. They also check that a call
 * costing nothing is rewritten as a check, and they check XML, text and DataRow output. Other
 * tests cover game sorting, the fields of TournamentData and the list behaviour of
 * TreeNodeDataCollection. Each test that reads derived player values calls Validate first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using BradeBex;
using BradeBex.Poker;
using Xunit;

namespace BradeBex.Poker.Tests
{
    public class GameTests
    {
        /// <summary>
        /// Six players in seat order, blinds 50/100, ante 10; P1 folds, P2 pushes, P3 calls and the
        /// hero P4 on the button is to act.
        /// </summary>
        private static Game CreateGame()
        {
            Game game = new Game();
            game.Name = "1";
            game.SmallBlind = 50;
            game.BigBlind = 100;
            game.Ante = 10;
            int[] stacks = { 1500, 1500, 3000, 2000, 1200, 800 };
            for (int i = 0; i < stacks.Length; i++)
                game.AddPlayer(i + 1, "P" + (i + 1), i + 1, stacks[i]);
            game.HeroPlayerName = "P4";
            game.ButtonPlayerName = "P4";
            game.SmallBlindPlayerName = "P5";
            game.BigBlindPlayerName = "P6";

            // Only the preflop street is filled. The push is added with amount 0 and the call with
            // 1490, and the tests expect validation to give the push its 1490 (a 1500 stack less
            // the 10 ante).
            List<IAction> preflop = game.Actions[(int)Game.StreetDefs.Preflop];
            preflop.Add(new GamePlayerAction(game.FindPlayerByName("P5"), ActionType.SmallBlind, 0, 50));
            preflop.Add(new GamePlayerAction(game.FindPlayerByName("P6"), ActionType.BigBlind, 0, 100));
            preflop.Add(new GamePlayerAction(game.FindPlayerByName("P1"), ActionType.Fold, 0, 0));
            preflop.Add(new GamePlayerAction(game.FindPlayerByName("P2"), ActionType.Push, 0, 0));
            preflop.Add(new GamePlayerAction(game.FindPlayerByName("P3"), ActionType.Call, 0, 1490));
            return game;
        }

        [Fact]
        public void GameBuiltByCodeValidatesAndReadsBack()
        {
            Game game = CreateGame();
            // Reversing the list checks that Validate restores seat order, because the loop below
            // expects P1..P6 at indexes 0..5.
            game.Players.Reverse();
            Assert.True(game.Validate("test"), game.LastError);

            // Positions count from the button P4: P5 and P6 are the blinds, P3 is the cutoff, and
            // P1 and P2 act first.
            string[] positions = { "UTG", "UTG+1", "CO", "BTN", "SB", "BB" };
            for (int i = 0; i < 6; i++)
            {
                Assert.Equal("P" + (i + 1), game.Players[i].Name);
                Assert.Equal(positions[i], game.Players[i].AbbreviatedPlayerPosition);
            }

            Player hero = game.Hero;
            Assert.Equal(3, hero.Index);
            Assert.Equal(ActionType.Fold, game.Players[0].FirstAction.Type);
            Assert.Equal(ActionType.Push, game.Players[1].FirstAction.Type);
            Assert.Equal(1490, game.Players[1].FirstAction.StreetAmount);
            Assert.Equal(ActionType.Call, game.Players[2].FirstAction.Type);
            Assert.Equal(1490, game.Players[2].FirstAction.Amount);
            Assert.Equal(1490, game.Players[1].FirstBet);

            // P1 folds and loses only the ante (1500 - 10 = 1490). P3 pays the ante and a 1490
            // call from 3000, leaving 1510. P6 pays the ante and the 100 blind from 800, leaving
            // 690.
            Assert.Equal(1490, game.Players[0].StackAfterAction);
            Assert.Equal(1510, game.Players[2].StackAfterAction);
            Assert.Equal(690, game.Players[5].StackAfterAction);

            // Facing the 1490 push, the hero may fold or push but, as asserted, may neither check
            // nor call.
            Assert.True(hero.AllowFold);
            Assert.True(hero.AllowPush);
            Assert.False(hero.AllowCheck);
            Assert.False(hero.AllowCall);
            Assert.Equal(1490, hero.ComputeAmountToCall());
            // 2880 is the 1490 bet plus the 1390 by which it raised over the 100 big blind.
            Assert.Equal(2880, hero.GetMinRaiseAmount());
            // P3's 3000 covers both the hero's 2000 and P5's 1200, so each effective stack equals
            // that player's own stack.
            Assert.Equal(2000, hero.EffectiveStack);
            Assert.Equal(1200, game.Players[4].EffectiveStack);
            // 2000 / 100 big blind = 20 big blinds.
            Assert.Equal(20.0, hero.StackInBigBlinds);
        }

        [Fact]
        public void ActionOfUnknownPlayerFailsValidation()
        {
            Game game = CreateGame();
            // A player made with new Player is not in the game's list, so its action fails
            // validation, and the error names the file that was passed to Validate.
            game.Actions[0].Add(new GamePlayerAction(new Player(game, "Ghost", 9, 100), ActionType.Call, 0, 100));
            Assert.False(game.Validate("ghost.txt"));
            Assert.Contains("ghost.txt", game.LastError);

            Game noHero = CreateGame();
            // A hero name that matches no player also fails validation, and the error quotes that
            // name.
            noHero.HeroPlayerName = "Nobody";
            Assert.False(noHero.Validate("test"));
            Assert.Contains("Nobody", noHero.LastError);
        }

        [Theory]
        [InlineData(800, 100)]
        [InlineData(150, 0)] // less than the blind left behind, no amount given
        public void CallThatMatchesWhatIsInBecomesCheckOfNothing(int bigBlindStack, int amount)
        {
            Game game = CreateGame();
            Player bigBlind = game.FindPlayerByName("P6");
            bigBlind.Stack = bigBlindStack;
            // Removes the fold, push and call so that only the blinds remain. Then the small blind
            // completes for 50 and the big blind "calls" with nothing owed.
            game.Actions[0].RemoveRange(2, 3);
            game.Actions[0].Add(new GamePlayerAction(game.FindPlayerByName("P5"), ActionType.Call, 0, 50));
            game.Actions[0].Add(new GamePlayerAction(bigBlind, ActionType.Call, 0, amount));
            Assert.True(game.Validate("test"), game.LastError);

            // Index 3 is the big blind's call. Whether it was given 100, or 0 with a 150 stack,
            // validation turns it into a check of 0 that leaves the stack unchanged.
            IPlayerAction check = (IPlayerAction)game.Actions[0][3];
            Assert.Equal(ActionType.Check, check.Type);
            Assert.Equal(0, check.Amount);
            Assert.Equal(check.StartingStack, check.CurrentStack);
        }

        [Fact]
        public void PlayersAndActionsAreWrittenOut()
        {
            Game game = CreateGame();
            Assert.True(game.Validate("test"), game.LastError);
            XmlDocument doc = new XmlDocument();

            XmlElement player = game.FindPlayerByName("P6").ToElement(doc);
            // Posted is 110, the 10 ante plus the 100 blind. Index is zero-based while Seat is
            // one-based, and Stack is the starting stack.
            Assert.Equal("<Player Name=\"P6\" Index=\"5\" Stack=\"800\" Seat=\"6\" Posted=\"110\" />", player.OuterXml);

            XmlElement action = ((IPlayerAction)game.Actions[0][3]).ToElement(doc);
            // Index 3 is the push, which was added with 0. The XML shows the 1490 worked out
            // during validation.
            Assert.Equal("<Action name=\"P2\" type=\"Push\" amount=\"1490\" />", action.OuterXml);

            StringWriter text = new StringWriter();
            // Each line of the Dump output shows the starting stack, then the amount posted after
            // a minus sign, then the first action with its amount. P6 posted but took no action,
            // so its line has no action.
            using (StreamWriter writer = new StreamWriter(new MemoryStream()))
            {
                foreach (Player p in game.Players)
                    p.Dump(writer);
                writer.Flush();
                writer.BaseStream.Position = 0;
                text.Write(new StreamReader(writer.BaseStream).ReadToEnd());
            }
            string[] lines = text.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("  P1 (1500-10 Fold)", lines[0]);
            Assert.Equal("  P2 (1500-10 Push 1490)", lines[1]);
            Assert.Equal("  P3 (3000-10 Call 1490)", lines[2]);
            Assert.Equal("  P6 (800-110)", lines[5]);

            // A tournament with a site and a structure is set on the game before any DataRow is
            // built.
            game.Tournament = new Tournament { PokerSiteID = PokerSiteID.PokerStars, TournamentStructureName = "Full Table" };
            System.Data.DataTable table = new System.Data.DataTable();
            table.Columns.AddRange(Player.DataColumns);
            System.Data.DataRow pusher = game.FindPlayerByName("P2").ToDataRow(table);
            Assert.Equal("P2", pusher[(int)Player.DataColumnName.Name]);
            Assert.Equal("1500", pusher[(int)Player.DataColumnName.Stack].ToString());
            Assert.Equal("Push 1490", pusher[(int)Player.DataColumnName.Action]);
            double equity = double.Parse(pusher[(int)Player.DataColumnName.Equity].ToString());
            Assert.InRange(equity, 0.05, 0.2);
            System.Data.DataRow bigBlind = game.FindPlayerByName("P6").ToDataRow(table);
            // P6 only posted blinds, so its Action cell is DBNull and not an empty string.
            Assert.Equal(DBNull.Value, bigBlind[(int)Player.DataColumnName.Action]);
        }

        [Fact]
        public void GamesSortByStartTimeThenNumberThenName()
        {
            // Expected order: "9" and "10" in numeric order, then the two timed games by start
            // time, then "x" last.
            Game early = new Game { Name = "b", StartTime = new DateTime(2008, 5, 4, 20, 0, 0) };
            Game late = new Game { Name = "a", StartTime = new DateTime(2008, 5, 4, 21, 0, 0) };
            Game nine = new Game { Name = "9" };
            Game ten = new Game { Name = "10" };
            Game text = new Game { Name = "x" };
            ArrayList games = new ArrayList { text, late, ten, early, nine };
            games.Sort(new GameComparer());
            Assert.Equal(new object[] { nine, ten, early, late, text }, games.ToArray());

            Tournament tournament = new Tournament { ID = 7, Name = "303" };
            tournament.Games.Add(late);
            // TournamentData takes its Date and Start from the added game's start time, in the
            // short date and short time forms.
            TournamentData data = new TournamentData(tournament);
            Assert.Equal(7, data.ID);
            Assert.Equal("303", data.Name);
            Assert.Equal(late.StartTime.ToShortDateString(), data.Date);
            Assert.Equal(late.StartTime.ToShortTimeString(), data.Start);
        }

        [Fact]
        public void TreeNodeDataCollectionBindsLikeAList()
        {
            TreeNodeDataCollection rows = new TreeNodeDataCollection();
            // AddNew appends a new item and returns it, so indexes follow insertion order. After
            // Remove, the later items shift down.
            TreeNodeData first = (TreeNodeData)rows.AddNew();
            TreeNodeData second = (TreeNodeData)rows.AddNew();
            first.Items["Action"] = "P1";
            Assert.Equal(2, rows.Count);
            Assert.Same(second, rows[1]);
            Assert.Equal("P1", rows[0].Items["Action"]);

            rows.Remove(first);
            Assert.Equal(1, rows.Count);
            Assert.Same(second, rows[0]);
        }
    }
}
