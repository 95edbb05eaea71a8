/*
 * Builds the game that follows one possible outcome of a parent game. The constructor passes the
 * parent game to the base constructor, empties the action lists and applies the outcome's stacks.
 * It then removes a player left with a zero stack and rotates the seats to name the new blinds.
 * The action tree is built lazily from this game, and Equity walks its chain of nodes. The two
 * IsQualified checks decide whether such a game should be built, and RecursionLevel counts how
 * deeply games are nested through their parents.
 */
using System;
using log4net;
using System.Diagnostics;
using System.Collections.Generic;
using BradeBex.General;
using System.Collections;
using BradeBex.OpponentModel;

namespace BradeBex.Poker
{
    public class FutureGame : Game
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(FutureGame));

        /// <summary>
        /// Deepest nesting allowed: IsQualified refuses when the parent is a FutureGame already at
        /// level 3 or more.
        /// </summary>
        private const int MAX_RECUSION_LEVEL = 3;
        /// <summary>
        /// A stack at or below this many big blinds, converted to chips, counts as short in both
        /// IsQualified checks.
        /// </summary>
        private const int MAX_SHORT_STACK_IN_BB = 5;
        private const int MAX_PLAYER_COUNT = 6;

        #region Properties

        private readonly Outcome _parentOutcome;
        public Outcome ParentOutcome
        {
            get { return _parentOutcome; }
        }

        /// <summary>
        /// The tree is created on first read, so it never exists before it is needed; the setter
        /// goes through the base property.
        /// </summary>
        public override PlayerActionTree PlayerActionTree
        {
            get
            {
                if (null == _playerActionTree)
                    _playerActionTree = new FutureGameTree(this);
                return _playerActionTree;
            }
            set
            {
                base.PlayerActionTree = value;
            }
        }

        public override Hashtable FutureGameOpponentModelNames
        {
            get { return ParentOutcome.ParentGame.FutureGameOpponentModelNames; }
        }

        /// <summary>
        /// Returns the field as it stands, which is null until the tree has been built through
        /// PlayerActionTree or Equity.
        /// </summary>
        public PlayerActionTree ThePlayerActionTree
        {
            get { return _playerActionTree; }
        }
        #endregion Properties

        #region Constructors

        public FutureGame(Outcome parentOutcome) : base(parentOutcome.ParentGame)
        {
            Name = @"Future game: " + parentOutcome.Label;
            _parentOutcome = parentOutcome;
            _playerActionTree = null;

            // the next hand has no actions yet: keep the blinds, drop the copied actions
            SmallBlind = ActualSmallBlind;
            BigBlind = ActualBigBlind;
            foreach (List<IAction> actions in Actions)
                actions.Clear();

            HeroPlayerName = parentOutcome.ParentGame.Hero.Name;

            // adds the future stack to the player list
            int[] stacks = parentOutcome.Stacks;
            Debug.Assert(stacks.Length == _parentOutcome.ParentGame.Players.Count);
            // Holds the index of the last zero stack found, or -1 when every stack is positive;
            // stacks line up with the parent's players by index, as the assertion checks.
            int zero = -1;
            for (int i = 0; i < stacks.Length; i++)
            {
                if (0 == stacks[i])
                    zero = i;
                else
                {
                    Player p = Players[i];
                    p.Stack = stacks[i];                        
                }
            }

            // removes the player with a zero stack
            if (0 <= zero)
                Players.Remove(Players[zero]);

            // modifies the ordering of blind sequence
            Player temp = Players[0];
            // Moving the first seat to the end rotates the order by one. Example: players A, B, C
            // with stacks 100, 0, 200 become A, C after the removal and C, A after the rotation,
            // so A is the big blind and C, second to last, is the small blind. When the removed
            // player was in the last seat, no small blind is named.
            Players.Remove(temp);
            Players.Add(temp);

            // modifies the name of the big blind player
            BigBlindPlayerName = Players[Players.Count - 1].Name;

            // modifies the name of the small blind player
            if (zero == stacks.Length - 1)
                SmallBlindPlayerName = string.Empty;
            else if (2 <= Players.Count)
                SmallBlindPlayerName = Players[Players.Count - 2].Name;
            else
                SmallBlindPlayerName = Players[0].Name;
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// A game without a parent outcome or parent game is level 0, and each FutureGame adds one
        /// to its parent game's level.
        /// </summary>
        public override int RecursionLevel
        {
            get 
            {
                if (null != _parentOutcome && null != _parentOutcome.ParentGame)
                    return _parentOutcome.ParentGame.RecursionLevel + 1;
                else
                    return 0;
            }
        }

        public override double GlobalProbability
        {
            get { return _parentOutcome.GlobalProbability; }
        }

        /// <summary>
        /// Only a tree that has been built and has a root has a cache to clear; otherwise nothing
        /// happens.
        /// </summary>
        public override void ClearCache()
        {
            if (null != _playerActionTree && null != _playerActionTree.Root)
                _playerActionTree.Root.ClearCache();
        }

        /// <summary>
        /// Qualifies a game with at most six players where at least one stack is at or below five
        /// big blinds in chips; a table of seven fails at once.
        /// </summary>
        public static bool IsQualified(Game game)
        {
            if (MAX_PLAYER_COUNT < game.Players.Count) return false;

            int short_stack = game.BigBlindsToChips(MAX_SHORT_STACK_IN_BB);
            foreach(Player player in game.Players)
                if (short_stack >= player.Stack) return true;

            return false;
        }

        /// <summary>
        /// Qualifies the game the given stacks would produce. A FutureGame parent at the maximum
        /// level stops the nesting, and zero stacks are not counted as players. Of the players
        /// left, at most six may play and at least one must be short. Example: stacks 900, 0, 80
        /// with a short limit of 100 chips give two players and one short stack, so the game
        /// qualifies.
        /// </summary>
        public static bool IsQualified(Game prevGame, int[] stacks)
        {
            if (typeof(FutureGame) == prevGame.GetType() && MAX_RECUSION_LEVEL <= prevGame.RecursionLevel)
                return false;

            // check the number of players
            int playerCount = 0;
            int short_stack = prevGame.BigBlindsToChips(MAX_SHORT_STACK_IN_BB);
            bool short_stack_flag = false;
            foreach (int stack in stacks)
            {
                if (0 < stack)
                {
                    playerCount++;
                    if (short_stack >= stack) short_stack_flag = true;
                }
            }
            return short_stack_flag && MAX_PLAYER_COUNT >= playerCount;
        }

        /// <summary>
        /// Weights each node's equity by its hold probability, applied to the probability not yet
        /// taken by earlier nodes. Example: a first node holding 0.4 with equity 10 and a last node
        /// holding 1.0 with equity 5 give 0.4 × 10 + 0.6 × 5 = 7.
        /// </summary>
        public double Equity
        {
            get 
            {
                InitializePlayerActionTree();
                double prob_left = 1.0;
                double result = 0;
                for (PlayerActionTreeNode node = _playerActionTree.Root; null != node; node = (PlayerActionTreeNode)node.NextNode)
                {
                    double current = prob_left * node.HoldProbability;
                    result += current * node.Equity;
                    prob_left -= current;
                }
                return result; 
            }
        }

        private void InitializePlayerActionTree()
        {
            if (null == _playerActionTree)
            {
                _playerActionTree = new FutureGameTree(this);
            }
        }

        /// <summary>
        /// A future game has no user-defined hand range; null is returned for every path.
        /// </summary>
        public override HandRange GetUserDefinedHandRange(string path)
        {
            return null;
        }

        public string Label
        {
            get { return _parentOutcome.Label; }
        }

        /// <summary>
        /// Shows the outcome and the nesting level, in the form FG: outcome(level).
        /// </summary>
        public override string ToString()
        {
            return @"FG: " + _parentOutcome.ToString() + @"(" + RecursionLevel.ToString() + @")";
        }
        #endregion Methods
    }
}
