/*
 * Pairs an action kind with the game it belongs to. The kind may be changed after construction but
 * the game may not, and the text form is the kind's enum name.
 */
using System;

namespace BradeBex.Poker
{
    public class GameAction : IAction
    {
        private ActionType _type;
        private Game _game;

        public GameAction(Game game, ActionType type)
        {
            _type = type;
            _game = game;
        }

        public ActionType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public Game Game
        {
            get { return _game; }
        }

        public string LocalizedDescription
        {
            get { return String.Empty; }
        }
        public override string ToString()
        {
            return _type.ToString();
        }


    }
}
