/*
 * Models one seat in an analysed preflop hand. It stores only the name, stack, seat and hole
 * cards, and derives everything else on demand from the owning Game, mostly from the first
 * street's action list and the hero's position in Game.Players. FirstAction is the hub: stack
 * after action, pot commitment, minimum raise, amount to call, allowable actions and the dump and
 * row output all read it. Players at or before the hero count as having acted; those after the
 * hero have not. Equity combines the tournament structure's payouts with ICM, edge uses the
 * analysis options, and hand ranges live in the game's player action tree. Index, ID and
 * HoleCardsID are cached lazily, so a Game must be assigned and its player list filled before they
 * are read.
 */
using System;
using System.Collections;
using System.Xml;
using System.IO;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.Collections.Generic;

using log4net;

using BradeBex.Localization;
using BradeBex.OpponentModel;
using BradeBex.General;
using BradeBex.General.Interfaces;
using GameFlags = BradeBex.Poker.Game.GameFlags;


namespace BradeBex.Poker
{
    /// <summary>
    /// CompareTo orders players by Index, their position in Game.Players, so sorting a list of
    /// players reproduces the game's player order.
    /// </summary>
    public class Player : IComparable<Player>, IPlayer
    {
        /// <summary>
        /// Sentinel for _userDefinedHeroEdge. HeroEdge tests against the literal -1 rather than
        /// this constant, so both must keep the same value.
        /// </summary>
        private const double EDGE_Undefined = -1.0;

        private const double EDGEFACTOR_OpenPush = 1.0;

        public const double HANDRANGE_Undefined = -1.0;

        public const double HANDRANGE_NotUsed = -2;

        /// <summary>
        /// Owning game. Most derived members dereference it without a null check; only
        /// EffectiveStackInBigBlinds, CallHeroRange, OpponentModelName and AllowableActions guard
        /// against null.
        /// </summary>
        private Game _game;

        private string _name;

        private int _id;

        /// <summary>
        /// A negative value means the seat is unknown, and Seat then reports Index instead. The
        /// default constructor sets -1.
        /// </summary>
        private int _seat;

        private int _stack;
        
        /// <summary>
        /// -1 means not yet resolved. Index finds the value by searching Game.Players and caches
        /// it; ClearIndex resets it.
        /// </summary>
        private int _index;
        
        /// <summary>
        /// -1 means no explicit ante. Ante then derives the value from Game.Ante, capped at the
        /// stack.
        /// </summary>
        private int _ante = -1;
        
        /// <summary>
        /// 0 means not computed yet. HoleCardsID fills it once both hole cards are known.
        /// </summary>
        private int _holeCardsID = 0;

        private string[] _holeCards = null;

        /// <summary>
        /// User override of the hero edge as a fraction, used when the game is not in chip-equity
        /// mode. -1 means unset.
        /// </summary>
        private double _userDefinedHeroEdge = EDGE_Undefined;

        /// <summary>
        /// User override of the hero edge in chips, used only while GameFlags.EquityInChips is set.
        /// -1 means unset.
        /// </summary>
        private double _userDefinedHeroEdgeChipEquity = -1.0;

        private const double EDGEFACTOR_PushCall = 2.0;

        private const double EDGEFACTOR_PushCallCall = 5.0;

        private const string KEY_Action = "action";
        
        private const string KEY_Game = "game";
        
        private const string KEY_ID = "id";
        
        private const string KEY_Stack = "stack";
        
        private const string KEY_Seat = "seat";

        private const string KEY_OpenRange = "openrange";
        
        private const string KEY_CallRange = "callrange";

        private static readonly ILog log = LogManager.GetLogger(typeof(Player));

        /// <summary>
        /// An empty string means no per-player model name, so OpponentModelName falls back to the
        /// tournament map or the defaults.
        /// </summary>
        private string _opponentModelName;

        /// <summary>
        /// Created by the first constructor call and shared by every Player instance.
        /// </summary>
        private static System.Random s_random = null;
        
        /// <summary>
        /// Member order defines column positions. ToDataRow writes each value through an (int) cast
        /// of these members, so the row layout matches tables built from DataColumns only while
        /// this order is kept.
        /// </summary>
        public enum DataColumnName
        {
            GameID,
            ID,
            Name,
            Cards,
            Stack,
            Equity,
            Model,
            Action,
            OpenHandRange,
            CallHeroHandRange
        };

        /// <summary>
        /// Builds a new set of untyped columns on every read, named after the DataColumnName
        /// members in declaration order. A DataColumn can belong to only one table, so each table
        /// needs its own set.
        /// </summary>
        public static System.Data.DataColumn[] DataColumns
        {
            get
            {
                string[] columns = Enum.GetNames(typeof(DataColumnName));

                System.Data.DataColumn[] dataColumns = new System.Data.DataColumn[columns.Length];

                for (int i = 0; i < columns.Length; i++)
                    dataColumns[i] = new System.Data.DataColumn(columns[i]);

                return dataColumns;
            }
        }

        /// <summary>
        /// Orders by Index; a null other sorts after this player. Equal indexes return 0 only when
        /// name, seat and stack also match.
        /// </summary>
        public int CompareTo(Player otherPlayer)
        {
            if (null == otherPlayer)
                return -1;

            if (this.Index < otherPlayer.Index)
                return -1;

            if (this.Index > otherPlayer.Index)
                return 1;

            if (Name != otherPlayer.Name || Seat != otherPlayer.Seat || Stack != otherPlayer.Stack)
                return -1;

            return 0;
        }

