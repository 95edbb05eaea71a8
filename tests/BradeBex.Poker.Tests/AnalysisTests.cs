/*
 * Exercises the push-or-fold analysis of a single preflop spot. CreateGame builds and validates a
 * Game in which every player before the hero folds. Each test then reads the Recommendation, the
 * push and fold equities, the PlayerActionTree with its nodes and Outcomes, or the opponent models
 * that feed them. Some tests work on models and options directly, including saving options to
 * their files and reading them back. The options singletons are shared between tests, so a test
 * that changes one puts the old value back or saves the defaults again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using BradeBex;
using BradeBex.General;
using BradeBex.OpponentModel;
using BradeBex.Poker;
using Xunit;

namespace BradeBex.Poker.Tests
{
    public class AnalysisTests
    {
        /// <summary>
        /// Players P1.. in seat order, the last two the blinds, blinds 100/200 (ante 20) or 50/100
        /// (ante 10); everyone before the hero folds. PokerStars "Full Table" pays 50/30/20.
        /// </summary>
        private static Game CreateGame(int[] stacks, int heroIndex, string heroCards, int bigBlind, bool heroPushes = false)
        {
            // The PokerStars site and the Full Table structure give the game a tournament whose
            // structure the analysis can look up. Tournament resolves both by name on each read.
            Tournament tournament = new Tournament();
            tournament.PokerSiteID = PokerSiteID.PokerStars;
            tournament.TournamentStructureName = "Full Table";

            Game game = new Game();
            game.Name = "analysis";
            game.Tournament = tournament;
            game.SmallBlind = bigBlind / 2;
            game.BigBlind = bigBlind;
            // Integer division: a big blind of 100 gives a small blind of 50 and an ante of 10,
            // while 8 gives 4 and an ante of 0.
            game.Ante = bigBlind / 10;
            int playerCount = stacks.Length;
            for (int i = 0; i < playerCount; i++)
                game.AddPlayer("P" + (i + 1), i + 1, stacks[i]);
            game.HeroPlayerName = "P" + (heroIndex + 1);
            // Positions are counted from the end. With six players the button is P4, the small
            // blind P5 and the big blind P6; with three players they are P1, P2 and P3.
            game.ButtonPlayerName = "P" + (playerCount - 2);
            game.SmallBlindPlayerName = "P" + (playerCount - 1);
            game.BigBlindPlayerName = "P" + playerCount;

            List<IAction> preflop = game.Actions[(int)Game.StreetDefs.Preflop];
            // The blinds are posted before any fold. Then P1 up to the player before the hero
            // fold, so hero index 3 gives folds by P1, P2 and P3.
            preflop.Add(new GamePlayerAction(game.FindPlayerByName("P" + (playerCount - 1)), ActionType.SmallBlind, 0, bigBlind / 2));
            preflop.Add(new GamePlayerAction(game.FindPlayerByName("P" + playerCount), ActionType.BigBlind, 0, bigBlind));
            for (int i = 0; i < heroIndex; i++)
                preflop.Add(new GamePlayerAction(game.FindPlayerByName("P" + (i + 1)), ActionType.Fold, 0, 0));
            if (heroPushes)
                preflop.Add(new GamePlayerAction(game.FindPlayerByName("P" + (heroIndex + 1)), ActionType.Push, 0, 0));
            // Validation must pass before the hole cards are set; if it fails, the assertion shows
            // LastError.
            Assert.True(game.Validate("test"), game.LastError);
            game.Hero.HoleCards = DeckUtil.StringToCards(heroCards);
            return game;
        }

        /// <summary>
        /// Six players, the hero on the button with the given stack, three folds before it.
        /// </summary>
        [Fact]
        public void FirstInHeroWhoPushedMayPushOrFold()
        {
            // 10 big blinds on the button, no ante
            Game game = CreateGame(new int[] { 80, 120, 120 }, 0, "As9s", 8, true);
            // AllowableActions is a flags value and must be exactly Push together with Fold.
            Assert.Equal(ActionType.Push | ActionType.Fold, game.Hero.AllowableActions);
            Assert.Contains(game.Recommendation, new ActionType[] { ActionType.Push, ActionType.Fold });
        }

        [Fact]
        public void EquityFoldSumsEveryOutcomeOfTheFoldBranch()
        {
            // The hero is P4 with 1000 chips; after P1 to P3 fold, only the blinds P5 and P6
            // remain.
            Game game = CreateSixHanded(1000, "AhAd");
            double fold = game.EquityFold;
            PlayerActionTree tree = game.PlayerActionTree;
            // The fold view limits the tree to what follows the hero's fold. HeroNode.NextNode is
            // the first node after the hero, and FirstNode is its first child.
            tree.ViewMode = PlayerActionTree.ViewFilter.Fold;
            PlayerActionTreeNode bigBlindCalls = (PlayerActionTreeNode)tree.HeroNode.NextNode.FirstNode;
            // Once the hero is out only the blinds can win, so the winner indices are 4 and 5, the
            // zero-based seats of P5 and P6.
            Assert.Equal(new int[] { 4, 5 }, bigBlindCalls.Outcomes.Cast<Outcome>().Select(o => o.WinnerIndex).OrderBy(i => i));
            // Fold equity must match the probability-weighted sum over the fold branch to nine
            // decimal places.
            Assert.Equal(SumOutcomes((PlayerActionTreeNode)tree.HeroNode.NextNode), fold, 9);
        }

        /// <summary>
        /// Walks a chain of siblings through NextNode and recurses into each node's children
        /// through FirstNode, adding GlobalProbability times Equity for every outcome. A disabled
        /// node is skipped together with everything under it, and a null node ends the walk with 0.
        /// </summary>
        private static double SumOutcomes(PlayerActionTreeNode node)
        {
            double sum = 0;
            for (; null != node; node = (PlayerActionTreeNode)node.NextNode)
            {
                if (node.Enabled)
                    sum += node.Outcomes.Cast<Outcome>().Sum(o => o.GlobalProbability * o.Equity) + SumOutcomes((PlayerActionTreeNode)node.FirstNode);
            }
            return sum;
        }

        [Fact]
        public void FoldViewListsTheFoldBranchOfAFirstInHero()
        {
            Game game = CreateSixHanded(1000, "AhAd");
            game.PlayerActionTree.ViewMode = PlayerActionTree.ViewFilter.Fold;
            ArrayList rows = game.PlayerActionTree.Root.TreeNodeDataList;
            Assert.Equal("P5", ((TreeNodeData)rows[0]).Items[Game.AnalysisDetailsDataColumnName.Action.ToString()]);
            // The rows include the node below the first node after the hero, so the fold view
            // lists deeper nodes and not only the top level.
            Assert.Contains(rows.Cast<TreeNodeData>(), row => row.DataObject == game.PlayerActionTree.HeroNode.NextNode.FirstNode);
        }

        private static Game CreateSixHanded(int heroStack, string heroCards)
        {
            // Stacks are P1 3000, P2 2500, P3 2000, the hero P4, P5 2500 and P6 2000, with blinds
            // of 50/100 and an ante of 10.
            return CreateGame(new int[] { 3000, 2500, 2000, heroStack, 2500, 2000 }, 3, heroCards, 100);
        }

        [Fact]
        public void StrongShortStackPushesWeakDeepStackFolds()
        {
            // Five big blinds with aces must push, while forty big blinds with seven-deuce must
            // fold.
            Game shortGame = CreateSixHanded(500, "AsAh");
            Assert.True(shortGame.CanAnalyze);
            Assert.Equal(ActionType.Push, shortGame.Recommendation);
            Assert.True(shortGame.EquityPush > shortGame.EquityFold);

            Game deepGame = CreateSixHanded(4000, "7h2d");
            Assert.Equal(ActionType.Fold, deepGame.Recommendation);
            // The deep case is checked against fold equity plus Hero.HeroEdge, so push must fall
            // short even after that margin.
            Assert.True(deepGame.EquityPush < deepGame.EquityFold + deepGame.Hero.HeroEdge);
        }

        [Fact]
        public void EquityFollowsTheCardsAndAUserRangeUntilCleared()
        {
            Game game = CreateSixHanded(1000, "KsJh");
            double push = game.EquityPush;
            double fold = game.EquityFold;

            // The hole cards are set back before comparing, so the check holds whatever
            // AnalyzeHand leaves on the hero.
            Assert.True(game.AnalyzeHand("72") < game.AnalyzeHand("AA"));
            game.Hero.HoleCards = DeckUtil.StringToCards("KsJh");
            Assert.Equal(push, game.EquityPush, 9);

            Player smallBlind = game.FindPlayerByName("P5");
            Assert.Equal(AverageOpponentModel.NAME, smallBlind.OpponentModelName);
            // Setting a call range by hand renames the model to Overridden. It changes push equity
            // but leaves fold equity as it was.
            smallBlind.CallHeroRange = new HandRange(0.6);
            Assert.Equal(0.6, smallBlind.CallHeroRange.IncludeRange, 9);
            Assert.Equal("Overridden", smallBlind.OpponentModelName);
            Assert.NotEqual(push, game.EquityPush, 4);
            Assert.Equal(fold, game.EquityFold, 9);

            // Clearing the user-defined ranges brings back both the model name and the original
            // push equity.
            smallBlind.ClearUserDefinedHandRanges();
            Assert.Equal(push, game.EquityPush, 9);
            Assert.Equal(AverageOpponentModel.NAME, smallBlind.OpponentModelName);
        }

        [Fact]
        public void ChipEquityModeDiffersFromIcmOnTheBubble()
        {
            // four players, three paid; the hero in the small blind against the big stack
            int[] stacks = { 1000, 1200, 3000, 5000 };
            // Hero index 2 is P3 with 3000 chips in the small blind. P4, with 5000, is the big
            // blind, P1 and P2 fold, and the blinds are 100/200 with an ante of 20.
            Game icm = CreateGame(stacks, 2, "KsQh", 200);
            Game chips = CreateGame(stacks, 2, "KsQh", 200);
            // The same spot with ChipEquityMode set measures equity in chips, so it can prefer a
            // push that the ICM game rejects.
            chips.Flags |= Game.GameFlags.ChipEquityMode;

            Assert.InRange(chips.EquityFold, 2500, 3500);
            // Push chip equity must lie between the fold equity and 6040, which is twice the
            // hero's 3000 plus 40.
            Assert.InRange(chips.EquityPush, chips.EquityFold, 2 * 3000 + 2 * 20);
            Assert.Equal(ActionType.Push, chips.Recommendation);

            // Under ICM the fold equity is a share of the prize pool, here between 0.2 and 0.35.
            Assert.InRange(icm.EquityFold, 0.2, 0.35);
            Assert.Equal(ActionType.Fold, icm.Recommendation);
        }

        [Fact]
        public void QualifyingOutcomeCarriesAFutureGame()
        {
            // the folded P1 stays short in every outcome
            Game game = CreateGame(new int[] { 400, 3000, 2500, 600, 2500, 2000 }, 3, "AsKs", 100);
            double push = game.EquityPush;
            // The flag is checked only after EquityPush has been read.
            Assert.Equal(Game.GameFlags.PossibleFutureGame, game.Flags & Game.GameFlags.PossibleFutureGame);

            int futureGames = 0;
            bool differs = false;
            foreach (TreeNodeData row in game.PlayerActionTree.Root.TreeNodeDataList)
            {
                Outcome outcome = row.DataObject as Outcome;
                // Rows that are not outcomes are skipped, as are outcomes of 1% or less and
                // outcomes in which the hero has no chips left.
                if (null == outcome || 0.01 >= outcome.GlobalProbability || 0 == outcome.Stacks[game.Hero.Index])
                    continue;
                FutureGame futureGame = outcome.FutureGame;
                Assert.NotNull(futureGame);
                ++futureGames;
                // Each future game is one level deep, has P1 as its big blind, and supplies the
                // outcome's equity.
                Assert.Equal(1, futureGame.RecursionLevel);
                Assert.Equal("P1", futureGame.BigBlindPlayer.Name);
                Assert.Equal(futureGame.Equity, outcome.Equity, 9);
                // At least one outcome must differ by more than 0.0001 from plain ICM on its
                // stacks, which shows that the future game changed the equity.
                differs |= 0.0001 < Math.Abs(ICM.ComputeDollarEquity(outcome.Stacks, game.Hero.Index) - outcome.Equity);
            }
            Assert.True(2 <= futureGames);
            Assert.True(differs);

            // With 4000 chips behind, the flag stays clear.
            Game deep = CreateSixHanded(4000, "AsKs");
            Assert.True(deep.EquityPush > 0);
            Assert.Equal(Game.GameFlags.None, deep.Flags & Game.GameFlags.PossibleFutureGame);
        }

        [Fact]
        public void FutureNodeOfAnOpponentWhoGoesAllInIsAPush()
        {
            Game game = CreateSixHanded(1000, "KsJh");
            // A call node for P1 of 500; after Initialize, its first child must be a Push node.
            FutureGamePlayerActionTreeNode call = new FutureGamePlayerActionTreeNode(game.PlayerActionTree, game.Players[0], ActionType.Call, 500);
            call.Initialize();
            Assert.Equal(ActionType.Push, ((PlayerActionTreeNode)call.FirstNode).ActionType);
        }

        [Fact]
        public void OutcomeBelowANodeWithoutPlayerHasStacks()
        {
            Game game = CreateSixHanded(1000, "KsJh");
            // The outer node has no player, and the outcome below it must still work out stacks
            // from the game.
            PlayerActionTreeNode world = new PlayerActionTreeNode(game.PlayerActionTree, null, ActionType.None, 0, PlayerActionTree.ViewFilter.Both);
            PlayerActionTreeNode push = new PlayerActionTreeNode(game.PlayerActionTree, game.Hero, ActionType.Push, 1000, PlayerActionTree.ViewFilter.Both);
            world.AddChild(push);
            Outcome heroWins = new Outcome(push, game.Hero.Index);
            // The hero wins the blinds and antes. Every player pays the ante of 10, P5 a further
            // 50 and P6 a further 100, so the hero ends with 1000 - 10 + 60 + 150 = 1200.
            Assert.Equal(new int[] { 2990, 2490, 1990, 1200, 2440, 1890 }, heroWins.Stacks);
        }

        [Fact]
        public void AnalysisIsWrittenOut()
        {
            Game game = CreateSixHanded(1000, "KsJh");
            PlayerActionTreeNode root = game.PlayerActionTree.Root;

            MemoryStream stream = new MemoryStream();
            StreamWriter writer = new StreamWriter(stream);
            root.Dump(writer);
            // The writer buffers, so it is flushed before the stream's bytes are read.
            writer.Flush();
            string dump = Encoding.UTF8.GetString(stream.ToArray());
            Assert.StartsWith("  Node         : P4", dump);
            Assert.Contains("      childNode      : P4|P5", dump);
            Assert.Contains("      Outcome      : P4|P6: w=P6", dump);

            // The first row is the root, and the next row is an outcome one level deeper, in which
            // the hero wins with a win rate of 1.000.
            ArrayList rows = root.TreeNodeDataList;
            TreeNodeData first = (TreeNodeData)rows[0];
            Assert.Same(root, first.DataObject);
            Assert.Equal("P4", first.Items[Game.AnalysisDetailsDataColumnName.Action.ToString()]);
            Assert.Equal("1.00", first.Items[Game.AnalysisDetailsDataColumnName.HoldRange.ToString()]);
            Outcome heroWins = (Outcome)((TreeNodeData)rows[1]).DataObject;
            Assert.Equal(1, ((TreeNodeData)rows[1]).IndentLevel);
            Assert.Equal("1.000", ((TreeNodeData)rows[1]).Items[Game.AnalysisDetailsDataColumnName.WinRate.ToString()]);

            XmlElement element = heroWins.ToElement(new XmlDocument());
            Assert.Equal("P4", element.GetAttribute("WinnerName"));
            // The equity mode shows as $ because the game is not in ChipEquityMode.
            Assert.Equal("$", element.GetAttribute("equityMode"));
            Assert.Equal(string.Format("{0:0.000}", heroWins.Equity), element.GetAttribute("Equity"));

            Player smallBlind = game.FindPlayerByName("P5");
            double push = game.EquityPush;
            // The grade is five digits from 1 to 5, the first at least as large as the last, and
            // computing it must leave push equity unchanged.
            string grade = smallBlind.GetQuickPlayerAnalysisAttribute(game.FindCallPlayerActionNode(smallBlind));
            Assert.Matches("^[1-5]{5}$", grade);
            Assert.True(grade[0] >= grade[4]);
            Assert.Equal(push, game.EquityPush, 9);
        }

        [Fact]
        public void AverageModelPushesWiderWhenShorterAndIsTheFallback()
        {
            IOpponentModel average = OpponentModelManager.Instance.OpponentModels[AverageOpponentModel.NAME];
            // The average model must shove wider at 500 chips than at 2000.
            Assert.True(Shove(average, 500) > Shove(average, 2000));
            Assert.InRange(Shove(average, 2000), 0.05, 0.3);

            Game game = CreateSixHanded(1000, "KsJh");
            Player smallBlind = game.FindPlayerByName("P5");
            double range = smallBlind.CallHeroRange.IncludeRange;
            // An unknown model name leaves the range unchanged.
            smallBlind.OpponentModelName = "NoSuchModel";
            Assert.Equal(range, smallBlind.CallHeroRange.IncludeRange, 9);

            string name = AnalysisOpponentOptions.Instance.DefaultOpponentModelName;
            try
            {
                // With an unknown default name, the manager still hands out the average model; the
                // finally block puts the setting back.
                AnalysisOpponentOptions.Instance.DefaultOpponentModelName = "NoSuchModel";
                Assert.Same(average, OpponentModelManager.Instance.DefaultOpponentModel);
            }
            finally
            {
                AnalysisOpponentOptions.Instance.DefaultOpponentModelName = name;
            }

            Assert.Contains(AverageOpponentModel.NAME, new OpponentModelConverter().GetStandardValues(null).Cast<string>());
            Assert.Contains(AverageOpponentModel.NAME, new AnalysisOpponentOptions.OpponentModelConverter().GetStandardValues(null).Cast<string>());
        }

        /// <summary>
        /// The range of the first of six players, everyone else holding the same stack.
        /// </summary>
        private static double Shove(IOpponentModel model, int stack)
        {
            // The constructor arguments are passed as they stand. All six players start level, and
            // P0's FirstBet is set to its whole stack before the estimate for index 0.
            EOMGame game = new EOMGame(1, 50, 100, 10, 3);
            for (int i = 0; i < 6; i++)
                game.IPlayers.Add(new EOMPlayer(game, "P" + i, stack, 0, 0, string.Empty));
            game.IPlayers[0].FirstBet = stack;
            return model.EstimateIncludeHandRange(game, 0);
        }

        [Fact]
        public void OptionsSaveAndReloadDefaultsIncluded()
        {
            AnalysisOpponentOptions opponentOptions = new AnalysisOpponentOptions();
            Assert.True(opponentOptions.EmpiricalOpponentModel);
            Assert.Equal(1.0, opponentOptions.OpponentLooseness);
            Assert.Equal("Average", opponentOptions.DefaultOpponentModelName);
            opponentOptions.OpponentCall1RangeMax = 80;
            // Save writes the options file, and reading it back shows both the change and the
            // defaults. The Instance also reports 80, so saving reaches the shared instance.
            opponentOptions.Save();
            AnalysisOpponentOptions opponentReload = Reload<AnalysisOpponentOptions>();
            Assert.True(opponentReload.EmpiricalOpponentModel);
            Assert.Equal(1.0, opponentReload.OpponentLooseness);
            Assert.Equal("Average", opponentReload.DefaultOpponentModelName);
            Assert.Equal(80, opponentReload.OpponentCall1RangeMax, 9);
            Assert.Equal(80, AnalysisOpponentOptions.Instance.OpponentCall1RangeMax, 9);
            // Saving a fresh instance writes the defaults back, so other tests start from them.
            new AnalysisOpponentOptions().Save();

            AnalysisOptions options = new AnalysisOptions();
            options.MaximumEdge = 3;
            options.Save();
            AnalysisOptions reload = Reload<AnalysisOptions>();
            Assert.Equal(1.0, reload.EdgeScale);
            Assert.Equal(0.0, reload.MinimumEdge);
            Assert.Equal(3.0, reload.MaximumEdge);
            new AnalysisOptions().Save();
            // After the defaults are saved, the shared AnalysisOptions again reports 1.0.
            Assert.Equal(1.0, AnalysisOptions.Instance.MaximumEdge);
        }

        private static T Reload<T>()
        {
            // The file is named after the options type and read back with XmlSerializer.
            using (StreamReader reader = new StreamReader(FileUtil.GetOptionsFilePath(typeof(T).Name)))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        [Fact]
        public void PlayersWhoFoldedBeforeTheHeroStayOut()
        {
            Game game = CreateSixHanded(1000, "KsJh");
            // P1 folded before the hero and gets no call node. Only P5 and P6 remain, which gives
            // the hero node two children.
            Assert.Null(game.FindCallPlayerActionNode(game.FindPlayerByName("P1")));
            Assert.NotNull(game.FindCallPlayerActionNode(game.FindPlayerByName("P6")));
            Assert.Equal(2, game.PlayerActionTree.HeroNode.ChildCount);
        }

        [Fact]
        public void OpponentRangeLimitsArePercent()
        {
            double minimum = AnalysisOpponentOptions.Instance.OpponentCall1RangeMin;
            try
            {
                AnalysisOpponentOptions.Instance.OpponentCall1RangeMin = 50;
                Game game = CreateSixHanded(1000, "KsJh");
                // The minimum is given in percent: 50 becomes an include range of 0.5.
                Assert.Equal(0.5, game.FindPlayerByName("P5").CallHeroRange.IncludeRange, 9);
            }
            finally
            {
                AnalysisOpponentOptions.Instance.OpponentCall1RangeMin = minimum;
            }
        }

        [Fact]
        public void EmpiricalModelCountsWhatPlayersDid()
        {
            EmpiricalOpponentModel model = new EmpiricalOpponentModel();
            for (int hand = 0; hand < 4; hand++)
            {
                EOMGame played = new EOMGame(hand, 50, 100, 0, 0);
                for (int i = 0; i < 3; i++)
                    played.IPlayers.Add(new EOMPlayer(played, "P" + i, 1000, (0 == i && 0 == hand) ? 1000 : 0, 0, string.Empty));
                model.AddGame(played);
            }
            Assert.Equal(0.25, model.EstimateIncludeHandRange(Situation(1000), 0), 9);
            // At 3000 chips the estimate must be 0.
            Assert.Equal(0.0, model.EstimateIncludeHandRange(Situation(3000), 0));
        }

        /// <summary>
        /// Three players with equal stacks and no other values set, used only as a situation to
        /// estimate.
        /// </summary>
        private static EOMGame Situation(int stack)
        {
            EOMGame game = new EOMGame(0, 50, 100, 0, 0);
            for (int i = 0; i < 3; i++)
                game.IPlayers.Add(new EOMPlayer(game, "P" + i, stack, 0, 0, string.Empty));
            return game;
        }
    }
}
