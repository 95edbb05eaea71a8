/*
 * Represents one player's action in a tree of possible all-in and call sequences, where children
 * are the actions that follow and next siblings are other players who may act in the same spot.
 * Initialize grows the tree by adding push children for seats placed relative to the hero.
 * Outcomes and PruneTree then attach outcomes keyed by player index and prune branches with more
 * than two earlier all-ins. Hand ranges come from a user setting, an opponent model or a
 * call-range heuristic, and each node caches its estimate until ClearCache. HoldProbability feeds
 * Probability, AvailableProbability and GlobalProbability, where earlier siblings take their share
 * first, and Equity mixes child equity with this node's outcome equity by the same rule.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using BradeBex.General;
using BradeBex.General.Interfaces;
using BradeBex.OpponentModel;

namespace BradeBex.Poker
{
    public class PlayerActionTreeNode : TreeNode, IActionNode
    {
        /// <summary>
        /// Column order here is the order DataColumns creates and the index order ToDataRow fills.
        /// PreviousAction receives the parent's Description and Action receives the player's name.
        /// </summary>
        public enum DataColumnName { PlayerID, Path, PreviousAction, Action, HandRange };

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(PlayerActionTreeNode));

        /// <summary>
        /// Set on the first Initialize call, so a node builds its child branches only once even
        /// when it is reached again.
        /// </summary>
        private bool _initialized;

        protected PlayerActionTree _playerActionTree;

        protected Player _player;
        /// <summary>
        /// _contributionToPot is the player's total chips in the pot after this action, not the
        /// increment; AmountBet derives the increment. Throughout the class, contribution &gt;=
        /// Player.Stack is treated as all-in.
        /// </summary>
        protected ActionType _actionType = ActionType.None;
        protected int _contributionToPot = 0;

        /// <summary>
        /// Set only through the second constructor. A true value makes Depth restart at 0 and makes
        /// HoldProbability report 1.0.
        /// </summary>
        protected bool _isBeforeHero;

        protected bool _enabled;
        /// <summary>
        /// Set by Initialize and PruneTree. A pruned node reports Enabled as false, and through the
        /// ancestor walk in Enabled so does its whole subtree.
        /// </summary>
        protected bool _pruned;

        /// <summary>
        /// Built lazily by InitializeOutcomes on the first Outcomes access; null means not built
        /// yet.
        /// </summary>
        protected ArrayList _outcomes;

        /// <summary>
        /// A reused object whose IncludeRange the HandRange getter rewrites on every read;
        /// ClearCache clears it.
        /// </summary>
        private HandRange _handRange;

        /// <summary>
        /// Cached estimated include range. Any negative value means it has not been computed yet,
        /// and ClearCache resets it to -1.0.
        /// </summary>
        private double _includeHandRangeCache;

        /// <summary>
        /// A None filter makes the node follow PlayerActionTree.ViewMode; see ViewFilter.
        /// </summary>
        protected PlayerActionTree.ViewFilter _viewFilter;

        public static DataColumn[] DataColumns
        {
            get
            {
                // Builds new DataColumn objects on every call, one per enum name in declaration
                // order, so each table gets its own set.
                string[] dataColumnNames = Enum.GetNames( typeof( DataColumnName ) );

                DataColumn[] dataColumns = new DataColumn[ dataColumnNames.Length ];

                for( int i = 0; i < dataColumnNames.Length; i++ )
                {
                    dataColumns[ i ] = new DataColumn( dataColumnNames[ i ] );
                }

                return dataColumns;
            }
        }

        #region IActionNode Members

        /// <summary>
        /// Hides TreeNode's FirstChild with a typed view. The cast throws if a child is not an
        /// IActionNode.
        /// </summary>
        public new IActionNode FirstChild
        {
            get { return (IActionNode)FirstNode; }
        }

        public new IActionNode NextSibling
        {
            get { return (IActionNode)NextNode; }
        }

        public new IEnumerable<IActionNode> GetAll()
        {
            // Pre-order walk: this node, then its subtree through the first child, then every
            // later sibling with its subtree. On a root without siblings this yields the whole
            // tree. Each level nests another iterator, so long sibling chains deepen the
            // recursion.
            yield return this;
            if( null != FirstChild )
            {
                foreach( IActionNode node in FirstChild.GetAll() ) yield return node;
            }
            if( null != NextSibling )
            {
                foreach( IActionNode node in NextSibling.GetAll() ) yield return node;
            }
        }

        #endregion

        public virtual PlayerActionTree.ViewFilter ViewFilter
        {
            get
            {
                // An unset (None) filter falls back to the tree-wide ViewMode, so IsInActiveView
                // is true for such a node whenever ViewMode has any bit set.
                if( PlayerActionTree.ViewFilter.None == _viewFilter )
                    return PlayerActionTree.ViewMode;
                return _viewFilter;
            }
            set
            {
                _viewFilter = value;
            }
        }

        public bool IsInActiveView
        {
            // Filters are bit flags. The node is in view when its filter shares at least one bit
            // with the current mode.
            get { return 0 != ( (int)ViewFilter & (int)PlayerActionTree.ViewMode ); }
        }

        private bool IsInViewFilter( PlayerActionTree.ViewFilter viewFilter )
        {
            // Tests whether the given filter shares a bit with this node's filter.
            // AvailableProbability uses it so that only siblings visible under this node's filter
            // reduce its share.
            return 0 != ( (int)viewFilter & (int)ViewFilter );
        }


        public Player Player
        {
            get { return _player; }
            set { _player = value; }
        }

        public ActionType ActionType
        {
            get { return _actionType; }
        }

        public int ContributionToPot
        {
            get { return _contributionToPot; }
        }

        public int AmountBet
        {
            // Returns the chips added by this action. It takes the total contribution and
            // subtracts this player's contribution at their nearest earlier node on the path, or
            // the amount posted if there is none. Example: posted 50 with contribution 600 gives
            // 550; an earlier node at 200 with contribution 600 gives 400.
            get
            {
                int contributionToPot = ContributionToPot;

                PlayerActionTreeNode previousNode = FindPreviousPlayerActionNode( Player );
                if( null != previousNode )
                    contributionToPot -= previousNode.ContributionToPot;
                else
                    contributionToPot -= Player.AmountPosted;

                return contributionToPot;
            }
        }

        public PlayerActionTree PlayerActionTree
        {
            get { return _playerActionTree; }
        }

        public virtual bool IsHeroNode
        {
            // Compares by name, not by object, so a player object other than Game.Hero that has
            // the same name still counts.
            get { return Player.Name == Player.Game.Hero.Name; }
        }

        public virtual bool IsBigBlind
        {
            // Treats the last seat index as the big blind.
            get { return Player.Index == Player.Game.Players.Count - 1; }
        }

        #region Path

        public virtual string PathElementName
        {
            get
            {
                // Returns "Null" for a node with no player, so Path and FindNode still get a
                // segment.
                if( null == Player )
                    return "Null";
                else
                    return Player.Name;
            }
        }

        /// <summary>
        /// Full path of a node in a string of the form "Player1|Player3|Player7".
        /// </summary>
        public string Path
        {
            get
            {
                // Walks from this node to the root and inserts each name at the front, so the root
                // comes first. Every ancestor must be a PlayerActionTreeNode, or the cast throws.
                StringBuilder sb = new StringBuilder();

                PlayerActionTreeNode node = this;

                while( null != node )
                {
                    if( 0 < sb.Length ) sb.Insert( 0, "|" );
                    sb.Insert( 0, node.PathElementName );
                    node = (PlayerActionTreeNode)node.Parent;
                }
                return sb.ToString();
            }
        }

        #endregion

        public virtual string Description
        {
            get
            {
                // Same walk as Path but joined with ", ", e.g. "Player1, Player3, Player7". Unlike
                // Path it reads Player.Name directly, so a node without a player throws here.
                StringBuilder sb = new StringBuilder();
                PlayerActionTreeNode node = this;
                while( null != node )
                {
                    if( 0 == sb.Length )
                        sb.Append( node.Player.Name );
                    else
                        sb.Insert( 0, node.Player.Name + ", " );
                    node = (PlayerActionTreeNode)node.Parent;
                }
                return sb.ToString();
            }
        }

        #region Hand Ranges

        private double EstimateIncludeHandRange()
        {
            PlayerActionTreeNode pusherNode = PusherNode;

            // A player whose whole stack went in by posting is treated as holding any hand (range
            // 1.0).
            if( Player.Stack <= Player.AmountPosted )
                return 1.0;

            // With no all-in ancestor the player is opening, so the opponent model decides.
            // Otherwise the call heuristic in EstimateCallRange applies.
            double includeRange = 0.0;
            if( null == pusherNode )
                includeRange = EstimateOpenRange();
            else
                includeRange = EstimateCallRange( pusherNode );

            // The option bounds are percentages scaled by 0.01, so a minimum of 5 lifts anything
            // below 0.05 to 0.05. An out-of-bounds value returns the bound at once, which skips
            // both the hand-rank check and NormalizeRange below.
            if( includeRange < 0.01 * AnalysisOpponentOptions.Instance.OpponentCall1RangeMin )
                return 0.01 * AnalysisOpponentOptions.Instance.OpponentCall1RangeMin;
            else if( includeRange > 0.01 * AnalysisOpponentOptions.Instance.OpponentCall1RangeMax )
                return 0.01 * AnalysisOpponentOptions.Instance.OpponentCall1RangeMax;

            // A range that maps to no positive hand rank is replaced with the same fixed fallback
            // value that EstimateCallRange uses.
            if( 0 >= HandRankingManager.Instance.CurrentHandRanking.ToHandRank( includeRange ) )
            {
                // this 'shouldn't' happen...
                includeRange = 0.004524886877828055;
            }

            // Values above 0.1 are rounded to whole percents; see NormalizeRange.
            includeRange = NormalizeRange( includeRange );
            return includeRange;
        }

        /// <summary>
        /// Compute hand range based on available options
        /// </summary>
        /// <returns></returns>
        private double EstimateOpenRange()
        {
            IOpponentModel analysisOpponentModel;
            // Looks up the model named for this player, and an unknown name falls back to the
            // default model. The model is given a snapshot of the game as it stands at this node
            // (GetEOMGame).
            if( !OpponentModelManager.Instance.OpponentModels.TryGetValue( Player.OpponentModelName, out analysisOpponentModel ) )
            {
                // this 'shouldn't' happen...
                analysisOpponentModel = OpponentModelManager.Instance.DefaultOpponentModel;
            }

            return analysisOpponentModel.EstimateIncludeHandRange( GetEOMGame(), Player.Index );
        }

        private double EstimateCallRange( PlayerActionTreeNode pusherNode )
        {
            // Returns the fraction of hands this player continues with when facing the all-in at
            // pusherNode. It starts from the opening range at the player's open node. When that
            // open was a small share of the effective stack, it scales the range by a factor from
            // MathUtil.Bias.
            double incomingCallRange = 0.0;

            Game game = Player.Game;

            PlayerActionTreeNode callerNode = CallerNode;
            // The effective stack is the larger of the pusher's stack and the caller's stack (if
            // there is a caller), capped by this player's stack. Example: pusher 1500, caller 2000
            // and player 1200 gives 2000, then 1200 after the cap.
            int effectiveStack = ( null != callerNode && callerNode.Player.Stack > pusherNode.Player.Stack ) ? callerNode.Player.Stack : pusherNode.Player.Stack;
            if( effectiveStack > Player.Stack ) effectiveStack = Player.Stack;
            double effectiveStackInBB = game.ChipsToBigBlinds( effectiveStack );

            // The tree's FindOpenPlayerActionNode supplies the player's opening node. When that
            // node is this node itself, the model estimate in the else branch is used instead.
            PlayerActionTreeNode openNode = _playerActionTree.FindOpenPlayerActionNode( Player );

            // found open node?
            if( null != openNode && this != openNode )
            {
                // An open range is used only when it maps to a positive hand rank. A pot-committed
                // player keeps the whole open range.
                if( 0 < openNode.HandRange.IncludeRangeHandRank )
                {
                    double openRange = openNode.HandRange.IncludeRange;
                    if( Player.IsPotCommitted ) return openRange;

                    double pusherInBB = game.ChipsToBigBlinds( openNode.ContributionToPot );

                    // percent is the open size as a share of the effective stack; an open of 3 BB
                    // with 20 BB effective gives 0.15.
                    double percent = pusherInBB / effectiveStackInBB;

                    // call - reduce range by pusher's percentage of effective stack, but capped
                    if( null == callerNode )
                    {
                        // Without a caller, opens of 30% or more keep the full range. Smaller
                        // opens scale it by Bias(0.75, x), where x = 3.33333 * percent, which
                        // reaches about 1 at the 0.3 threshold; a percent of 0.15 gives x = 0.5.
                        if( 0.3 <= percent )
                            incomingCallRange = openRange;
                        else
                            incomingCallRange = MathUtil.Bias( 0.75, 3.33333 * percent ) * openRange;
                    }
                    else
                    {
                        // With a caller in between, the threshold is 0.5 and the curve is
                        // Bias(0.25, 2 * percent), which also reaches 1 at the threshold; a
                        // percent of 0.15 gives 0.3.
                        if( 0.5 <= percent )
                            incomingCallRange = openRange;
                        else
                            incomingCallRange = MathUtil.Bias( 0.25, ( 1.0 / 0.5 ) * percent ) * openRange;
                    }
                }
                else if( Player.IsPotCommitted )
                {
                    // If the open node has no usable range, a pot-committed player calls with
                    // every hand and anyone else gets the fixed fallback value.
                    incomingCallRange = 1.0;
                }
                else
                {
                    incomingCallRange = 0.004524886877828055;
                }
            }
            else
            {

                // With no separate open node, the opponent model estimates the range as in
                // EstimateOpenRange.
                IOpponentModel analysisOpponentModel;
                if( !OpponentModelManager.Instance.OpponentModels.TryGetValue( Player.OpponentModelName, out analysisOpponentModel ) )
                {
                    // this 'shouldn't' happen...
                    analysisOpponentModel = OpponentModelManager.Instance.DefaultOpponentModel;
                }

                incomingCallRange = analysisOpponentModel.EstimateIncludeHandRange( GetEOMGame(), Player.Index );
            }

            return incomingCallRange;
        }

        private bool TryEstimateEmpiricalIncludeHandRange( out double includeRange )
        {
            // Produces a range only when the empirical opponent model option is on and a snapshot
            // game exists. It returns true only for a positive range, and includeRange stays 0.0
            // otherwise.
            includeRange = 0.0;

            if( AnalysisOpponentOptions.Instance.EmpiricalOpponentModel )
            {
                IGame game = GetEOMGame();
                if( null != game )
                    includeRange = EmpiricalOpponentModel.Instance.EstimateIncludeHandRange( game, Player.Index );
            }

            return 0.0 < includeRange;
        }

        private IGame GetEOMGame()
        {
            Game game = Player.Game;

            // Builds a fresh EOMGame with the game's ID, blinds, ante and hero index, then adds
            // one EOMPlayer per seat in seat order with that player's stack.
            IGame eomGame = new EOMGame( game.ID, game.SmallBlind, game.BigBlind, game.Ante, game.HeroIndex );
            for( int i = 0; i < game.Players.Count; i++ )
            {
                Player player = game.Players[ i ];
                eomGame.IPlayers.Add( new EOMPlayer( eomGame, player.Name, player.Stack, 0, 0, string.Empty ) );
            }

            // Sets FirstBet from this node up to the root. When a player appears twice on the
            // path, the ancestor is written last and wins. Example: Player2 pushing 1000 near the
            // root and contributing 1500 lower down ends with FirstBet 1000. Seats not on the path
            // keep the value the EOMPlayer constructor gave them.
            for( PlayerActionTreeNode node = this; null != node; node = (PlayerActionTreeNode)node.Parent )
            {
                eomGame.IPlayers[ node.Player.Index ].FirstBet = node.ContributionToPot;
            }

            return eomGame;
        }

        private static double NormalizeRange( double value )
        {
            // Clamps to [0, 1], then rounds values above 0.1 to the nearest hundredth: 0.237
            // becomes (int)(23.7 + 0.5) = 24, so 0.24. Values at or below 0.1 keep full precision,
            // e.g. 0.083.
            double normalizedValue = MathUtil.Clamp( value, 0.0, 1.0 );

            if( 0.1 < normalizedValue ) normalizedValue = 0.01 * (int)( normalizedValue * 100.0 + 0.5 );

            return normalizedValue;
        }

        #endregion

        public HandRange HandRange
        {
            get
            {
                HandRange ret = null;
                // && binds tighter than ||. Two cases hold the full range 1.0: a big blind with no
                // children facing no more than they posted, and any player all-in by posting.
                if( IsBigBlind && null == FirstNode && MaximumPreviousContributionToPot <= Player.AmountPosted || Player.AmountPosted >= Player.Stack )
                {
                    _handRange.IncludeRange = 1.0;
                    ret = _handRange;
                }
                else if( ActionType.Fold < ActionType && null != UserDefinedHandRange )
                {
                    // A user range set for this path overrides the estimates for any action ranked
                    // above Fold.
                    ret = UserDefinedHandRange;
                }
                else
                {
                    // Estimates once and caches the result. Later reads copy the cached value back
                    // into _handRange, because the open-node cap below can overwrite its
                    // IncludeRange.
                    if( _includeHandRangeCache < 0.0 )
                    {
                        _handRange.IncludeRange = EstimateIncludeHandRange();
                        // An estimate whose hand rank is below 1 is replaced by 0.01 before it is
                        // cached.
                        if( 1 > _handRange.IncludeRangeHandRank )
                        {
                            // ignore EOM/default model shouldn't have bogus ranges.
                            _handRange.IncludeRange = 0.01;
                        }
                        _includeHandRangeCache = _handRange.IncludeRange;
                    }
                    else
                    {
                        _handRange.IncludeRange = _includeHandRangeCache;
                    }

                    ret = _handRange;
                }

                // An earlier action by the same player on this path bounds this one: the exclude
                // range is copied and the include range is capped. Example: an open at 0.20 and an
                // estimate of 0.35 give 0.20. Reading the open node's HandRange applies the same
                // rule further up.
                PlayerActionTreeNode openNode = OpenNode;

                if( null != openNode )
                {
                    ret.ExcludeRange = openNode.HandRange.ExcludeRange;
                    if( ret.IncludeRange > openNode.HandRange.IncludeRange ) ret.IncludeRange = openNode.HandRange.IncludeRange;
                }

                return ret;
            }
            set { UserDefinedHandRange = value; }
        }

        /// <summary>
        /// Gets or sets the user defined hand range for this action.
        /// </summary>
        public HandRange UserDefinedHandRange
        {
            // Stored in the game keyed by Path, so nodes with equal paths share a user range.
            get { return Player.Game.GetUserDefinedHandRange( Path ); }
            set
            {
                Player.Game.SetUserDefinedHandRange( Path, value );
                // Clears the cached estimate here and, through ClearCache, in descendants and
                // later siblings, so the new user range is picked up on the next read.
                ClearCache();
            }
        }

        public bool IsBeforeHero
        {
            get { return _isBeforeHero; }
        }

        /// <summary>
        /// Returns true if the node is enabled and it's parent is also enabled, false otherwise.
        /// </summary>
        public bool Enabled
        {
            get
            {
                // A node is enabled only when it is switched on, not pruned, in the active view,
                // and every PlayerActionTreeNode ancestor is enabled as well. Each ancestor
                // repeats its own upward walk, so the cost grows with the square of the depth.
                if( !_enabled || _pruned || !IsInActiveView )
                    return false;
                PlayerActionTreeNode parent = Parent as PlayerActionTreeNode;
                while( null != parent )
                {
                    if( !parent.Enabled ) return false;
                    parent = parent.Parent as PlayerActionTreeNode;
                }
                return true;
            }
            set { _enabled = value; }
        }

        public bool Pruned
        {
            get { return _pruned; }
            set { _pruned = value; }
        }

        public virtual double HoldRange
        {
            get
            {
                // The hero's own node holds with certainty while enabled and not at all when
                // disabled.
                if( IsHeroNode )
                    return ( Enabled ) ? 1.0 : 0.0;

                // A big blind holds every hand when either their stack or the effective stack is
                // no more than what they already posted. Any other player all-in by posting also
                // holds 1.0.
                if( 
                    IsBigBlind && 
                    ( Player.Stack <= Player.AmountPosted || EffectiveStack <= Player.AmountPosted ) )
                    return 1.0;
                if( Player.Stack <= Player.AmountPosted )
                    return 1.0;

                // Otherwise the fraction comes from the hand range, given the hero's hole cards.
                return this.HandRange.ComputeHoldRange( _playerActionTree.HeroHoleCards );
            }
        }

        public virtual double HoldProbability
        {
            get
            {
                if( !Enabled ) return 0.0;

                double holdProbability = 1.0;

                // The exact runtime type is compared, so a subclass of FutureGame takes the other
                // branch. In a FutureGame the include range itself is the probability.
                if( typeof( FutureGame ) == Player.Game.GetType() )
                {
                    holdProbability = HandRange.IncludeRange;
                }
                else
                {
                    // If this is not my node and does not affect range to me, I have no range change - it's 100%
                    if( IsBeforeHero || IsHeroNode )
                        holdProbability = 1.0;
                    else
                    {
                        // find actualHoldRange 
                        double actualHoldRange = 1.0;
                        // Finds this player's nearest earlier action on the path; its HoldRange is
                        // what the player is already known to hold.
                        PlayerActionTreeNode node = (PlayerActionTreeNode)Parent;
                        while( null != node )
                        {
                            if( node.Player.Name == Player.Name )
                            {
                                actualHoldRange = node.HoldRange;
                                break;
                            }

                            node = (PlayerActionTreeNode)node.Parent;
                        }

                        // When that earlier range is below 1 and not smaller than this one (within
                        // 0.001), the result is conditional: 0.15 / 0.30 gives 0.5. Otherwise the
                        // plain HoldRange is used.
                        if( 1.0 > actualHoldRange && actualHoldRange + 0.001 >= HoldRange )
                            holdProbability = HoldRange / actualHoldRange;
                        else
                            holdProbability = HoldRange;

                    }
                }

                return holdProbability;
            }
        }

        /// <summary>
        /// Probability minus all previous sub tree probabilities
        /// </summary>
        private double AvailableProbability
        {
            get
            {
                // Sequential sharing: earlier siblings take their hold share first, each from what
                // is left. Example: parent availability 0.8 with earlier siblings holding 0.5 and
                // 0.2 leaves 0.8 × 0.5 × 0.8 = 0.32, and an own hold of 0.25 gives 0.08.
                double ret = 1.0;

                PlayerActionTreeNode parentNode = (PlayerActionTreeNode)Parent;

                // The parent's share is inherited only while this node is in the active view.
                // Otherwise the walk up stops here and starts from 1.0.
                if( null != parentNode && IsInActiveView ) ret = parentNode.AvailableProbability;

                if( null != PreviousNode )
                {
                    // Rewinds to the first sibling and walks forward to this node, so sibling
                    // order decides who takes probability first. Only enabled siblings that share
                    // a filter bit with this node count.
                    PlayerActionTreeNode node = (PlayerActionTreeNode)PreviousNode;

                    while( null != node.PreviousNode ) node = (PlayerActionTreeNode)node.PreviousNode;

                    for( ; null != node && !Object.ReferenceEquals( node, this ); node = (PlayerActionTreeNode)node.NextNode )
                    {
                        if( node.Enabled && node.IsInViewFilter( ViewFilter ) )
                            ret -= ret * node.HoldProbability;
                    }
                }

                return ret * HoldProbability;
            }
        }

        public double Probability
        {
            get
            {

                // Same sibling sharing as AvailableProbability, but local: it starts at 1.0 and
                // ignores parents and view filters.
                double ret = 1.0;

                if( null != PreviousNode )
                {
                    PlayerActionTreeNode node = (PlayerActionTreeNode)PreviousNode;

                    while( null != node.PreviousNode ) node = (PlayerActionTreeNode)node.PreviousNode;

                    for( ; node != null && node != this; node = (PlayerActionTreeNode)node.NextNode )
                    {
                        if( node.Enabled )
                            ret -= ret * node.HoldProbability;
                    }
                }

                return ret * HoldProbability;
            }
        }

        public virtual double GlobalProbability
        {
            get
            {
                if( !Enabled ) return 0.0;

                // Removes the share taken by enabled children in the same sequential way, leaving
                // the chance that the hand ends at this node. The result is then scaled by the
                // game's own GlobalProbability. Example: availability 0.08 with one child holding
                // 0.5 gives 0.04 before scaling.
                double globalProbability = AvailableProbability;

                PlayerActionTreeNode node = (PlayerActionTreeNode)FirstNode;

                while( null != node )
                {
                    if( node.Enabled )
                        globalProbability -= globalProbability * node.HoldProbability;
                    node = (PlayerActionTreeNode)node.NextNode;
                }

                return globalProbability * Player.Game.GlobalProbability;
            }
        }

        public double Equity
        {
            get
            {
                if( !Enabled ) return 0.0;

                // probability is the weight not yet taken by earlier children. Each enabled child
                // takes its hold share of it and contributes its recursive Equity. Example:
                // children holding 0.4 and 0.5 take 0.4 and 0.3, leaving 0.3 for LocalEquity.
                double probability = 1.0;

                double actualEquity = 0.0;

                PlayerActionTreeNode node = (PlayerActionTreeNode)FirstNode;

                while( null != node )
                {
                    if( node.Enabled )
                    {
                        double childProbability = probability * node.HoldProbability;
                        actualEquity += childProbability * node.Equity;
                        probability -= childProbability;
                    }

                    node = (PlayerActionTreeNode)node.NextNode;
                }

                return actualEquity + probability * LocalEquity;
            }
        }

        public double LocalEquity
        {
            get
            {
                // Weights each outcome's equity by its probability. Reading Outcomes builds the
                // outcomes if needed.
                double equity = 0.0;

                if( null != Outcomes )
                {
                    foreach( Outcome outcome in Outcomes )
                        equity += outcome.Probability * outcome.Equity;
                }

                return equity;
            }
        }

        public ArrayList Outcomes
        {
            get
            {
                // The first access runs InitializeOutcomes, which can also add a hero check child,
                // so reading Outcomes can change the tree.
                if( null == _outcomes )
                    InitializeOutcomes();

                return _outcomes;
            }
        }

        public PlayerActionTreeNode( PlayerActionTree playerActionTree, Player player, ActionType actionType, int amount, PlayerActionTree.ViewFilter viewFilter )
        {
            _playerActionTree = playerActionTree;

            _initialized = false;

            _player = player;

            // _handRange must exist before ClearCache runs, because ClearCache calls
            // _handRange.Clear().
            _handRange = new HandRange();
            _isBeforeHero = false;

            _enabled = true;
            _pruned = false;

            _viewFilter = viewFilter;

            // Marks the estimate cache as empty (-1.0).
            ClearCache();

            _actionType = actionType;
            _contributionToPot = amount;
        }

        public PlayerActionTreeNode( PlayerActionTree playerActionTree, Player player, ActionType actionType, int amount
            , PlayerActionTree.ViewFilter viewFilter, bool isBeforeHero )
            : this( playerActionTree, player, actionType, amount, viewFilter )
        {
            _isBeforeHero = isBeforeHero;
        }

        public void ClearCache()
        {
            // Resets this node, then recurses into the first child and the next sibling, so the
            // whole subtree and every later sibling with its subtree are reset. The recursion
            // depth follows the sibling chain as well as the tree depth.
            _handRange.Clear();
            _includeHandRangeCache = -1.0;

            if( null != FirstNode )
                ( (PlayerActionTreeNode)FirstNode ).ClearCache();

            if( null != NextNode )
                ( (PlayerActionTreeNode)NextNode ).ClearCache();


        }

        public void Dump( StreamWriter dw )
        {
            // Writes this node, its outcomes with positive global probability and its equity, plus
            // one block per enabled direct child; grandchildren are not written.
            dw.WriteLine( "  Node         : {0}", Path );
            dw.WriteLine( "    Hand Range : {0}", HandRange.ToString() );
            dw.WriteLine( "    Hold Range : {0:0.0000}", HoldRange );
            dw.WriteLine( "    Probability: {0:0.0000}", Probability );

            if( null != Outcomes )
            {
                dw.WriteLine( "    Outcomes:" );
                foreach( Outcome outcome in Outcomes )
                {
                    if( 0.0 < outcome.GlobalProbability )
                    {
                        outcome.Dump( dw );
                    }
                }
            }
            dw.WriteLine( "    LocalEquity: {0}", Math.Round( LocalEquity ) );

            for( PlayerActionTreeNode node = (PlayerActionTreeNode)FirstNode; null != node; node = (PlayerActionTreeNode)node.NextNode )
            {
                if( node.Enabled )
                {
                    dw.WriteLine( "      childNode      : {0}", node.Path );
                    dw.WriteLine( "        LocalEquity    : {0}", Math.Round( node.LocalEquity ) );
                    dw.WriteLine( "        Hand Range     : {0}", node.HandRange.ToString() );
                    dw.WriteLine( "        Hold Range     : {0:0.0000}", node.HoldRange );
                    dw.WriteLine( "        HoldProbability: {0:0.0000}", node.HoldProbability );
                    dw.WriteLine( "        Probability: {0:0.0000}", node.Probability );

                    if( null != node.Outcomes )
                    {
                        dw.WriteLine( "        Outcomes:" );
                        foreach( Outcome outcome in node.Outcomes )
                        {
                            if( 0.0 < outcome.GlobalProbability )
                            {
                                outcome.Dump( dw );
                            }
                        }
                    }
                }
            }
            dw.WriteLine( "    Equity     : {0}", Math.Round( Equity ) );
        }

        /// <summary>
        /// Return the first node in the list of parents that is for the specified player index or null if none are found.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>

        public PlayerActionTreeNode FindNodeByIndex( int index )
        {
            // The walk starts at this node itself, and nodes without a player are skipped.
            for( PlayerActionTreeNode node = this; null != node; node = (PlayerActionTreeNode)node.Parent )
            {
                if( null != node.Player && node.Player.Index == index )
                {
                    return node;
                }
            }

            return null;
        }


        /// <summary>
        /// From this node back up over the tree finding the first node that matches a full path (like Player1|Player3|Player7) or returns null if not found.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public PlayerActionTreeNode FindNode( string path )
        {
            // Searches downward and forward, not upward. A single-segment path matches this node
            // by name. Otherwise, when the first segment matches, the rest of the path is searched
            // among the children; failing that, the full path is tried on later siblings. Example:
            // "Player1|Player3" at Player1 splits into "Player1" and "Player3", then looks for
            // Player3 among the children.
            if( PathElementName == path )
                return this;

            PlayerActionTreeNode foundNode = null;

            string[] elements = path.Split( new char[] { '|' }, 2 );

            if( 2 == elements.Length && PathElementName == elements[ 0 ] )
            {
                PlayerActionTreeNode child = (PlayerActionTreeNode)FirstNode;
                if( null != child && null != ( foundNode = child.FindNode( elements[ 1 ] ) ) )
                    return foundNode;
            }

            PlayerActionTreeNode sibling = (PlayerActionTreeNode)NextNode;
            if( null != sibling && null != ( foundNode = sibling.FindNode( path ) ) )
                return foundNode;

            return null;
        }

        public PlayerActionTreeNode OpenNode
        {
            get
            {
                // The nearest ancestor with the same player name, i.e. this player's earlier
                // action on the branch; null when they have not acted before.
                PlayerActionTreeNode parentNode = (PlayerActionTreeNode)Parent;

                while( null != parentNode && parentNode.Player.Name != Player.Name )
                {
                    parentNode = (PlayerActionTreeNode)parentNode.Parent;
                }

                return parentNode;
            }
        }

        public void GetAction( ref ActionType actionType, ref int amount )
        {
            // Starts from the stored type and contribution and turns them into what the action
            // means, given the bets above it.
            actionType = ActionType;
            amount = ContributionToPot;

            int maxContributionToPot = 0;
            int highestPreviousStack = 0;

            PlayerActionTreeNode parent = (PlayerActionTreeNode)Parent;

            // Only ancestors since this player's previous action count toward the largest
            // contribution faced.
            while( null != parent )
            {
                if( Player.Name == parent.Player.Name )
                    break;

                if( maxContributionToPot < parent.ContributionToPot )
                    maxContributionToPot = parent.ContributionToPot;

                if( highestPreviousStack < parent.Player.Stack )
                    highestPreviousStack = parent.Player.Stack;

                parent = (PlayerActionTreeNode)parent.Parent;
            }
            
            
            // All is tested as a flag: every All bit must be set. The amount becomes the whole
            // stack, but when someone has already put in at least that much, the action becomes a
            // call of that amount.
            if( ActionType.All == ( ActionType.All & actionType ) )
            {
                amount = Player.Stack;
                if( maxContributionToPot >= Player.Stack )
                {
                    actionType = ActionType.Call;
                    amount = maxContributionToPot;
                }
                else
                {
                    // find highest stack other players have
                    int highestStack = 0;
                    // Skips the enumerator's first item, then takes the highest stack among the
                    // rest. If the bet faced already covers that stack, the all-in is reported as
                    // a call of that bet; otherwise the type and the stack amount are kept.
                    IEnumerator enumerator = GetEnumerator();
                    enumerator.MoveNext();
                    while( enumerator.MoveNext() )
                    {
                        PlayerActionTreeNode node = (PlayerActionTreeNode)enumerator.Current;
                        if( highestStack < node.Player.Stack )
                        {
                            highestStack = node.Player.Stack;
                        }
                    }

                    if( maxContributionToPot >= highestStack )
                    {
                        actionType = ActionType.Call;
                        amount = maxContributionToPot;
                    }
                }
            }
            else if( maxContributionToPot <= Player.AmountPosted )
            {
                // Facing nothing beyond what was posted means a check at the posted amount.
                // Example: posted 100 with a largest earlier bet of 100 gives Check 100; with 800
                // faced, 2400 is RaiseTo and 800 is a Call.
                actionType = ActionType.Check;
                amount = Player.AmountPosted;
            }
            else if( amount > maxContributionToPot )
            {
                actionType = ActionType.RaiseTo;
            }
            else
            {
                actionType = ActionType.Call;
            }
        }

        public string ActionDescription
        {
            get
            {
                ActionType actionType = this.ActionType;
                int amount = ContributionToPot;
                GetAction( ref actionType, ref amount );

                // The text comes from GamePlayerAction.LocalizedDescription for the derived type
                // and amount.
                GamePlayerAction action = new GamePlayerAction( this.Player, actionType, 0, amount );
                return action.LocalizedDescription;
            }
        }


        private bool IsPreviouslyAllIn( string playerName )
        {
            // Checks this node and its ancestors for a push or a full-stack contribution by the
            // named player. Initialize uses it so a player already all-in on the branch gets no
            // second node.
            for( PlayerActionTreeNode node = this; null != node; node = (PlayerActionTreeNode)node.Parent )
            {
                if( node.Player.Name == playerName &&
                    ( ActionType.Push == node.ActionType || node.ContributionToPot >= node.Player.Stack ) )
                    return true;
            }

            return false;
        }

        private bool IsPlayerAllIn( Player player )
        {
            // Uses the player's recorded first action in the hand. No action means not all-in, and
            // a street amount or post that reaches the stack means all-in.
            if( ActionType.None >= player.FirstAction.Type )
                return false;

            if( player.FirstAction.StreetAmount >= player.Stack || player.AmountPosted >= player.Stack )
                return true;

            // Otherwise the player counts as all-in only when no other player on this path has a
            // stack larger than that street amount.
            for( PlayerActionTreeNode node = this; null != node; node = node.Parent as PlayerActionTreeNode )
            {
                if( node.Player.Name != player.Name && node.Player.Stack > player.FirstAction.StreetAmount )
                    return false;
            }

            return true;
        }

        public virtual void Initialize()
        {
            // Runs once per node. Children are built depth-first, and each is initialized right
            // after AddChild.
            if( _initialized ) return; else _initialized = true;

            bool isHeroGame = false;

            // Depth limits: in a FutureGame only depth 0 expands. With the hero on the path, nodes
            // up to depth 3 expand, and Depth restarts at the hero. Otherwise only depth 1 or less
            // with fewer than 4 outcomes expands. When Outcomes is read here, it builds the
            // outcome list before any child exists.
            if( typeof( FutureGame ) == Player.Game.GetType() )
            {
                if( 0 < Depth ) return;
            }
            else if( null != HeroNode )
            {
                if( 3 < Depth ) return;
                isHeroGame = true;
            }
            else if( 1 < Depth || 4 <= Outcomes.Count ) return;


            Game game = _player.Game;

            int playerIndex = _player.Index, heroIndex = game.Hero.Index;

            // all players between me and hero (or right after me if hero is before me)
            for( int i = playerIndex + 1; i < heroIndex; ++i )
            {
                // Adds a push node for each seat strictly between this player and the hero. Only
                // players whose recorded first action was above Fold, and who are not already
                // all-in on this branch, get one.
                Player player = game.Players[ i ];
                if( ( i > heroIndex || ( i < heroIndex && ActionType.Fold < player.FirstAction.Type ) ) &&
                    !IsPreviouslyAllIn( player.Name ) )
                {
                    PlayerActionTreeNode child = new PlayerActionTreeNode( PlayerActionTree, player, ActionType.Push, player.Stack, ViewFilter );

                    AddChild( child );
                    child.Initialize();
                }
            }

            // rest between me and end or between me and Hero                         
            if( playerIndex > heroIndex || !IsChildOf( game.Hero.Name ) && !IsChildOf( this.Player.Name ) )
            {
                int minStartingIndex = ( ( playerIndex > heroIndex ) ? playerIndex : heroIndex ) + 1;
                for( int i = minStartingIndex; i < game.Players.Count; ++i )
                {
                    Player player = game.Players[ i ];
                    if( !IsPreviouslyAllIn( player.Name ) )
                    {
                        PlayerActionTreeNode child = new PlayerActionTreeNode( PlayerActionTree, player, ActionType.Push, player.Stack, ViewFilter );

                        AddChild( child );
                        child.Initialize();
                    }
                }
            }

            // players before me and before hero who have already acted
            if( !isHeroGame || playerIndex >= heroIndex )
            {
                // Covers seats below both this player and the hero that acted beyond Fold in the
                // real hand. It is skipped on a hero branch unless this player sits at or after
                // the hero.
                for( int i = 0; i < playerIndex && i < heroIndex; ++i )
                {
                    Player player = game.Players[ i ];
                    if( ActionType.Fold < player.FirstAction.Type && !IsPreviouslyAllIn( player.Name ) )
                    {
                        PlayerActionTreeNode child = new PlayerActionTreeNode( PlayerActionTree, player, ActionType.Push, player.Stack, ViewFilter );

                        AddChild( child );
                        child.Initialize();
                    }
                }
            }

            if( !isHeroGame || 1 <= PreviousAllInOpponents.Count )
            {
                // The winner is the first child that is not the hero, pushes with hold probability
                // 1.0, and is its player's first action on the branch. Every other non-hero child
                // is then pruned. Those children were already initialized, so their subtrees exist
                // but stop counting through Enabled.
                PlayerActionTreeNode pusherNode = null;

                // Find the direct push child with (100%) HoldProbability
                PlayerActionTreeNode node = (PlayerActionTreeNode)this.FirstNode;
                while( null != node )
                {
                    if( !node.IsHeroNode && 1.0 <= node.HoldProbability && null == node.FindPreviousPlayerActionNode( node.Player ) )
                    {
                        pusherNode = node;
                        break;
                    }
                    else
                    {
                        node = (PlayerActionTreeNode)node.NextNode;
                    }
                }


                // Prune those (other than the 100% one)
                if( null != pusherNode )
                {
                    node = (PlayerActionTreeNode)this.FirstNode;
                    while( null != node )
                    {
                        if( !node.IsHeroNode && node != pusherNode )
                            node.Pruned = true;

                        node = (PlayerActionTreeNode)node.NextNode;
                    }
                }
            }
        }

        private bool IsChildOf( string playerName )
        {
            // Checks ancestors only, not this node, matching by player name.
            bool isChildOf = false;
            PlayerActionTreeNode node = (PlayerActionTreeNode)Parent;
            while( null != node )
            {
                if( node.Player.Name == playerName )
                {
                    isChildOf = true;
                    break;
                }
                node = (PlayerActionTreeNode)node.Parent;
            }
            return isChildOf;
        }

        public void InitializePreviousActionNode()
        {
            // Nodes with two or more outcomes are left alone; reading Outcomes builds them first.
            if( 2 <= Outcomes.Count ) return;

            // Acts only when the first child is the tree's hero node. It walks down the
            // first-child chain from the root to this player's node. Every earlier actor who
            // acted, is not all-in and put in less than this node gets a full-stack push child
            // here. Example: Player1 limping 100 before this 600 raise gets a Player1 push child.
            if( FirstNode == PlayerActionTree.HeroNode )
            {
                System.Diagnostics.Debug.Assert( null != Player );
                System.Diagnostics.Debug.Assert( null != PlayerActionTree );
                System.Diagnostics.Debug.Assert( null != PlayerActionTree.Root );
                System.Diagnostics.Debug.Assert( null != PlayerActionTree.Root.Player );

                for( PlayerActionTreeNode node = PlayerActionTree.Root; null != node && node.Player.Name != Player.Name; node = (PlayerActionTreeNode)node.FirstNode )
                {
                    if( ActionType.None < node.ActionType && node.ContributionToPot < node.Player.Stack && node.ContributionToPot < ContributionToPot )
                    {
                        PlayerActionTreeNode child = new PlayerActionTreeNode( PlayerActionTree, node.Player, ActionType.Push, node.Player.Stack, ViewFilter );

                        AddChild( child );
                        child.Initialize();
                    }
                }
            }
        }

        public ArrayList PreviousAllInOpponents
        {
            get
            {
                // Empty unless this node is all-in. The list is root-first, because each hit is
                // inserted at the front.
                ArrayList previousAllInPlayers = new ArrayList();
                if( ContributionToPot < Player.Stack )
                    return previousAllInPlayers;

                PlayerActionTreeNode node = (PlayerActionTreeNode)Parent;
                while( null != node )
                {
                    if( node.Enabled )
                    {
                        // An enabled ancestor counts when it is all-in, or when its contribution
                        // is at least the largest of this node's and every other enabled
                        // ancestor's, i.e. it matched the biggest bet. Example: this push is 1500,
                        // A is all-in for 3000, B put in 3000 from a 5000 stack; both count.
                        if( node.ContributionToPot >= node.Player.Stack )
                            previousAllInPlayers.Insert( 0, node.Player );
                        else
                        {
                            int contributionToPot = ContributionToPot;
                            PlayerActionTreeNode node2 = (PlayerActionTreeNode)Parent;
                            while( null != node2 )
                            {
                                if( node2.Enabled && node2 != node )
                                {
                                    if( contributionToPot < node2.ContributionToPot )
                                        contributionToPot = node2.ContributionToPot;
                                }
                                node2 = (PlayerActionTreeNode)node2.Parent;
                            }

                            if( node.ContributionToPot >= contributionToPot )
                                previousAllInPlayers.Insert( 0, node.Player );
                        }
                    }

                    node = (PlayerActionTreeNode)node.Parent;
                }

                return previousAllInPlayers;
            }
        }

        public void PruneTree()
        {
            // A disabled node stops here, skipping its subtree and its later siblings.
            if( !Enabled ) return;

            // Descends the first-child chain and sweeps the later siblings. Each visited node
            // repeats this, so every descendant and later sibling is reached, some more than once.
            PlayerActionTreeNode node = (PlayerActionTreeNode)FirstNode;
            while( null != node )
            {
                node.PruneTree();
                node = (PlayerActionTreeNode)node.FirstNode;
            }

            node = (PlayerActionTreeNode)NextNode;
            while( null != node )
            {
                node.PruneTree();
                node = (PlayerActionTreeNode)node.NextNode;
            }

            // Checked after the children, while this node is still enabled. The children's own
            // checks and the GlobalProbability read below both depend on Enabled, and
            // GlobalProbability drops to 0 once Pruned is set. A node with more than two earlier
            // all-ins is pruned, and a branch worth at least 0.1 sets the tree's
            // SignificantBranchPruned flag.
            ArrayList previousAllInOpponents = PreviousAllInOpponents;
            if( 2 < previousAllInOpponents.Count )
            {
                PlayerActionTreeNode invalidNode = this;
                if( 0.1 <= invalidNode.GlobalProbability )
                    PlayerActionTree.SignificantBranchPruned = true;

                invalidNode.Pruned = true;
            }


        }

        protected virtual void InitializeOutcomes()
        {
            // Builds the list once. The branch taken depends on how many earlier all-in opponents
            // PreviousAllInOpponents reports, and more than two leaves the list empty.
            if( null != _outcomes ) return;

            System.Diagnostics.Debug.Assert( null != Player );

            _outcomes = new ArrayList();

            ArrayList previousAllInOpponents = PreviousAllInOpponents;

            int playerIndex = _player.Index;

            switch( previousAllInOpponents.Count )
            {
                case 0:
                    // Case 0 needs a real action. For actions ranked below All, the largest
                    // contribution on the path, this node included, is found first.
                    if( ActionType.None < ActionType )
                    {
                        int currentContributionToPot = 0;
                        if( ActionType < ActionType.All )
                        {
                            PlayerActionTreeNode n2 = this;
                            while( null != n2 )
                            {
                                if( currentContributionToPot < n2.ContributionToPot )
                                    currentContributionToPot = n2.ContributionToPot;
                                n2 = (PlayerActionTreeNode)n2.Parent;
                            }
                        }
                        Game game = Player.Game;
                        // small hack for heads-up, also cuts down tree
                        if( Player != game.Hero && game.Hero == game.BigBlindPlayer && 1 == ChildCount && game.Hero == ( (PlayerActionTreeNode)FirstNode ).Player
                            && 0 < currentContributionToPot && ( game.Hero.Stack <= game.BigBlind || currentContributionToPot <= game.BigBlind ) )
                        {
                            PlayerActionTreeNode child = new PlayerActionTreeNode( PlayerActionTree, game.Hero, ActionType.Check, game.ActualBigBlind, ViewFilter );

                            AddChild( child );
                            break;
                        }
                        // For actions below All, an outcome is added for every ancestor that is
                        // all-in or put in at least this node's amount; one for this player
                        // follows.
                        if( ActionType < ActionType.All )
                        {
                            PlayerActionTreeNode n = (PlayerActionTreeNode)Parent;
                            while( null != n )
                            {
                                if( n.ContributionToPot >= n.Player.Stack || n.ContributionToPot >= ContributionToPot )
                                    _outcomes.Add( new Outcome( this, n.Player.Index ) );

                                n = (PlayerActionTreeNode)n.Parent;
                            }

                        }
                        _outcomes.Add( new Outcome( this, playerIndex ) );

                    }
                    break;
                case 1:
                    {
                        // One earlier all-in: that player always gets an outcome. When this node
                        // calls with the larger stack, every enabled ancestor of another player
                        // whose action is a Call also gets one; this player then gets one if it
                        // acted.
                        Player previousPlayer = (Player)previousAllInOpponents[ 0 ];
                        _outcomes.Add( new Outcome( this, previousPlayer.Index ) );
                        if( ActionType.Call == ActionType && Player.Stack > previousPlayer.Stack )
                        {
                            PlayerActionTreeNode parentNode = (PlayerActionTreeNode)Parent;
                            while( null != parentNode )
                            {
                                if( !parentNode.Enabled )
                                { parentNode = (PlayerActionTreeNode)parentNode.Parent; continue; }

                                if( parentNode.Player.Name != previousPlayer.Name && ActionType.Call == parentNode.ActionType )
                                    _outcomes.Add( new Outcome( this, parentNode.Player.Index ) );

                                parentNode = (PlayerActionTreeNode)parentNode.Parent;
                            }
                        }

                        if( ActionType.None < ActionType )
                            _outcomes.Add( new Outcome( this, playerIndex ) );
                    }
                    break;
                case 2:
                    {
                        Player previousPlayer, previousSecondPlayer;
                        previousPlayer = (Player)previousAllInOpponents[ 0 ];
                        previousSecondPlayer = (Player)previousAllInOpponents[ 1 ];
                        // Two earlier all-ins: the stack order of this player and the two all-in
                        // players (root-first) picks four outcomes, some built with two player
                        // indices. Example: stacks of 3000 and 2000 before and 1000 here take the
                        // first branch. Without an action, only the two all-in players get
                        // outcomes.
                        if( ActionType.None < ActionType )
                        {
                            if( Player.Stack < previousPlayer.Stack )
                            {
                                if( Player.Stack < previousSecondPlayer.Stack )
                                {
                                    _outcomes.Add( new Outcome( this, previousPlayer.Index ) );
                                    _outcomes.Add( new Outcome( this, previousSecondPlayer.Index ) );
                                    _outcomes.Add( new Outcome( this, playerIndex, previousPlayer.Index ) );
                                    _outcomes.Add( new Outcome( this, playerIndex, previousSecondPlayer.Index ) );
                                }
                                else
                                {
                                    _outcomes.Add( new Outcome( this, previousPlayer.Index) );
                                    _outcomes.Add( new Outcome( this, previousSecondPlayer.Index, previousPlayer.Index ) );
                                    _outcomes.Add( new Outcome( this, previousSecondPlayer.Index, playerIndex ) );
                                    _outcomes.Add( new Outcome( this, playerIndex ) );
                                }
                            }
                            else
                            {
                                if( previousPlayer.Stack < previousSecondPlayer.Stack )
                                {
                                    _outcomes.Add( new Outcome( this, previousPlayer.Index, previousSecondPlayer.Index ) );
                                    _outcomes.Add( new Outcome( this, previousPlayer.Index, playerIndex ) );
                                    _outcomes.Add( new Outcome( this, previousSecondPlayer.Index ) );
                                    _outcomes.Add( new Outcome( this, playerIndex ) );
                                }
                                else
                                {
                                    _outcomes.Add( new Outcome( this, previousPlayer.Index ) );
                                    _outcomes.Add( new Outcome( this, previousSecondPlayer.Index, previousPlayer.Index ) );
                                    _outcomes.Add( new Outcome( this, previousSecondPlayer.Index, playerIndex ) );
                                    _outcomes.Add( new Outcome( this, playerIndex ) );
                                }
                            }
                        }
                        else
                        {
                            _outcomes.Add( new Outcome( this, previousPlayer.Index ) );
                            _outcomes.Add( new Outcome( this, previousSecondPlayer.Index ) );
                        }

                    }
                    break;
            }
        }

        public PlayerActionTreeNode FindFirstPlayerActionNode( Player player )
        {
            // Searches this node, then later siblings with their subtrees, then this node's
            // children, and returns the first name match. A node with no player ends the search
            // with null.
            if( null == Player ) return null;

            if( Player.Name == player.Name )
                return this;

            PlayerActionTreeNode node = null;

            if( null != NextNode )
                node = ( (PlayerActionTreeNode)NextNode ).FindFirstPlayerActionNode( player );

            if( null == node && null != FirstNode )
                node = ( (PlayerActionTreeNode)FirstNode ).FindFirstPlayerActionNode( player );

            return node;
        }

        public PlayerActionTreeNode FindPreviousPlayerActionNode( Player player )
        {
            // Returns the nearest ancestor with the player's name, excluding this node. An
            // ancestor without a player ends the search with null.
            if( null != Parent )
            {
                PlayerActionTreeNode parent = (PlayerActionTreeNode)Parent;
                if( null == parent.Player ) return null;

                if( parent.Player.Name == player.Name )
                    return parent;

                return parent.FindPreviousPlayerActionNode( player );
            }

            return null;
        }

        public PlayerActionTreeNode PusherNode
        {
            get
            {
                PlayerActionTreeNode push = null;
                PlayerActionTreeNode parent = (PlayerActionTreeNode)Parent;
                // The loop never breaks, so the topmost all-in ancestor, i.e. the first all-in on
                // the branch, is returned. Example: a root all-in followed by a deeper all-in
                // returns the root.
                while( null != parent )
                {
                    if( null != parent._player && parent.ContributionToPot >= parent._player.Stack )
                        push = parent;

                    parent = (PlayerActionTreeNode)parent.Parent;
                }

                return push;
            }
        }

        public PlayerActionTreeNode CallerNode
        {
            get
            {
                PlayerActionTreeNode pusher = PusherNode;

                // There is no caller when nothing above is all-in or when the all-in is the direct
                // parent. Otherwise the caller is the nearest ancestor below the pusher that put
                // in at least its own effective stack.
                if( null == pusher || pusher == Parent ) return null;

                for( PlayerActionTreeNode parent = (PlayerActionTreeNode)Parent; null != parent && !Object.ReferenceEquals( parent, pusher ); parent = (PlayerActionTreeNode)parent.Parent )
                    if( parent.ContributionToPot >= parent.EffectiveStack )
                        return parent;

                return null;
            }
        }

        public PlayerActionTreeNode HeroNode
        {
            get
            {
                // Ancestors are compared with == against the Game.Hero object, while IsHeroNode
                // compares names.
                if( IsHeroNode )
                    return this;

                PlayerActionTreeNode node = (PlayerActionTreeNode)Parent;
                Player hero = Player.Game.Hero;
                while( null != node )
                {
                    if( node.Player == hero )
                        return node;

                    node = (PlayerActionTreeNode)node.Parent;
                }

                return null;
            }
        }

        private int MaximumPreviousStack
        {
            get
            {
                int ret = 0;
                PlayerActionTreeNode node = (PlayerActionTreeNode)Parent;
                // Largest stack among ancestors, stopping before this player's previous node or a
                // node without a player.
                while( null != node && null != node.Player && node.Player.Name != Player.Name )
                {
                    if( ret < node.Player.Stack ) ret = node.Player.Stack;

                    node = (PlayerActionTreeNode)node.Parent;
                }
                return ret;
            }
        }

        private int MaximumLeftToActStack
        {
            get
            {
                int ret = 0;
                // Largest stack among direct children, i.e. the players still to act here.
                PlayerActionTreeNode node = (PlayerActionTreeNode)FirstNode;
                while( null != node )
                {
                    if( ret < node.Player.Stack )
                        ret = node.Player.Stack;
                    node = (PlayerActionTreeNode)node.NextNode;
                }
                return ret;
            }
        }

        public int EffectiveStack
        {
            get
            {
                // The minimum of this player's stack and the larger of the two maximums. Example:
                // previous 3000, to act 1800 and own 2500 gives 2500. With no ancestors and no
                // children both maximums are 0, so 0 is returned.
                int previousStack = MaximumPreviousStack;
                int leftToActStack = MaximumLeftToActStack;

                if( previousStack > leftToActStack )
                    return ( Player.Stack < previousStack ) ? Player.Stack : previousStack;

                return ( Player.Stack < leftToActStack ) ? Player.Stack : leftToActStack;
            }
        }

        private int MaximumPreviousContributionToPot
        {
            get
            {
                // Largest contribution on the whole path to the root, whoever made it; 0 at the
                // root.
                int ret = 0;
                PlayerActionTreeNode node = (PlayerActionTreeNode)Parent;
                while( null != node )
                {
                    if( ret < node.ContributionToPot )
                        ret = node.ContributionToPot;

                    node = (PlayerActionTreeNode)node.Parent;
                }
                return ret;
            }
        }

        protected bool InitializeAction()
        {
            return true;
        }

        public int Depth
        {
            get
            {
                // Counts steps up to the nearest root, hero or before-hero node, each of which has
                // depth 0; hero → A → B gives B depth 2. Initialize's limits and TreeNodeData's
                // indent use it.
                if( null == Parent || IsBeforeHero || IsHeroNode ) return 0; else return ( (PlayerActionTreeNode)Parent ).Depth + 1;
            }
        }

        public bool IsEditable
        {
            // Editable when the action puts in more than the posted amount.
            get { return ContributionToPot > Player.AmountPosted; }
        }

        public void Validate()
        {
            // Only enabled nodes with outcomes and more than 1% global probability are checked.
            // The checks run only through Debug.Assert, which does nothing outside debug builds.
            // The outcome probabilities must sum to within 0.01 of 1.
            if( Enabled && 0 < Outcomes.Count && 0.01 < GlobalProbability )
            {
                System.Diagnostics.Debug.Assert( HoldProbability >= GlobalProbability );

                double sum = 0.0;
                foreach( Outcome outcome in Outcomes )
                {
                    sum += outcome.Probability;
                    outcome.Validate();
                }

                System.Diagnostics.Debug.Assert( 0.99 < sum && 1.01 > sum, string.Format( "Sum of outcomes = {0} ({1})\n", sum, ToString() ) );
            }
        }

        public override string Label
        {
            get
            {
                string label = string.Empty;

                if( null == _player )
                    label = "No Action";
                else
                    label = string.Format( "{0}", Player.Name );

                return label;
            }
        }

        public override string ToString()
        {
            string desc;

            if( null == _player )
                desc = "Null Player Action";
            else
                desc = string.Format( "{0}", Path );

            return desc;
        }

        public DataRow ToDataRow( DataTable dt )
        {
            DataRow dataRow = dt.NewRow();

            // PreviousAction takes the parent's Description, and the root gets an empty string.
            // The indexes follow DataColumnName order.
            string desc = ( null != Parent ) ? ( (PlayerActionTreeNode)Parent ).Description : string.Empty;

            dataRow[ 0 ] = Player.ID;
            dataRow[ 1 ] = Path;
            dataRow[ 2 ] = desc;
            dataRow[ 3 ] = Player.Name;
            dataRow[ 4 ] = HandRange.ShortDescription;

            return dataRow;
        }

        public TreeNodeData TreeNodeData
        {
            get
            {
                TreeNodeData ret = new TreeNodeData();

                ret.DataObject = this;
                ret.IndentLevel = Depth;
                ret.Items[ Game.AnalysisDetailsDataColumnName.Action.ToString()] = Player.Name;
                // HandRange is formatted with "{0:0.00}", so its text depends on how HandRange
                // formats itself. WinRate and HeroEquity are left empty.
                ret.Items[ Game.AnalysisDetailsDataColumnName.HandRange.ToString()] = string.Format( "{0:0.00}", HandRange );
                ret.Items[ Game.AnalysisDetailsDataColumnName.HoldRange.ToString()] = string.Format( "{0:0.00}", HoldRange );
                ret.Items[ Game.AnalysisDetailsDataColumnName.GlobalProbability.ToString()] = string.Format( "{0:0.00}", GlobalProbability );
                ret.Items[ Game.AnalysisDetailsDataColumnName.WinRate.ToString()] = string.Empty;
                ret.Items[ Game.AnalysisDetailsDataColumnName.HeroEquity.ToString()] = string.Empty;

                return ret;
            }
        }
        public ArrayList TreeNodeDataList
        {
            get
            {
                // Rows come in pre-order: this node, its outcomes when it has positive global
                // probability, then its subtree. A disabled or pruned node drops itself and its
                // subtree, but later siblings are still listed.
                ArrayList ret = new ArrayList();

                if( Enabled && !Pruned )
                {
                    ret.Add( TreeNodeData );

                    if( 0.0 < GlobalProbability )
                    {
                        foreach( Outcome outcome in Outcomes )
                            ret.Add( outcome.TreeNodeData );
                    }

                    if( null != FirstNode )
                        ret.AddRange( ( (PlayerActionTreeNode)FirstNode ).TreeNodeDataList );
                }
                if( null != NextNode )
                    ret.AddRange( ( (PlayerActionTreeNode)NextNode ).TreeNodeDataList );
                return ret;
            }
        }

        public int IncludeHandRank
        {
            get { return HandRange.IncludeRangeHandRank; }
        }

        public int ExcludeHandRank
        {
            get { return HandRange.ExcludeRangeHandRank; }
        }
    }
}