        public int FirstPlayerBetActionIndex
        {
            get
            {
                return GetFirstPlayerBetActionIndex(0);
            }

        }

        /// <summary>
        /// Scans the given street's action list for the first betting action (fold, check, call, bet,
        /// raise or push, or a None placeholder) whose player is this instance, compared by reference. Returns that
        /// position in the list, or -1 if there is none. Every matching action is cast to
        /// IPlayerAction.
        /// </summary>
        public int GetFirstPlayerBetActionIndex (int streetIndex)
        {
            int ret = -1;
            
            List<IAction> actions = this.Game.Actions[streetIndex];

            for (int i = 0; i < actions.Count; i++)
            {
                IAction action = actions[i];
                
                if ((ActionType.PlayerBet == (action.Type & ActionType.PlayerBet) || ActionType.None == action.Type) && ((IPlayerAction)action).Player == this)
                {
                    ret = i;
                    break;
                }

            }

            return ret;
        }
        
        public Game Game
        {
            get
            {
                return _game;
            }

            set
            {
                _game = value;
            }
        }
        
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// The ID is looked up lazily by site name and player name. The lookup runs only when the
        /// stored id is zero or negative and a game, tournament and site exist. A lookup returning
        /// zero or less is retried on the next read.
        /// </summary>
        public int ID
        {
            get
            {
                if ((0 >= _id) && !string.IsNullOrEmpty(Name) && (this.Game != null) && (this.Game.Tournament != null) && (null != this.Game.Tournament.PokerSite))
                {
                    _id = Data.PokerDataManager.Instance.GetPlayerID(this.Game.Tournament.PokerSite.Name, Name);
                }
                
                return _id;
            }

            set
            {
                _id = value;
            }
        }

        public int Seat
        {
            get
            {
                if (0 > _seat)
                    return Index;
                else
                    return _seat;
            }

            set
            {
                _seat = value;
            }
        }

        /// <summary>
        /// Clockwise seat distance from the hero, wrapping by 10. For example, with the hero in
        /// seat 7, seat 9 gives 2, and seat 2 gives 10 + 2 - 7 = 5.
        /// </summary>
        public int RelativeSeat
        {
            get
            {
                int heroSeat = this.Game.Hero.Seat;

                if (Seat == heroSeat)
                    return 0;
                else if (Seat > heroSeat)
                    return Seat - heroSeat;
                else
                    return 10 + Seat - heroSeat;
            }

        }

        /// <summary>
        /// The getter creates a two-element array of empty strings on first use. The setter copies
        /// the first two elements into that array rather than keeping the caller's array, so the
        /// value must have at least two elements.
        /// </summary>
        public string[] HoleCards
        {
            get
            {
                if (null == _holeCards)
                {
                    _holeCards = new string[2];
                    _holeCards[0] = string.Empty;
                    _holeCards[1] = string.Empty;
                }
                
                return _holeCards;
            }

            set
            {
                this.HoleCards[0] = value[0];

                this.HoleCards[1] = value[1];
            }
        }

        public int HoleCardsID
        {
            get
            {
                // Computed once, and only after both cards are non-empty. Until then the getter
                // keeps returning the stored 0.
                if ((0 >= _holeCardsID) && (0 < HoleCards[0].Length) && (0 < HoleCards[1].Length))
                    _holeCardsID = DeckUtil.GetHoleCardsID(DeckUtil.CardsToString(HoleCards));

                return _holeCardsID;
            }

            set
            {
                _holeCardsID = value;
            }
        }

        public int Stack
        {
            get
            {
                return _stack;
            }

            set
            {
                _stack = value;
            }
        }

        public int Ante
        {
            get
            {
                // The derived ante never exceeds the stack. For example, a game ante of 50 with a
                // stack of 30 gives 30.
                if (0 > _ante)
                    return (this.Game.Ante <= Stack) ? this.Game.Ante : Stack;
                else
                    return _ante;
            }

            set
            {
                _ante = value;
            }
        }

        /// <summary>
        /// Chips left behind after this player's first preflop decision.
        /// </summary>
        public int StackAfterAction
        {
            get
            {
                // Players after the hero have not acted yet, so only their posts are subtracted.
                // An acted player loses the larger of the street amount and the post; for example,
                // stack 1000, posted 60 and raised to 300 leaves 700.
                if (Index > this.Game.Hero.Index)
                    return Stack - AmountPosted;
                else if (FirstAction.StreetAmount > AmountPosted)
                    return Stack - FirstAction.StreetAmount;
                else
                    return Stack - AmountPosted;
            }

        }

        public double StackInBigBlinds
        {
            get
            {
                return this.Game.ChipsToBigBlinds(Stack);
            }

        }

        /// <summary>
        /// The largest stack that can still contest the pot with this player, capped at this
        /// player's own stack. It counts players before the hero who did not fold and players
        /// seated after this one.
        /// </summary>
        public int EffectiveStack
        {
            get
            {
                int largestOpp = 0;

                int thisIndex = this.Index;

                int heroIndex = this.Game.Hero.Index;

                for (int i = 0; i < this.Game.Players.Count; i++)
                {
                    Player opp = this.Game.Players[i];

                    if (opp == this)
                        continue;
                    else if (opp.Index < heroIndex)
                    {
                        // Relies on ActionType ordering, where every type above Fold is an action
                        // that stays in the hand.
                        if ((ActionType.Fold < opp.FirstAction.Type) && (largestOpp < opp.Stack))
                            largestOpp = opp.Stack;
                    }
                    else if ((opp.Index > thisIndex) && (largestOpp < opp.Stack))
                        largestOpp = opp.Stack;
                }

                // For example, with a stack of 2000 and live opponents holding 1500 and 3000, the
                // result is 2000.
                if (largestOpp > Stack)
                    largestOpp = Stack;

                return largestOpp;
            }
        }

