/*
 * Holds an entry fee's identifier, prize pool and rake as fixed integers, and formats the two
 * amounts as a short buy-in label.
 */
using System.Text;

namespace BradeBex.Poker
{
    public class TournamentEntryFee
    {
        private int _id;
        private int _prizePool;
        private int _rake;

        public TournamentEntryFee(int id, int prizePool, int rake)
        {
            _id = id;
            _prizePool = prizePool;
            _rake = rake;
        }

        public int ID
        {
            get { return _id; }
        }
        public int PrizePool
        {
            get { return _prizePool; }
        }

        public int Rake
        {
            get { return _rake; }
        }

        public string Description
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                // Parts that are zero or negative are left out: (10, 1) gives "10+1", (10, 0)
                // gives "10", (0, 1) gives "+1", and (0, 0) gives an empty string.
                if (0 < PrizePool)
                    sb.Append(PrizePool.ToString());

                if (0 < Rake)
                    sb.Append("+" + Rake.ToString());

                return sb.ToString();
            }
        }
    }
}
