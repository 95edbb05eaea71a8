using System;
using System.Collections;
using log4net;

namespace BradeBex.Poker
{
	/// <summary>
    /// The purpose of this subclass is to create PlayerActionTrees that test hands for future tournament
	/// scenarios. the Root node represents an action that is taken within some fixed number of rounds. The
    /// chain the hands are going to continue to increase the fold/win percentage as the number of rounds increase
    /// </summary> 
	public class FutureGamePlayerActionTreeNode : PlayerActionTreeNode
	{
		#region Constructor
        /// <summary>
		/// Create a new PlayerActionTreeNode that represents players action on a certain round
		/// </summary>
		public FutureGamePlayerActionTreeNode(PlayerActionTree playerActionTree, Player player, ActionType actionType, int amount) : 
            base(playerActionTree, player, actionType, amount, BradeBex.Poker.PlayerActionTree.ViewFilter.Both)
		{           
		}
		#endregion

		#region Override Functions
        /// <summary>
        /// Build the PlayerActionTree for every action that is defined on all of the following rounds
        /// </summary>
		public override void Initialize()
		{
			Game game = _playerActionTree.Game;

			// Create a tree for all future hands
			for(int j = this.Player.Index+ 1; j < game.Players.Count; j++)
			{
				Player opponent = game.Players[j];

				FutureGamePlayerActionTreeNode node = null;
				int chipContribution;
				if(ActionType.Push == this.ActionType ||
					opponent.Stack <= ContributionToPot)
				{
					chipContribution = (opponent.Stack < ContributionToPot ? opponent.Stack : ContributionToPot);

                    node = new FutureGamePlayerActionTreeNode(this.PlayerActionTree, opponent, ActionType.Call, chipContribution);
                    this.AddChild(node);
                    node.AddOutcome(this.Player.Index);
                    node.AddOutcome(opponent.Index);
				}
                else
                {
                    node = new FutureGamePlayerActionTreeNode(this.PlayerActionTree, opponent, ActionType.Push, opponent.Stack);
                    
                    this.AddChild(node);
                    node.AddOutcome(opponent.Index);

                    // the first bettor calls again
                    chipContribution = (opponent.Stack < this.Player.Stack ? opponent.Stack : this.Player.Stack);
                    FutureGamePlayerActionTreeNode call = new FutureGamePlayerActionTreeNode(this.PlayerActionTree, this.Player, ActionType.Call, chipContribution);
                    node.AddChild(call);
                    call.AddOutcome(this.Player.Index);
                    call.AddOutcome(opponent.Index);
                    
                }
			}
            this.AddOutcome(this.Player.Index);
		}

		// All the winners
		private void AddOutcome(int playerIndex)
		{
			if(null == _outcomes)
				_outcomes = new ArrayList();

			_outcomes.Add(new Outcome(this, playerIndex));
		}

        /// <summary>
        /// This is a leaf node, the only outcome are the player and the pusher (if it exists)
        /// </summary>
		protected override void InitializeOutcomes()
		{
			// Check if we've already been initialized
			if(null != _outcomes)
				return;

            _outcomes = new ArrayList();

            // The game is just initializing itself
            if(null == _player)
                return;

			// we know that we're a leaf node, so our only outcomes are the pusher and the player
            PlayerActionTreeNode pusherNode = this.PusherNode;
            if(null != pusherNode)
            {
                Player pusher = this.PusherNode.Player;
                _outcomes.Add(new Outcome(this, pusher.Index));
                _outcomes.Add(new Outcome(this, _player.Index));
            }
            else
            {
                _outcomes.Add(new Outcome(this, _player.Index));
            }
		}

        /// <summary>
        /// HoldRange is the amount of the pool of unknown hands at the start of the tree that we want this node to reach
        /// 
        /// Ex. 
        /// The first node in the tree always has HoldRange of 1, meaning we're considering all possible cards with probability
        /// of 1 for being dealt 
        /// The next node may have a  .2 HoldRange, meaning we want only the best 20% of all possible hands from the previous node
        /// to reach the current node
        /// </summary>
        public override double HoldRange
        {
            get
            {
                // Hold Range is determined directly from UI of leaf
                return this.HandRange.IncludeRange;
            }
        }
        public override double HoldProbability
        {
            get
            {
                if(!Enabled)
                    return 0;

                // Find the previous node belonging to this player and that is the starting hold range for this player
                double previousHoldRange = 1.0;
                double probability = 1.0;

                for(PlayerActionTreeNode node = (PlayerActionTreeNode)this.Parent; null != node; node = (PlayerActionTreeNode)node.Parent)
                {
                    if(node.Player.Name == this.Player.Name)
                    {
                        previousHoldRange = node.HoldRange;
                        break;
                    }
                }

                if(1.0 <= previousHoldRange)
                    probability = this.HoldRange;
                else if(previousHoldRange + .001 >= this.HoldRange)
                    probability = this.HoldRange / previousHoldRange;
                else
                    probability = this.HoldRange;

                return probability;
            }
        }

        /// <summary>
        /// Give this Node a unique identifier so it can be distinguished from all other outcomes
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Future...Node: " + base.ToString();
        }

		#endregion Override Functions
        private static readonly ILog log = LogManager.GetLogger(typeof(PlayerActionTreeNode));
    }
}