        public double EffectiveStackInBigBlinds
        {
            get
            {
                if (null == this.Game)
                    return 0;

                return this.Game.ChipsToBigBlinds(EffectiveStack);
            }
        }

        /// <summary>
        /// Walks the first street's betting actions and None placeholders and matches players by
        /// name, not by reference. While doing so it records the largest amount bet by anyone else.
        /// Never returns null, and each read rescans the list.
        /// </summary>
        public IPlayerAction FirstAction
        {
            get
            {
                IPlayerAction fndAction = null;

                int largestReRaise = 0;

                foreach (IAction action in this.Game.Actions[0])
                {
                    if (action is IPlayerAction)
                    {
                        IPlayerAction playerAction = action as IPlayerAction;

                        if (ActionType.PlayerBet == (playerAction.Type & ActionType.PlayerBet) || ActionType.None == playerAction.Type)
                        {
                            if (null == playerAction.Player)
                                Console.WriteLine();

                            if (playerAction.Player.Name == Name)
                            {
                                fndAction = playerAction;

                                break;
                            }
                            else
                            {
                                if (largestReRaise < playerAction.Amount)
                                    largestReRaise = playerAction.Amount;
                            }

                        }

                    }

                }

                // No bet or raise was found, so a zero-amount action is synthesised. The big blind
                // checks when nobody bet more than the actual big blind; everyone else folds.
                if (null == fndAction)
                {
                    ActionType type = ActionType.Fold;

                    if ((null != this.Game.BigBlindPlayer) && (this.Game.BigBlindPlayer.Name == Name))
                        type = (largestReRaise <= this.Game.ActualBigBlind) ? ActionType.Check : ActionType.Fold;
                    else
                        type = ActionType.Fold;

                    fndAction = new GamePlayerAction(this, type, 0);
                }

                return fndAction;
            }

        }

        /// <summary>
        /// The player's second betting action on the first street. Returns null when the player has
        /// fewer than two; fndAction only marks that the first one has been seen.
        /// </summary>
        public IPlayerAction SecondAction
        {
            get
            {
                IPlayerAction fndAction = null;

                IPlayerAction finalAction = null;

                foreach (IAction action in this.Game.Actions[0])
                {
                    if (action is IPlayerAction)
                    {
                        IPlayerAction playerAction = action as IPlayerAction;

                        if (ActionType.PlayerBet == (playerAction.Type & ActionType.PlayerBet) || ActionType.None == playerAction.Type)
                        {
                            if (playerAction.Player.Name == Name)
                            {
                                if (null == fndAction)
                                    fndAction = playerAction;
                                else
                                {
                                    finalAction = playerAction;

                                    break;
                                }

                            }

                        }

                    }

                }

                return finalAction;
            }

        }

        /// <summary>
        /// Reads and writes the hand range on this player's open node in the game's action tree.
        /// The getter returns null when there is no such node; the setter assumes the node exists.
        /// </summary>
        public HandRange OpenRange
        {
            get
            {
                PlayerActionTreeNode node = this.Game.PlayerActionTree.FindOpenPlayerActionNode(this);

                if (null == node)
                    return null;
                else
                    return node.HandRange;
            }
            
            set
            {
                PlayerActionTreeNode node = this.Game.PlayerActionTree.FindOpenPlayerActionNode(this);
                
                node.HandRange = value;
            }
        }


        public HandRange CallHeroRange
        {
            get
            {
                if (this.Game == null || null == this.Game.PlayerActionTree)
                    return null;
                else
                {
                    // at this level, all we should need is the call node
                    PlayerActionTreeNode node = this.Game.PlayerActionTree.FindCallHeroPlayerActionNode (this);

                    if (null == node)
                        return null;

                    else

                        return node.HandRange;
                }

            }

            // Unlike OpenRange, the setter does nothing when no call node exists.
            set
            {
                PlayerActionTreeNode node = this.Game.PlayerActionTree.FindCallHeroPlayerActionNode (this);
                
                if (null != node)
                    node.HandRange = value;
            }
        }

        /// <summary>
        /// Blind plus ante for the blind players, matched by name; other players post the ante
        /// only.
        /// </summary>
        public int AmountPosted
        {
            get
            {
                int amountPosted = 0;

                if ((null != this.Game.SmallBlindPlayer) && (0 == String.Compare (Name, this.Game.SmallBlindPlayer.Name)))
                    amountPosted = this.Game.ActualSmallBlind + Ante;
                else if ((null != this.Game.BigBlindPlayer) && (0 == String.Compare (Name, this.Game.BigBlindPlayer.Name)))
                    amountPosted = this.Game.ActualBigBlind + Ante;

                else

                    amountPosted = Ante;

                // Unless GameFlags.UncallOverbetRemainder is set, the post is capped at the stack.
                // For example, a small blind of 100 plus an ante of 25 against a stack of 80 gives
                // 80; with the flag set, 125 is kept.
                if (GameFlags.UncallOverbetRemainder != (GameFlags.UncallOverbetRemainder & this.Game.Flags))
                {
                    if (amountPosted > Stack)
                        amountPosted = Stack;
                }

                return amountPosted;
            }

        }

