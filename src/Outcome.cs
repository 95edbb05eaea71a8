/*
 * Models one result at a node of a player action tree: who wins the main pot and, optionally, who
 * wins a side pot, with -1 meaning no side pot winner. From the node's hand ranges and the current
 * hand ranking it derives how likely this result is, redistributes every player's chips into the
 * stacks that would follow, and turns those stacks into hero equity either through a follow-on
 * FutureGame or through ICM chip or dollar equity. Stacks and a qualifying FutureGame are cached
 * once built, while Probability and Equity are recomputed on each read.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;

using BradeBex.Localization;
using BradeBex.General;

namespace BradeBex.Poker
{
    public class Outcome
    {
        /// <summary>
        /// The equity field starts at -1 and stacks and future game at null; they are filled in
        /// only when Equity, Stacks or FutureGame is read.
        /// </summary>
        public Outcome(PlayerActionTreeNode playerActionTreeNode, int winnerIndex)
        {
            _playerActionTreeNode = playerActionTreeNode;
            _winnerIndex = winnerIndex;
            _sidePotWinnerIndex = -1;

            _equity = -1.0;
            _stacks = null;
            _futureGame = null;
        }

        public Outcome(PlayerActionTreeNode playerActionTreeNode, int winnerIndex, int sidePotWinnerIndex):
            this(playerActionTreeNode, winnerIndex)
        {
            _sidePotWinnerIndex = sidePotWinnerIndex;
        }

        public PlayerActionTreeNode ActionNode
        {
            get { return _playerActionTreeNode; }
        }

        /// <summary>
        /// Conditional chance of this result given that play reached the node.
        /// </summary>
        public double Probability
        {
            get
            {
                HandRange handRange = _playerActionTreeNode.HandRange;
                // Equal include and exclude hand ranks give this outcome probability 0.
                if (handRange.IncludeRangeHandRank == handRange.ExcludeRangeHandRank)
                    return 0.0;

                // Exact type comparison, so only a FutureGame itself and not a derived type takes
                // this branch.
                if( typeof(FutureGame) == ParentGame.GetType() )
                {
                    // skip the probability computation for outcomes in the first future game
                    PlayerActionTreeNode parentActionTreeNode = _playerActionTreeNode.Parent as PlayerActionTreeNode;
                    // Null both for a root-level node and for a parent that is not a
                    // PlayerActionTreeNode; such outcomes count as certain.
                    if( null == parentActionTreeNode )
                        return 1.0;

                    HandRange parentHandRange = parentActionTreeNode.HandRange;

                    // Heads-up win rate of this node's range against its parent's range; 0 counts
                    // this node's wins, 1 counts the parent's.
                    if( _playerActionTreeNode.Player.Index == _winnerIndex )
                    {
                        return GetWinRate(0, handRange, parentHandRange);
                    }
                    else
                    {
                        return GetWinRate(1, handRange, parentHandRange);
                    }
                }

                return ComputeWinRate();
            }
        }

        /// <summary>
        /// Chance of reaching this node times the chance of this result there, e.g. 0.2 × 0.45 =
        /// 0.09; it is compared against MIN_GLOBAL_PROBABILITY and passed to dollar equity.
        /// </summary>
        public double GlobalProbability
        {
            get { return _playerActionTreeNode.GlobalProbability * Probability; }
        }

        public FutureGame FutureGame
        {
            get 
            {
                // Only a built game is cached, so while the conditions fail they are checked again
                // on every read, which also forces Stacks to be computed.
                if( null != _futureGame )
                    return _futureGame;

                Game game = _playerActionTreeNode.Player.Game;
                // A follow-on game needs the game flagged for it, a hero left with chips, a global
                // probability above 0.01 (0.009 gives none) and FutureGame.IsQualified; the &&
                // order means Stacks is computed only once the flag is set.
                if( 0 != (Game.GameFlags.PossibleFutureGame & game.Flags) &&
                    0 < Stacks[game.Hero.Index] &&
                    MIN_GLOBAL_PROBABILITY < GlobalProbability 
                    && FutureGame.IsQualified(game, Stacks) )
                {
                    _futureGame = new FutureGame(this);
                }
                return _futureGame;
            }
        }

        public int WinnerIndex
        {
            get { return _winnerIndex; }
        }

        public Game ParentGame
        {
            get
            {
                System.Diagnostics.Debug.Assert(null != _playerActionTreeNode);
                System.Diagnostics.Debug.Assert(null != _playerActionTreeNode.Player);

                return _playerActionTreeNode.Player.Game; 
            }
        }

        /// <summary>
        /// Computed once; callers get the cached array itself, so changes they make to it persist.
        /// </summary>
        public int[] Stacks 
        {
            get
            {
                if (null == _stacks)
                    ComputeStacks();

                return _stacks;
            }
        }

        public double Equity
        {
            get
            {
                Game game = _playerActionTreeNode.Player.Game;

                // A follow-on game's equity takes precedence, then chip equity in ChipEquityMode,
                // otherwise dollar equity weighted by GlobalProbability; _equity is overwritten on
                // every read.
                if( null != FutureGame)
                    _equity = FutureGame.Equity;
                else if (0 != (Game.GameFlags.ChipEquityMode & game.Flags))
                    _equity = ICM.ComputeChipEquity(Stacks, _playerActionTreeNode.Player.Game.Hero.Index);
                else 
                    _equity = ICM.ComputeDollarEquity(Stacks, _playerActionTreeNode.Player.Game.Hero.Index, GlobalProbability);

                return _equity;
            }
        }

        /// <summary>
        /// Writes a readable block to the stream; reading FutureGame and Equity here may build
        /// stacks and a follow-on game.
        /// </summary>
        public void Dump(System.IO.StreamWriter dw)
        {
            dw.WriteLine("      Outcome      : {0}", ToString());
            dw.WriteLine("        Probability: {0:0.0000}", Probability);
            string flags = string.Empty;
            if (null != FutureGame)
                flags = "FutureGame";
            else if (0 != (Game.GameFlags.ChipEquityMode & ParentGame.Flags))
                flags = "ChipEquityMode";

            if( string.Empty != flags )
                dw.WriteLine("        Flags      : {0}", flags);

            dw.WriteLine("        Hero index : {0}", _playerActionTreeNode.Player.Game.Hero.Index);

            dw.WriteLine("        Stacks");
            for (int i = 0; i < Stacks.Length; ++i)
                dw.WriteLine("          {0,-10}: {1}", ParentGame.Players[i].Name, Stacks[i]);

            // Payouts and chip payout are printed only in dollar mode and share one line, which
            // the WriteLine below ends; in chip mode that WriteLine writes an empty line.
            if (0 == (Game.GameFlags.ChipEquityMode & ParentGame.Flags))
            {
                dw.Write("        Payouts    : ");
                double[] payouts = ICM.Payouts;
                for (int i = 0; i < payouts.Length; ++i)
                    dw.Write("{0}{1}", 0 < i ? "," : "", payouts[i]);
                dw.Write("        Chip payout: {0}", ICM.ChipPayout);
            }
            dw.WriteLine();

            dw.WriteLine("        Equity     : {0:0.0000}", Equity);
        }

        /// <summary>
        /// Turns the start-of-hand stacks into the stacks after this result. The winner receives
        /// from every other player at most the winner's own contribution; a second player, the side
        /// pot winner or else the live non-winner who put in the most above the winner, receives
        /// what others put in between the winner's and its own contribution; everyone keeps the
        /// rest. For example, all-in contributions of 100 (winner), 300 (second) and 500 give
        /// 100+100+100=300, 200+200=400 and 200, which sum to the original 900.
        /// </summary>
        void ComputeStacks()
        {
            Player nodePlayer = _playerActionTreeNode.Player;
            Game game = nodePlayer.Game;

            PlayerActionTreeNode winnerActionNode = _playerActionTreeNode.FindNodeByIndex(_winnerIndex);

            System.Diagnostics.Debug.Assert(null != winnerActionNode);

            int secondPlayerIndex = _sidePotWinnerIndex;
            if (0 > secondPlayerIndex)
            {
                // find second player that has the most money committed, not counting the winner (usually the game winner)
                int secondMaxContribution = winnerActionNode.ContributionToPot;
                PlayerActionTreeNode node = _playerActionTreeNode;
                // The search walks from this node through its parents to the root, so only players
                // acting on this path are considered.
                while (null != node)
                {
                    if (null != node.Player && node.Player.Index != _winnerIndex )
                    {
                        if (ActionType.Fold < node.ActionType &&
                            secondMaxContribution < node.ContributionToPot)
                        {
                            secondPlayerIndex = node.Player.Index;
                            secondMaxContribution = node.ContributionToPot;
                        }
                    }
                    node = (PlayerActionTreeNode)node.Parent;
                }
            }

            PlayerActionTreeNode secondActionNode = _playerActionTreeNode.FindNodeByIndex(secondPlayerIndex);

            _stacks = new int[game.Players.Count];
            for (int i = 0; i < _stacks.Length; ++i)
                _stacks[i] = 0;

            for (int i = 0; i < game.Players.Count; ++i)
            {
                if (i == _winnerIndex)
                {
                    // Player.Stack is treated as the stack before the hand, so the winner simply
                    // keeps all of its own chips; the total check below depends on this.
                    _stacks[_winnerIndex] += winnerActionNode.Player.Stack;
                    continue;
                }
                else if (i == secondPlayerIndex)
                {
                    System.Diagnostics.Debug.Assert(null != secondActionNode);
                    System.Diagnostics.Debug.Assert(winnerActionNode.ContributionToPot <= secondActionNode.ContributionToPot);
                    // The second player pays the winner only up to the winner's contribution and
                    // keeps the rest of its stack.
                    _stacks[_winnerIndex] += winnerActionNode.ContributionToPot;
                    _stacks[secondPlayerIndex] += secondActionNode.Player.Stack - winnerActionNode.ContributionToPot;
                    continue;
                }

                PlayerActionTreeNode actionNode = _playerActionTreeNode.FindNodeByIndex(i);
                if (null != actionNode)
                {
                    // A player who put in no more than the winner loses the whole contribution to
                    // the winner.
                    if (actionNode.ContributionToPot <= winnerActionNode.ContributionToPot)
                    {
                        _stacks[_winnerIndex] += actionNode.ContributionToPot;
                        _stacks[i] += actionNode.Player.Stack - actionNode.ContributionToPot;
                    }
                    else 
                    {
                        if (0 <= secondPlayerIndex)
                        {
                            // Above the winner's level the excess goes to the second player,
                            // capped at the second player's own contribution; anything beyond that
                            // cap stays with this player.
                            if (actionNode.ContributionToPot <= secondActionNode.ContributionToPot)
                            {
                                _stacks[_winnerIndex] += winnerActionNode.ContributionToPot;
                                _stacks[secondPlayerIndex] += actionNode.ContributionToPot - winnerActionNode.ContributionToPot;
                                _stacks[i] += actionNode.Player.Stack - actionNode.ContributionToPot;
                            }
                            else
                            {
                                _stacks[_winnerIndex] += winnerActionNode.ContributionToPot;
                                _stacks[secondPlayerIndex] += secondActionNode.ContributionToPot - winnerActionNode.ContributionToPot;
                                _stacks[i] += actionNode.Player.Stack - secondActionNode.ContributionToPot;
                            }
                        }
                        else
                        {
                            // With no second player, everything above the winner's contribution
                            // goes back to this player.
                            _stacks[_winnerIndex] += winnerActionNode.ContributionToPot;
                            _stacks[i] += actionNode.Player.Stack - winnerActionNode.ContributionToPot;
                        }
                    }
                }
                else
                {
                    // Players off this action path are charged only what they posted, using the
                    // same winner and second-player caps; a player who posted nothing keeps the
                    // whole stack.
                    Player player = game.Players[i];
                    if (null != player)
                    {
                        if (0 == player.AmountPosted)
                        {
                            _stacks[i] = player.Stack;
                        }
                        else if (player.AmountPosted <= winnerActionNode.ContributionToPot)
                        {
                            _stacks[_winnerIndex] += player.AmountPosted;
                            _stacks[i] += player.Stack - player.AmountPosted;
                        }
                        else 
                        {
                            if (0 <= secondPlayerIndex)
                            {
                                if (player.AmountPosted <= secondActionNode.ContributionToPot)
                                {
                                    _stacks[_winnerIndex] += winnerActionNode.ContributionToPot;
                                    _stacks[secondPlayerIndex] += player.AmountPosted - winnerActionNode.ContributionToPot;
                                    _stacks[i] += player.Stack - player.AmountPosted;
                                }
                                else
                                {
                                    _stacks[_winnerIndex] += winnerActionNode.ContributionToPot;
                                    _stacks[secondPlayerIndex] += secondActionNode.ContributionToPot - winnerActionNode.ContributionToPot;
                                    _stacks[i] += player.Stack - secondActionNode.ContributionToPot;
                                }
                            }
                            else
                            {
                                _stacks[_winnerIndex] += winnerActionNode.ContributionToPot;
                                _stacks[i] += player.Stack - winnerActionNode.ContributionToPot;
                            }
                        }
                    }
                } 
            }

            // verify chip count
            int stackTotal = 0;
            foreach (Player player in game.Players) 
                stackTotal += player.Stack;

            int adjustedStackTotal = 0;
            for (int i = 0; i < _stacks.Length; ++i)
                adjustedStackTotal += _stacks[i];

            // Debug.Assert is compiled only into debug builds, so a mismatch goes unchecked in
            // release builds.
            if( stackTotal != adjustedStackTotal )
                System.Diagnostics.Debug.Assert(stackTotal == adjustedStackTotal);

            // When more than one player ends with 0 chips, the one with the largest starting stack
            // among them is given 1 chip, e.g. busted players who started with 300 and 200 become
            // 1 and 0; this lifts the total by one, which Validate allows for.
            int zeroCount = 0;
            int playerIndex = -1;
            int maxStack = 0;
            for (int i = 0; i < _stacks.Length; ++i)
            {
                if (0 == _stacks[i])
                {
                    ++zeroCount;
                    Player player = game.Players[i];
                    if( maxStack < player.Stack )
                    {
                        maxStack = player.Stack;
                        playerIndex = i;
                    }
                }
            }

            if (1 < zeroCount)
                _stacks[playerIndex] = 1;
        }

        /// <summary>
        /// Collects, from this node up to the root, the qualifying hero node nearest the root whose
        /// action is above Call as sidePotNode, plus the other players who are all in or match the
        /// highest contribution seen so far. The number of those opponents then picks between exact
        /// heads-up or three-way win rates from the current hand ranking and an even split.
        /// </summary>
        double ComputeWinRate()
        {
            Player nodePlayer = _playerActionTreeNode.Player;
            Game game = nodePlayer.Game;

            string hero = _playerActionTreeNode.PlayerActionTree.HeroHoleCards;

            int maxContribution = 0;
            PlayerActionTreeNode sidePotNode = null;
            List<PlayerActionTreeNode> actionNodes = new List<PlayerActionTreeNode>();
            PlayerActionTreeNode node = _playerActionTreeNode;
            while (null != node)
            {
                if (null == node.Player)
                {
                    // do nothing world depth
                }
                else if (node.IsHeroNode
                    && ActionType.Call < node.ActionType)
                {
                    if (ActionType.Fold < node.ActionType)
                    {
                        if (maxContribution < node.ContributionToPot)
                            maxContribution = node.ContributionToPot;
                        sidePotNode = node;
                    }
                }
                else
                {
                    // maxContribution is a running maximum over nodes already visited below, so a
                    // node joins only if it is all in or put in at least that much.
                    if (node.Player.Stack <= node.ContributionToPot
                        || maxContribution <= node.ContributionToPot)
                    {
                        if (maxContribution < node.ContributionToPot)
                            maxContribution = node.ContributionToPot;

                        // Inserting at the front leaves the list ordered from the root down to
                        // this node.
                        actionNodes.Insert(0, node);
                    }
                }

                node = (PlayerActionTreeNode)node.Parent;
            }

            double winRate = 1.0;
            // The first argument of GetWinRate picks, by argument position, whose win is counted:
            // 0 the first hand, 1 the second, 2 the third.
            if (null != sidePotNode)
            {
                switch (actionNodes.Count)
                {
                    case 0:
                        break;
                    case 1:
                        // When the hero's hole cards are known the exact hand is used in place of
                        // the hero's range.
                        if (sidePotNode.Player.Index == _winnerIndex)
                        {
                            if( string.Empty == hero )
                                winRate = GetWinRate(0, sidePotNode.HandRange, actionNodes[0].HandRange);
                            else
                                winRate = GetWinRate(0, hero, actionNodes[0].HandRange);
                        }
                        else
                        {
                            if( string.Empty == hero )
                                winRate = GetWinRate(1, sidePotNode.HandRange, actionNodes[0].HandRange);
                            else
                                winRate = GetWinRate(1, hero, actionNodes[0].HandRange);
                        }
                        break;
                    case 2:
                        if (sidePotNode.Player.Index == _winnerIndex)
                        {
                            // Three-way chance for the main pot, multiplied by a heads-up chance
                            // for the side pot when a side pot winner is set, e.g. 0.4 × 0.6 =
                            // 0.24.
                            winRate = GetWinRate(0, hero, actionNodes[0].HandRange, actionNodes[1].HandRange);
                            if (0 <= _sidePotWinnerIndex)
                            {
                                if (actionNodes[0].Player.Index == _sidePotWinnerIndex)
                                {
                                    winRate *= GetWinRate(0, actionNodes[0].HandRange, actionNodes[1].HandRange);
                                }
                                else
                                {
                                    winRate *= GetWinRate(0, actionNodes[1].HandRange, actionNodes[0].HandRange);
                                }
                            }
                        }
                        else if (actionNodes[0].Player.Index == _winnerIndex)
                        {
                            Debug.Assert(0 < actionNodes[0].HandRange.IncludeRangeHandRank);
                            winRate = GetWinRate(1, hero, actionNodes[0].HandRange, actionNodes[1].HandRange);
                            if (0 <= _sidePotWinnerIndex)
                            {
                                if (sidePotNode.Player.Index == _sidePotWinnerIndex)
                                {
                                    winRate *= GetWinRate(0, hero, actionNodes[1].HandRange);
                                }
                                else
                                {
                                    winRate *= GetWinRate(1, hero, actionNodes[1].HandRange);
                                }
                            }
                        }
                        else
                        {
                            Debug.Assert(0 < actionNodes[1].HandRange.IncludeRangeHandRank);
                            winRate = GetWinRate(2, hero, actionNodes[0].HandRange, actionNodes[1].HandRange);
                            if (0 <= _sidePotWinnerIndex)
                            {
                                if (sidePotNode.Player.Index == _sidePotWinnerIndex)
                                {
                                    winRate *= GetWinRate(0, hero, actionNodes[0].HandRange);
                                }
                                else
                                {
                                    winRate *= GetWinRate(1, hero, actionNodes[0].HandRange);
                                }
                            }
                        }
                        break;
                    default:
                        // More than two opponents against the hero are split evenly, e.g. 3 gives
                        // 1/3.
                        winRate = 1.0 / actionNodes.Count;
                        break;
                }
            }
            else
            {
                switch (actionNodes.Count)
                {
                    case 0:
                        break;
                    // With at most one player listed the result is taken as certain.
                    case 1:
                        break;
                    case 2:
                        if (actionNodes[0].Player.Index == _winnerIndex)
                        {
                            winRate = GetWinRate(0, actionNodes[0].HandRange, actionNodes[1].HandRange);
                        }
                        else
                        {
                            winRate = GetWinRate(0, actionNodes[1].HandRange, actionNodes[0].HandRange);
                        }
                        break;
                    default:
                        // With four or more outcomes at the node one of them is left out of the
                        // split and a side pot halves the share, e.g. 5 outcomes give 0.25 or
                        // 0.125; fewer outcomes split evenly, e.g. 3 give 1/3.
                        if (4 <= _playerActionTreeNode.Outcomes.Count)    // potential chance to use ICM
                        {
                            if (0 <= _sidePotWinnerIndex)
                                winRate = 0.5 / (_playerActionTreeNode.Outcomes.Count - 1);
                            else
                                winRate = 1.0 / (_playerActionTreeNode.Outcomes.Count - 1);
                        }
                        else
                            winRate = 1.0 / _playerActionTreeNode.Outcomes.Count;
                        break;
                }
            }
            return winRate;
        }

        /// <summary>
        /// Writes winner names, equity mode C for chip or $ for dollar, probability and equity with
        /// three decimals in the current culture, and the path only when a follow-on game exists;
        /// reading Equity may compute stacks and a future game.
        /// </summary>
        public XmlElement ToElement(XmlDocument doc)
        {
            Game game = _playerActionTreeNode.Player.Game;

            Player player = game.Players[_winnerIndex];

            XmlElement outcomeElement = doc.CreateElement(XmlUtil.Elem.Outcome.ToString());         // <Outcome/>

            outcomeElement.SetAttribute(XmlUtil.Attr.WinnerName.ToString(),
                player.Name);

            if (0 <= _sidePotWinnerIndex)
            {
                player = game.Players[_sidePotWinnerIndex];
                outcomeElement.SetAttribute(XmlUtil.Attr.SidePotWinner.ToString(), player.Name);
            }

            string equityMode = (Game.GameFlags.ChipEquityMode == (player.Game.Flags & Game.GameFlags.ChipEquityMode)) ? "C" : "$";
            outcomeElement.SetAttribute("equityMode", equityMode);

            outcomeElement.SetAttribute(XmlUtil.Attr.Probability.ToString(),
                string.Format("{0:0.000}", Probability));
            outcomeElement.SetAttribute(XmlUtil.Attr.Equity.ToString(),
                string.Format("{0:0.000}", Equity));

            if (null != FutureGame)
                outcomeElement.SetAttribute(XmlUtil.Attr.Path.ToString(), Path);

            return outcomeElement;
        }

        /// <summary>
        /// Appends the outcome's position in the node's Outcomes list to the node path, e.g. the
        /// third outcome adds |outcome=2.
        /// </summary>
        public string Path
        {
            get { return _playerActionTreeNode.Path + "|outcome=" + _playerActionTreeNode.Outcomes.IndexOf(this); }
        }

        /// <summary>
        /// Gives e.g. "A wins main pot, B wins side pot", or just one part when only one index is
        /// set.
        /// </summary>
        public string Label
        {
            get 
            {
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                if (0 <= _winnerIndex)
                {
                    PlayerActionTreeNode winnerNode = _playerActionTreeNode.FindNodeByIndex(_winnerIndex);
                    stringBuilder.Append(winnerNode.Player.Name + " wins");
                }
                if (0 <= _sidePotWinnerIndex)
                {
                    PlayerActionTreeNode sidePotWinnerNode = _playerActionTreeNode.FindNodeByIndex(_sidePotWinnerIndex);
                    if (0 < stringBuilder.Length)
                        stringBuilder.Append(" main pot, ");
                    stringBuilder.Append(sidePotWinnerNode.Player.Name + " wins side pot");
                }

                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Node path followed by ": w=" and the winner name, then ",spw=" and the side pot winner
        /// name when set.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(_playerActionTreeNode.Path);
            if (0 <= _winnerIndex)
            {
                PlayerActionTreeNode winnerNode = _playerActionTreeNode.FindNodeByIndex(_winnerIndex);
                stringBuilder.Append(": w=" + winnerNode.Player.Name);
            }
            if (0 <= _sidePotWinnerIndex)
            {
                PlayerActionTreeNode sidePotWinnerNode = _playerActionTreeNode.FindNodeByIndex(_sidePotWinnerIndex);
                stringBuilder.Append(",spw=" + sidePotWinnerNode.Player.Name);
            }

            return stringBuilder.ToString();
        }

        public TreeNodeData TreeNodeData
        {
            get
            {
                TreeNodeData treeNodeData = new TreeNodeData();
                // One level deeper than the node so outcomes appear under it.
                treeNodeData.IndentLevel = _playerActionTreeNode.Depth + 1;

                treeNodeData.DataObject = this;
                treeNodeData.Items[Game.AnalysisDetailsDataColumnName.Action.ToString()] = ActionDescription;
                // Uses ComputeWinRate directly, so for outcomes in a FutureGame this column can
                // differ from Probability.
                treeNodeData.Items[Game.AnalysisDetailsDataColumnName.WinRate.ToString()] = string.Format("{0:0.000}", ComputeWinRate());
                treeNodeData.Items[Game.AnalysisDetailsDataColumnName.HeroEquity.ToString()] = string.Format("{0:0.000}", Equity);

                return treeNodeData;
            }
        }

        string ActionDescription
        {
            get
            {
                string actionDescription = string.Empty;
                // A negative side pot index selects the one-name format, otherwise the two-name
                // format.
                if (0 > _sidePotWinnerIndex)
                    actionDescription = string.Format(Resources.GetString(Resources.Key.ActionGroup_wins),
                       ParentGame.Players[_winnerIndex].Name);
                else
                    actionDescription = string.Format(Resources.GetString(Resources.Key.ActionGroup_winsWithSidePot),
                       ParentGame.Players[_winnerIndex].Name, ParentGame.Players[_sidePotWinnerIndex].Name);

                return actionDescription;
            }
        }

        /// <summary>
        /// Allows a difference of one chip because ComputeStacks may give one extra chip to a
        /// busted player; the check runs only in debug builds.
        /// </summary>
        public void Validate()
        {
            int playerStackTotal = 0;
            foreach (Player player in ParentGame.Players)
                playerStackTotal += player.Stack;

            int outcomeStackTotal = 0;
            foreach (int stack in Stacks)
                outcomeStackTotal += stack;

            System.Diagnostics.Debug.Assert(1 >= Math.Abs(playerStackTotal - outcomeStackTotal),
                string.Format("Outcome chip count mismatch in game {0}", ParentGame.Name));
        }

        /// <summary>
        /// Each overload passes the include and exclude hand ranks of its ranges, with an exact
        /// hand string in place of the first range in the other two.
        /// </summary>
        double GetWinRate(int winnerIndex, HandRange handRange1, HandRange handRange2)
        {
            return HandRankingManager.Instance.CurrentHandRanking.GetWinRate(winnerIndex,
                handRange1.IncludeRangeHandRank, handRange1.ExcludeRangeHandRank,
                handRange2.IncludeRangeHandRank, handRange2.ExcludeRangeHandRank);
        }

        double GetWinRate(int winnerIndex, string hand, HandRange handRange1)
        {
            return HandRankingManager.Instance.CurrentHandRanking.GetWinRate(winnerIndex,
                 hand,
                 handRange1.IncludeRangeHandRank, handRange1.ExcludeRangeHandRank);
        }

        double GetWinRate(int winnerIndex, string hand, HandRange handRange1, HandRange handRange2)
        {
            return HandRankingManager.Instance.CurrentHandRanking.GetWinRate(winnerIndex,
                hand,
                handRange1.IncludeRangeHandRank, handRange1.ExcludeRangeHandRank,
                handRange2.IncludeRangeHandRank, handRange2.ExcludeRangeHandRank);
        }

        PlayerActionTreeNode _playerActionTreeNode;
        int _winnerIndex;
        /// <summary>
        /// -1 when there is no side pot winner.
        /// </summary>
        int _sidePotWinnerIndex;

        /// <summary>
        /// Last value computed by Equity; -1 until then.
        /// </summary>
        double _equity;
        int[] _stacks;
        FutureGame _futureGame;

        /// <summary>
        /// Global probability a result must exceed before a follow-on game is built.
        /// </summary>
        const double MIN_GLOBAL_PROBABILITY = 0.01;

        static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(Outcome));
    }
}
