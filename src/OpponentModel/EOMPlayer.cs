/*
 * Holds one player of an EOMGame as values fixed at construction, except FirstBet, which can be
 * rewritten later.
 */
namespace BradeBex.OpponentModel
{
    public class EOMPlayer : IPlayer
    {
        private IGame _game;
        private string _name;
        private int _stack;
        private int _firstBet;
        private int _amountWon;
        private string _holeCardsString;

        public EOMPlayer(IGame game, string name, int stack, int firstBet, int amountWon, string holeCardsString)
        {
            _game = game;
            _name = name;
            _stack = stack;
            _firstBet = firstBet;
            _amountWon = amountWon;
            _holeCardsString = holeCardsString;
        }

        public IGame Game
        {
            get { return _game; }
        }

        public string Name
        {
            get { return _name; }
        }

        public int Stack
        {
            get { return _stack; }
        }

        /// <summary>
        /// The setter lets EmpiricalOpponentModel.AddGame start each copied player at 0 and write
        /// the real bet only after recording that player's decision. Later players then see only
        /// the bets made before them.
        /// </summary>
        public int FirstBet
        {
            get { return _firstBet; }
            set { _firstBet = value; }
        }

        public int AmountWon
        {
            get { return _amountWon; }
        }

        public string HoleCardsString
        {
            get { return _holeCardsString; }
        }
    }
}