        public int AmountWon
        {
            get
            {
                return 0;
            }
        }

        public int Finish
        {
            get
            {
                return 1;
            }
        }

        public int PositionID
        {
            get
            {
                return 1;

            }
        }

        public int Index
        {
            get
            {
                // If the player is not found by reference in Game.Players, _index stays -1 and the
                // search repeats on every read.
                if (0 > _index)
                {
                    for (int i=0; i < this.Game.Players.Count; i++)
                    {
                        if (this == this.Game.Players[i])
                        {
                            _index = i;

                            break;
                        }
                    }
                }

                return _index;
            }

            set
            {
                _index = value;
            }
        }

        /// <summary>
        /// Call after Game.Players is reordered or changed, so that the next Index read searches
        /// the list again.
        /// </summary>
        public void ClearIndex()
        {
            _index = -1;
        }

        /// <summary>
        /// Total players minus this one and minus the earlier players whose first action type is
        /// Fold or lower. Players after this one always count as active. For example, 9 players
        /// with 3 earlier folds gives 5.
        /// </summary>
        private int ActiveOpponentCount
        {
            get
            {
                int inactiveCnt = 0;

                for (int i=0; i < this.Index; i++)
                {
                    Player opponent = this.Game.Players[i];

                    if (ActionType.Fold >= opponent.FirstAction.Type)
                        ++inactiveCnt;
                }

                return (this.Game.Players.Count - inactiveCnt - 1);
            }

        }
    
        /// <summary>
        /// A linear edge estimate from effective depth and opponent count, clamped to the
        /// MinimumEdge and MaximumEdge options, which are read as percentages.
        /// </summary>
        public double Edge
        {
            get
            {
                double effBB = this.EffectiveStackInBigBlinds;

                // For example, EdgeScale 10, effective stack 20 BB and 5 active opponents give
                // 0.0001 × 10 × 20 × 5 = 0.1. With MaximumEdge 5, that clamps to 0.05.
                double edge = 0.0001 * AnalysisOptions.Instance.EdgeScale * effBB * this.ActiveOpponentCount;

                if (edge < 0.01 * AnalysisOptions.Instance.MinimumEdge)
                    edge = 0.01 * AnalysisOptions.Instance.MinimumEdge;
                else if (edge > 0.01 * AnalysisOptions.Instance.MaximumEdge)
                    edge = 0.01 * AnalysisOptions.Instance.MaximumEdge;

                return edge;
            }

        }

        /// <summary>
        /// A user override wins when set. Otherwise the computed Edge is used, converted to chips
        /// in chip-equity mode.
        /// </summary>
        public double HeroEdge
        {
            get
            {
                double edge = 0;

                if (0 != (GameFlags.EquityInChips & this.Game.Flags))
                {
                    if ( -1 != this._userDefinedHeroEdgeChipEquity)
                        edge = this._userDefinedHeroEdgeChipEquity;
                    else
                        edge = 10 * this.Edge * this.Stack;

                }
                else if (-1 != this._userDefinedHeroEdge)
                    edge = this._userDefinedHeroEdge;
                else
                    edge = this.Edge;

                return edge;
            }

            set
            {
                // Stores into the slot for the current equity mode. Toggling EquityInChips
                // afterwards makes HeroEdge read the other slot.
                if (0 != (GameFlags.EquityInChips & this.Game.Flags))
                    this._userDefinedHeroEdgeChipEquity = value;
                else
                    this._userDefinedHeroEdge = value;
            }
        }

        public string OpponentModelName
        {
            get
            {
                if (null == this.Game)
                    return string.Empty;

                PlayerActionTreeNode openNode;

                
                // Any user-defined hand range on this player's open or call node takes precedence
                // over every model name.
                if (null != (openNode = this.Game.FindOpenPlayerActionNode(this)))
                {
                    if (null != openNode.UserDefinedHandRange)
                        return "Overridden";
                }

                PlayerActionTreeNode callNode;

                if (null != (callNode = this.Game.FindCallPlayerActionNode(this)))
                {
                    if (null != callNode.UserDefinedHandRange)
                        return "Overridden";
                }

                // After that, precedence runs: the explicit name, then the tournament's per-name
                // map, then the default hero or opponent model.
                if (string.Empty != _opponentModelName)
                    return _opponentModelName;
                else if ((this.Game.Tournament != null) && this.Game.Tournament.OpponentModelNames.ContainsKey(Name))
                        return this.Game.Tournament.OpponentModelNames[Name];
                else
                    return ((this.Game.Hero == this) ? OpponentModelManager.Instance.DefaultHeroOpponentModel.Name : OpponentModelManager.Instance.DefaultOpponentModel.Name);
            }

            set
            {
                this._opponentModelName = value;
                
                // Changing the model invalidates any analysis already computed. This requires a
                // game to be set.
                this._game.ResetAnalysis();
            }
        }

        public bool IsPotCommitted
        {
            get
            {
                if (ActionType.Fold == this.FirstAction.Type)
                    return false;
                else
                {
                    // Committed when three times the street amount plus ante reaches the stack.
                    // For example, a stack of 900, street amount 250 and ante 50 gives 900 ≥ 900,
                    // which is true.
                    return 3 * (this.FirstAction.StreetAmount + this.Ante) >= this.Stack;
                }

            }
        }
        
        public Player()
        {
            if (null == s_random)
                s_random = new Random();

            this.Game = null;

            Name = string.Empty;

            // A negative seat makes the Seat getter fall back to Index.
            Seat = -1;

            Stack = 0;

            this._index = -1;

            this._holeCardsID = 0;

            this._userDefinedHeroEdge = EDGE_Undefined;

            this._opponentModelName = string.Empty;
        }

