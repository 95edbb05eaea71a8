using System;
using log4net;

namespace BradeBex.Poker
{
    /// <summary>
    /// The hero's preflop decision as a tree of player actions: the players who acted before the
    /// hero, then the hero's push with the players who may call it, and beside it what the players
    /// left to act do when the hero folds. The two decisions are the Push and Fold views.
    /// </summary>
    public class PlayerActionTree
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(PlayerActionTree));

        [Flags]
        public enum ViewFilter
        {
            None = 0,
            Push = 0x1,
            Fold = 0x2,
            Both = Push | Fold
        }

        protected Game _game;
        protected PlayerActionTreeNode _root;
        protected PlayerActionTreeNode _heroNode;
        private ViewFilter _viewMode;
        private bool _significantBranchPruned;

        protected PlayerActionTree(Game game, ViewFilter viewMode)
        {
            _game = game;
            _viewMode = viewMode;
            _significantBranchPruned = false;
        }

        public PlayerActionTree(Game game)
            : this(game, ViewFilter.Push)
        {
        }

        /// <summary>
        /// Builds the nodes. The node ranges this needs may look the tree up through the game,
        /// so the game must hold the tree first.
        /// </summary>
        public void Initialize()
        {
            Game game = _game;
            Player hero = game.Hero;
            // every branch and its outcomes are built whatever the view
            ViewFilter viewMode = _viewMode;
            _viewMode = ViewFilter.Both;

            // players who put chips in before the hero, one after the other
            PlayerActionTreeNode parent = null;
            for (int i = 0; i < hero.Index; i++)
            {
                Player player = game.Players[i];
                IPlayerAction action = player.FirstAction;
                if (ActionType.Fold < action.Type)
                {
                    PlayerActionTreeNode node = new PlayerActionTreeNode(this, player, action.Type, action.StreetAmount, ViewFilter.Both, true);
                    AddNode(parent, node);
                    parent = node;
                }
            }

            _heroNode = new PlayerActionTreeNode(this, hero, ActionType.Push, hero.Stack, ViewFilter.Push);
            AddNode(parent, _heroNode);

            // the hero folds: earlier players may come back in, later ones may push
            if (null != parent)
                parent.InitializePreviousActionNode();
            for (int i = hero.Index + 1; i < game.Players.Count; i++)
            {
                Player player = game.Players[i];
                PlayerActionTreeNode node = new PlayerActionTreeNode(this, player, ActionType.Push, player.Stack, ViewFilter.Fold);
                _heroNode.AddSibling(node);
                node.Initialize();
            }
            _heroNode.Initialize();

            _root.PruneTree();
            _viewMode = viewMode;
            log.DebugFormat("Action tree of {0} built, hero {1}", game.Name, hero.Name);
        }

        private void AddNode(PlayerActionTreeNode parent, PlayerActionTreeNode node)
        {
            if (null == parent)
                _root = node;
            else
                parent.AddChild(node);
        }

        public Game Game
        {
            get { return _game; }
        }

        public PlayerActionTreeNode Root
        {
            get { return _root; }
        }

        public PlayerActionTreeNode HeroNode
        {
            get { return _heroNode; }
        }

        public ViewFilter ViewMode
        {
            get { return _viewMode; }
            set { _viewMode = value; }
        }

        /// <summary>
        /// The hero's cards as one string ("AsKh"), empty when unknown.
        /// </summary>
        public virtual string HeroHoleCards
        {
            get { return DeckUtil.CardsToString(_game.Hero.HoleCards); }
        }

        public bool SignificantBranchPruned
        {
            get { return _significantBranchPruned; }
            set { _significantBranchPruned = value; }
        }

        /// <summary>
        /// The hero's equity in the active view: the top-level nodes in order, each taking its
        /// hold probability of what the earlier ones left.
        /// </summary>
        public double Equity
        {
            get
            {
                double probability = 1.0;
                double equity = 0.0;
                for (PlayerActionTreeNode node = _root; null != node; node = (PlayerActionTreeNode)node.NextNode)
                {
                    if (node.Enabled)
                    {
                        double nodeProbability = probability * node.HoldProbability;
                        equity += nodeProbability * node.Equity;
                        probability -= nodeProbability;
                    }
                }
                return equity;
            }
        }

        /// <summary>
        /// The player's node on the way from the root to the hero's push: the action it opened
        /// with before the hero, or the push itself for the hero; null for the others.
        /// </summary>
        public PlayerActionTreeNode FindOpenPlayerActionNode(Player player)
        {
            for (PlayerActionTreeNode node = _root; null != node; node = (PlayerActionTreeNode)node.FirstNode)
            {
                if (node.Player.Name == player.Name)
                    return node;
                if (node == _heroNode)
                    break;
            }
            return null;
        }

        /// <summary>
        /// The player's node below the hero's push: its call of the hero, or null.
        /// </summary>
        public PlayerActionTreeNode FindCallHeroPlayerActionNode(Player player)
        {
            if (null == _heroNode || null == _heroNode.FirstNode)
                return null;
            return ((PlayerActionTreeNode)_heroNode.FirstNode).FindFirstPlayerActionNode(player);
        }
    }
}
