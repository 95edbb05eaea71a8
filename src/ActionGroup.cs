/*
 * Bundles a list of actions into a single IAction bound to one game; its Type always reads Group
 * and ignores assignment, and its localized description is always empty.
 */
using System.Collections.Generic;

namespace BradeBex.Poker
{
    public class ActionGroup : IAction
    {
        public ActionGroup(Game game)
        {
            _game = game;
            _items = new List<IAction>();
        }

        public List<IAction> Items
        {
            get { return _items; }
        }

        public Game Game
        {
            get { return _game; }
        }

        public ActionType Type
        {
            get { return ActionType.Group; }
            set { }
        }

        public string LocalizedDescription
        {
            get { return string.Empty; }
        }

        List<IAction> _items;
        Game _game;
    }
}