        public Player(Game game, string name)
            : this()
        {
            this.Game = game;

            Name = name;

            // Defaults to the number of players already in the game, which equals this player's
            // index if it is then appended to Game.Players.
            Seat = game.Players.Count;
        }

        /// <summary>
        /// Chains through the (game, name) constructor, then overrides the default seat with the
        /// given one.
        /// </summary>
        public Player(Game game, string name, int seat, int stack) : this(game, name)
        {
            this.Game = game;

            Name = name;

            Seat = seat;

            Stack = stack;
        }

        /// <summary>
        /// Walks every node of the action tree from the root and clears user-defined ranges on
        /// nodes whose player name matches this one.
        /// </summary>
        public void ClearUserDefinedHandRanges()
        {
            IEnumerator iterator = this.Game.PlayerActionTree.Root.GetEnumerator();
            
            while (iterator.MoveNext())
            {
                PlayerActionTreeNode node = (PlayerActionTreeNode)iterator.Current;

                if (node.Player.Name == this.Name)
                    this.Game.ClearUserDefinedHandRange(node.Path);
            }
        }

        /// <summary>
        /// Builds a five-digit grade string for the node's player. Each digit tests one range size,
        /// from 1/221 through 1/4, 2/4 and 3/4 to 4/4, grading the hero's push-minus-fold equity.
        /// '0' marks a range wider than this player's previous open range.
        /// </summary>
        public string GetQuickPlayerAnalysisAttribute(PlayerActionTreeNode node)
        {
            // This is the same Game instance, not a copy. The tested ranges are written into the
            // live game, and only the restore in the finally block undoes them.
            Game game = this.Game;

            game.SaveUserDefinedHandRanges();

            PlayerActionTreeNode previousOpenPlayerActionNode = node.FindPreviousPlayerActionNode(this);

            // Uses the include range of this player's previous action node, or 1 (the full range)
            // when there is no such node.
            double heroOpenRange = previousOpenPlayerActionNode != null ? previousOpenPlayerActionNode.HandRange.IncludeRange : 1;

            StringBuilder quickAnalysis = new StringBuilder ("00000");

            try
            {
                quickAnalysis [0] = this.GetQuickPlayerAnalysisAttributeSlice(0, heroOpenRange, game, node);
                quickAnalysis[2] = this.GetQuickPlayerAnalysisAttributeSlice(2, heroOpenRange, game, node);
                quickAnalysis[4] = this.GetQuickPlayerAnalysisAttributeSlice(4, heroOpenRange, game, node);

                // Middle slices are interpolated when their neighbours agree, saving an equity
                // evaluation. For example, '5' at slices 0 and 2 sets slice 1 to '5' without
                // computing it.
                quickAnalysis[1] = (quickAnalysis[0] == quickAnalysis[2]) ? quickAnalysis[0] : this.GetQuickPlayerAnalysisAttributeSlice(1, heroOpenRange, game, node);
                quickAnalysis[3] = (quickAnalysis[2] == quickAnalysis[4]) ? quickAnalysis[2] : this.GetQuickPlayerAnalysisAttributeSlice(3, heroOpenRange, game, node);
            }

            catch (Exception)
            {
                // Any failure grades the whole string as zero, and the restore still runs.
                return "00000";
            }

            finally
            {
                game.RestoreUserDefinedHandRanges();
            }

            return quickAnalysis.ToString();
        }
        
        /// <summary>
        /// Grades one tested range. The result is '5' when the push gain exceeds 2× the hero edge,
        /// '4' above 1×, '3' above 0.5×, '2' above zero, and '1' otherwise. For example, with HeroEdge
        /// 0.02 a gain of 0.03 gives '4'.
        /// </summary>
        private char GetQuickPlayerAnalysisAttributeSlice(int rangeIndex, double maxRange, Game game, PlayerActionTreeNode node)
        {
            char quickPlayerAnalysis = '0';
            
            // Slice 0 uses 1/221.0 instead of 0; other slices use rangeIndex/4, so slice 3 tests
            // 0.75.
            double rangePercentage = (rangeIndex == 0) ? 1/221.0 : rangeIndex/4.0;

            if (rangePercentage <= maxRange)
            {
                // Replaces the node's range for this test; the caller saves and restores the
                // user-defined ranges around all slices.
                game.SetUserDefinedHandRange(node.Path, new HandRange(rangePercentage));

                double equityDelta = game.EquityPush - game.EquityFold;

                if (equityDelta > 2.0 * game.Hero.HeroEdge)
                    quickPlayerAnalysis = '5';
                else if (equityDelta > game.Hero.HeroEdge)
                    quickPlayerAnalysis = '4';
                else if (equityDelta > 0.5 * game.Hero.HeroEdge)
                    quickPlayerAnalysis = '3';
                else if (equityDelta > 0.0)
                    quickPlayerAnalysis = '2';
                else
                    quickPlayerAnalysis = '1';
            }

            return quickPlayerAnalysis;
        }

