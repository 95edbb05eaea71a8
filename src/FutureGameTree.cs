using System;

namespace BradeBex.Poker
{
    /// <summary>
    /// The action tree of a future hand: one top-level push per player in acting order, each
    /// followed by the calls of the players after it. The big blind comes last and takes what
    /// the others leave.
    /// </summary>
    public class FutureGameTree : PlayerActionTree
    {
        public FutureGameTree(FutureGame futureGame)
            : base(futureGame, ViewFilter.Both)
        {
            foreach (Player player in futureGame.Players)
            {
                FutureGamePlayerActionTreeNode node = new FutureGamePlayerActionTreeNode(this, player, ActionType.Push, player.Stack);
                if (null == _root)
                    _root = node;
                else
                    _root.AddSibling(node);
                node.Initialize();
            }
        }

        /// <summary>
        /// The hero's cards in a future hand are not known.
        /// </summary>
        public override string HeroHoleCards
        {
            get { return string.Empty; }
        }
    }
}