        /*
         * ToElement()
         * 
         * Although this method can return an element for any of the three classes of a game's Player property
         * (GamePlayer, HeroPlayer, OpponentPlayer), the XML structure for the game player itself is created only
         * from those elements of the player that were part of the original XML source for the game that preceded
         * the analysis.  The HeroPlayer and the OpponentPlayer may have been modified by the analysis and will contain
         * information that was not available in the original text.  If we created the structure for those elements
         * from this method we would not be rendering the original game, and breaking the contract implied by Game.Render.
         * We may want to add a method in the Player class to create an element that is identical to what the Hero Player
         * or an Opponent Player was in the original XML, but we cannot simply call ToElement for those.
         */
        public XmlElement ToElement(XmlDocument doc)
        {
            XmlElement player = doc.CreateElement(XmlUtil.Elem.Player.ToString());

            player.SetAttribute(XmlUtil.Attr.Name.ToString(), this.Name);

            player.SetAttribute(XmlUtil.Attr.Index.ToString(), this.Index.ToString());

            player.SetAttribute(XmlUtil.Attr.Stack.ToString(), this.Stack.ToString());

            player.SetAttribute(XmlUtil.Attr.Seat.ToString(), this.Seat.ToString());

            // The Posted attribute is written only when something was posted.
            if (0 < this.AmountPosted)
                player.SetAttribute(XmlUtil.Attr.Posted.ToString(), this.AmountPosted.ToString());

            return player;
        }

        /// <summary>
        /// Writes one line shaped like "  Name (1500-100 Raise 400)": stack, then the post if any,
        /// then the first action for players up to the hero.
        /// </summary>
        public void Dump(StreamWriter dw)
        {
            StringBuilder debug = new StringBuilder("  ");

            debug.Append(this.Name);

            debug.Append(" (");

            debug.Append(this.Stack.ToString());

            if (0 < this.AmountPosted)
            {
                debug.Append("-");

                debug.Append(this.AmountPosted.ToString());
            }

            if (this.Index <= this.Game.Hero.Index)
            {
                if (null != this.FirstAction)
                {
                    debug.Append(" ");
                            
                    switch (this.FirstAction.Type)
                    {
                        case ActionType.Call:
                        case ActionType.Bet:
                        case ActionType.Raise:

                        case ActionType.Push:
                            {
                                debug.Append(this.FirstAction.Type.ToString());

                                debug.Append(" ");
                                
                                debug.Append(this.FirstAction.Amount.ToString());
                            }

                            break;

                        // RaiseTo is printed under the Raise label, with the action's amount.
                        case ActionType.RaiseTo:
                            {
                                debug.Append(ActionType.Raise.ToString());

                                debug.Append(" ");

                                debug.Append(this.FirstAction.Amount.ToString());
                            }

                            break;

                        default:

                            debug.Append(this.FirstAction.Type.ToString());
                            break;
                    }
                }
            }

            debug.Append(")");

            dw.WriteLine(debug.ToString());
        }
        
        /// <summary>
        /// Minimum legal raise-to amount for this player. It walks earlier players by name and
        /// stops at this one; each larger street amount sets the increment and the new top bet.
        /// </summary>
        public int GetMinRaiseAmount()
        {
            // For example, with a big blind of 100 the start is an increment of 100 over a top bet
            // of 100. If an earlier player raises to 300, the increment becomes 200 and the top bet
            // 300, so the result is 500. With no earlier bets the result is 200.
            int minRaise = this.Game.ActualBigBlind;

            int maxPrevBet = this.Game.ActualBigBlind;

            foreach (Player opponent in this.Game.Players)
            {
                if (opponent.Name == this.Name)
                    break;

                // Only action types ordered at or after PlayerPostActionStart are treated as bets
                // that can set the price.
                if (opponent.FirstAction.Type >= ActionType.PlayerPostActionStart)
                {
                    if (opponent.FirstAction.StreetAmount > maxPrevBet)
                    {
                        // Each new top bet must raise by at least the previous increment unless
                        // that player's street amount equals their stack.
                        Debug.Assert((opponent.FirstAction.StreetAmount - maxPrevBet >= minRaise) || (opponent.FirstAction.StreetAmount == opponent.Stack));

                        minRaise = opponent.FirstAction.StreetAmount - maxPrevBet;

                        maxPrevBet = opponent.FirstAction.StreetAmount;
                    }

                }

            }

            return maxPrevBet + minRaise;
        }

        /// <summary>
        /// The largest first-action street amount among players before this one, never looking past
        /// the hero.
        /// </summary>
        private IPlayerAction MaximumPreviousAction
        {
            get
            {
                IPlayerAction max = null;

                int heroIndex = this.Game.Hero.Index;
                int thisIndex = this.Index;

                for (int i = 0; i <= heroIndex && i < thisIndex; i++)
                {
                    Player player = this.Game.Players[i];

                    if ((null == max) || (max.StreetAmount < player.FirstAction.StreetAmount))
                        max = player.FirstAction;
                }

                // When this player is first to act, an empty action is returned instead of null,
                // so callers can read StreetAmount directly: it has no player and puts nothing in.
                if (null == max)
                    max = new GamePlayerAction();

                return max;
            }
        }

        /// <summary>
        /// Flags for the decisions open to this player. Players after the hero get None.
        /// </summary>
        public ActionType AllowableActions
        {
            get
            {
                if (null == this.Game)
                    return ActionType.None;

                if (null == this.Game.Hero)
                    return ActionType.None;

                if (this.Index > this.Game.Hero.Index)
                    return ActionType.None;

                ActionType allowableActions = ActionType.None;

                IPlayerAction maxAction = this.MaximumPreviousAction;

                int effStack = this.EffectiveStack;

                // When the post covers the whole stack or the effective stack, there is nothing
                // left to decide, so only Check is offered. Facing a bet at least as large as the
                // stack offers Fold and Call only.
                if ((this.AmountPosted >= this.Stack) || (this.AmountPosted >= effStack))
                    allowableActions |= ActionType.Check;

                else if (maxAction.StreetAmount >= this.Stack)
                {
                    allowableActions |= ActionType.Fold;

                    allowableActions |= ActionType.Call;
                }
                else if (this.Index == this.Game.Hero.Index)
                {
                    // For the hero, Fold replaces Check when facing more than was posted or when
                    // less than a big blind was posted. For example, a small-blind hero facing
                    // only folds gets Fold and Push.
                    if (this.Stack <= this.AmountPosted)
                        allowableActions |= ActionType.Check;
                    else if ((maxAction.StreetAmount > this.AmountPosted) || (this.Game.ActualBigBlind > this.AmountPosted))
                        allowableActions |= ActionType.Fold;
                    else
                        allowableActions |= ActionType.Check;

                    if (effStack > maxAction.StreetAmount)
                        allowableActions |= ActionType.Push;
                    else
                        allowableActions |= ActionType.Call;
                }
                else
                {
                    // Earlier players may Fold, Call, Push and, when the minimum raise is below
                    // their stack, Raise. When the effective stack does not exceed the bet, only
                    // Fold and Call remain.
                    allowableActions |= ActionType.Fold;

                    if (effStack > maxAction.StreetAmount)
                    {
                        allowableActions |= ActionType.Call;

                        if (this.GetMinRaiseAmount() < this.Stack)
                            allowableActions |= ActionType.Raise;

                        allowableActions |= ActionType.Push;
                    }
                    else
                        allowableActions |= ActionType.Call;
                }

                return allowableActions;
            }
        }

        /// <summary>
        /// Orders the allowed actions as Push, RaiseTo, Call, then Check or Fold. Returns null for
        /// None.
        /// </summary>
        public ActionType[] AllowableActionTypesArray
        {
            get
            {
                ActionType allowableActions = this.AllowableActions;

                if (ActionType.None == allowableActions)
                    return null;

                bool checkAllowed = ActionType.Check == (allowableActions & ActionType.Check);

                bool pushAllowed = ActionType.Push == (allowableActions & ActionType.Push);

                bool raiseAllowed = ActionType.Raise == (allowableActions & ActionType.Raise);

                bool callAllowed = ActionType.Call == (allowableActions & ActionType.Call);

                int cnt = 1;

                if (pushAllowed)
                    ++cnt;

                if (raiseAllowed)
                    ++cnt;

                if (callAllowed)
                    ++cnt;

                ActionType[] actionTypes = new ActionType[cnt];

                int i = 0;

                if (pushAllowed)
                    actionTypes[i++] = ActionType.Push;

                if (raiseAllowed)
                    actionTypes[i++] = ActionType.RaiseTo;
                
                if (callAllowed)
                    actionTypes[i++] = ActionType.Call;

                // The final slot is always filled: Check when that flag is set, otherwise Fold,
                // whether or not the Fold flag is present.
                actionTypes[i++] = checkAllowed ? ActionType.Check : ActionType.Fold;

                return actionTypes;
            }

        }

        /// <summary>
        /// Derived from the Check flag alone, matching the last slot of AllowableActionTypesArray.
        /// </summary>
        public bool AllowFold
        {
            get
            {
                return !this.AllowCheck;
            }

        }

        public bool AllowCheck
        {
            get
            {
                ActionType allowableActions = this.AllowableActions;

                return (ActionType.Check == (allowableActions & ActionType.Check));
            }

        }

        public bool AllowCall
        {
            get
            {
                ActionType allowableActions = this.AllowableActions;

                return (ActionType.Call == (allowableActions & ActionType.Call));
            }

        }

        public bool AllowPush
        {
            get
            {
                ActionType allowableActions = this.AllowableActions;

                return (ActionType.Push == (allowableActions & ActionType.Push));
            }
        }

        /// <summary>
        /// Price to continue. It starts at the larger blind plus this player's ante, rises to the
        /// largest first-action street amount of earlier players (matched by name), and is capped
        /// at the stack.
        /// </summary>
        public int ComputeAmountToCall()
        {
            // For example, a big blind of 100 and an ante of 10 start at 110. An earlier raise to
            // 350 lifts it to 350, and a stack of 300 then caps it at 300.
            int toCall = ((this.Game.ActualBigBlind >= this.Game.ActualSmallBlind) ? this.Game.ActualBigBlind : this.Game.ActualSmallBlind) + this.Ante;

            foreach (Player opponent in this.Game.Players)
            {
                if (opponent.Name == this.Name)
                    break;
                else if (opponent.FirstAction.StreetAmount > toCall)
                    toCall = opponent.FirstAction.StreetAmount;
            }

            return (toCall < Stack) ? toCall : Stack;
        }
        
        // This method is responsible for computing an equity for this player based on the player stack sizes and relevant data
        // in the structure.
        public double ComputeEquity(int [] stacks)
        {
            int thisIndex = this.Index;

            // These are static ICM settings, so every call overwrites them for all callers; they
            // must be set before either compute call.
            ICM.Payouts = this.Game.Tournament.TournamentStructure.Payouts;

            ICM.ChipPayout = this.Game.Tournament.TournamentStructure.ChipPayout;

            double ret = 0;

            if (0 != (GameFlags.EquityInChips & this.Game.Flags))

                ret = ICM.ComputeChipEquity(stacks, thisIndex);

            else if (0 == stacks[thisIndex])
            {
                // we are the short stack, look for another short stack

                int otherShortStackIndex = -1;

                // Looks for another player whose stack in the given array is also zero.
                for (int i = 0; i < this.Game.Players.Count; i++)
                {
                    if ((i != thisIndex) && (0 == stacks[i]))
                    {
                        otherShortStackIndex = i;

                        break;
                    }
                }

                // Payout positions are counted from the current player count: stacks.Length - 1 is
                // the last place among the players still at the table.
                double[] payouts = ICM.Payouts;

                if (0 <= otherShortStackIndex)
                {
                    // shorties play for the respective pay ranges of their ranks (2nd/3rd, 5th/6th, etc.)

                    if ((stacks.Length <= payouts.Length))
                    {
                        // Ties between two busted players are broken by their stacks before the
                        // hand. For example, with 6 players and 6 paid places, equal stacks
                        // average payouts[4] and payouts[5], and the bigger stack takes
                        // payouts[4].
                        Player otherShortStackPlayer = this.Game.Players[otherShortStackIndex];

                        if (this.Stack == otherShortStackPlayer.Stack)

                            ret = 0.5 * (payouts[stacks.Length - 2] + payouts[stacks.Length - 1]);

                        else if (this.Stack > otherShortStackPlayer.Stack)

                            ret = payouts[stacks.Length - 2];
                        else
                            ret = payouts[stacks.Length - 1];
                    }
                    else if (stacks.Length - 1== payouts.Length)
                    {
                        // one of the shorts got in the money
                        Player otherShortStackPlayer = this.Game.Players[otherShortStackIndex];

                        // With exactly one more player than paid places, only the bigger busted
                        // stack is paid, taking payouts[stacks.Length - 2]. Equal stacks split
                        // that amount in half, and the smaller stack gets 0.
                        if (this.Stack == otherShortStackPlayer.Stack)

                            ret = 0.5 * payouts[stacks.Length - 2];

                        else if (this.Stack > otherShortStackPlayer.Stack)
                        {
                            ret = payouts[stacks.Length - 2];
                        }
                        else
                        {
                            ret = 0;
                        }
                    }
                    else
                        ret = 0;

                }
                else if (stacks.Length <= payouts.Length)
                    ret = payouts[stacks.Length - 1];
                else
                    ret = 0;
            }
            else
                ret = ICM.ComputeDollarEquity(stacks, thisIndex);

            return ret;
        }
        
        public string AbbreviatedPlayerPosition
        {
            get
            {
                string position;

                // Positions are counted back from the last player in Game.Players, who is labelled
                // BB.
                int reversePosition = this.Game.Players.Count - this.Index - 1;

                switch (reversePosition)
                {
                    case 0:
                        position = "BB";
                        break;

                    case 1:
                        position = "SB";
                        break;

                    case 2:
                        position = "BTN";
                        break;

                    case 3:
                        position = "CO";
                        break;

                    default:
                        {
                            // The first player is UTG unless a smaller case applies; for example,
                            // at a 4-handed table index 0 is CO. For 9 players, index 2 has
                            // reversePosition 6 and becomes UTG+2.
                            if ((reversePosition + 1) == this.Game.Players.Count)
                                position = "UTG";

                            else
                                position = string.Format("{0}+{1}", "UTG", this.Game.Players.Count - reversePosition - 1);
                        }
                        break;
                }

                return position;
            }

        }
    
        public override string ToString()
        {
            if (null != this.FirstAction)
                return string.Format ("{0} ({1},{2})", this.Name, this.Stack, this.FirstAction.ToString());
            else
                return this.Name;
        }

        /// <summary>
        /// Fills a new row for a table built from DataColumns; the row is not added to the table
        /// here.
        /// </summary>
        public DataRow ToDataRow(DataTable dt)
        {
            DataRow row = dt.NewRow();

            row[(int)DataColumnName.GameID] = this.Game.ID;
            
            row[(int)DataColumnName.ID] = this.ID;
            
            row[(int)DataColumnName.Name] = this.Name;
            
            row[(int)DataColumnName.Cards] = DeckUtil.CardsToString(HoleCards);
            
            row[(int)DataColumnName.Stack] = Stack;
            
            // Equity is computed from the stacks before any blinds or antes were posted.
            int[] stacks = this.Game.ComputeInitialStacksBeforePosting();
            
            row[(int)DataColumnName.Equity] = this.ComputeEquity(stacks);
            
            row[(int)DataColumnName.Model] = this.OpponentModelName;
            
            // Players after the hero have not acted, so their Action cell is left empty.
            if (this.Index <= this.Game.Hero.Index)
                row[(int)DataColumnName.Action] = FirstAction.LocalizedDescription;
            else
                row[(int)DataColumnName.Action] = null;

            if (null != this.OpenRange)
                row[(int)DataColumnName.OpenHandRange] = this.OpenRange.StringValue;
            else
                row[(int)DataColumnName.OpenHandRange] = null;

            if (null != this.CallHeroRange)
                row[(int)DataColumnName.CallHeroHandRange] = this.CallHeroRange.StringValue;
            else
                row[(int)DataColumnName.CallHeroHandRange] = null;

            return row;

        }
            
        /// <summary>
        /// The amount of the first preflop action, which is 0 for the synthesised fold or check.
        /// </summary>
        public int FirstBet
        {
            get
            {
                return (null == FirstAction) ? 0 : FirstAction.Amount;
            }

            set
            { }
        }

        public string HoleCardsString
        {
            get
            {
                return DeckUtil.CardsToString(HoleCards);
            }

        }
    
    }
}
