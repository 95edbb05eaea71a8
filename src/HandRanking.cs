using System;
using System.Collections.Generic;
using log4net;

namespace BradeBex.Poker
{
    /// <summary>
    /// The 169 hole-card classes ordered strongest first, with all-in preflop win rates of
    /// hands and hand ranges. A hand rank is a position in that order (1 = the strongest class);
    /// a range (inc, exc) holds the classes ranked exc+1 to inc.
    /// </summary>
    public class HandRanking
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(HandRanking));

        private const int CLASS_COUNT = 169;
        private const int TOTAL_HAND_COUNT = 1326;

        private List<string> _hands = new List<string>();
        private int[] _handRanks = new int[CLASS_COUNT + 1];   // by hole-card id
        private double[,] _comboWeights;                         // compatible combo pairs, by rank
        private double[,] _winWeights;                           // the same, times the first hand's equity

        /// <summary>
        /// Builds the ranking from a table of class-vs-class equities indexed by hole-card id - 1.
        /// </summary>
        public HandRanking(double[,] equities)
        {
            int[,] compatible = new int[CLASS_COUNT, CLASS_COUNT];
            for (int i = 0; i < CLASS_COUNT; i++)
                for (int j = 0; j < CLASS_COUNT; j++)
                    compatible[i, j] = CountCompatibleCombos(i + 1, j + 1);

            // order by equity against a random hand
            double[] strength = new double[CLASS_COUNT];
            List<int> order = new List<int>();
            for (int i = 0; i < CLASS_COUNT; i++)
            {
                double combos = 0;
                for (int j = 0; j < CLASS_COUNT; j++)
                {
                    strength[i] += compatible[i, j] * equities[i, j];
                    combos += compatible[i, j];
                }
                strength[i] /= combos;
                order.Add(i);
            }
            order.Sort(delegate(int x, int y)
            {
                int result = strength[y].CompareTo(strength[x]);
                return (0 != result) ? result : x.CompareTo(y);
            });

            for (int rank = 1; rank <= CLASS_COUNT; rank++)
            {
                _hands.Add(DeckUtil.GetHoleCards(order[rank - 1] + 1));
                _handRanks[order[rank - 1] + 1] = rank;
            }

            // prefix sums over ranks, so that a range against a range costs four look-ups
            _comboWeights = new double[CLASS_COUNT + 1, CLASS_COUNT + 1];
            _winWeights = new double[CLASS_COUNT + 1, CLASS_COUNT + 1];
            for (int p = 1; p <= CLASS_COUNT; p++)
            {
                int i = order[p - 1];
                int combos = DeckUtil.GetHandCount(_hands[p - 1]);
                for (int q = 1; q <= CLASS_COUNT; q++)
                {
                    int j = order[q - 1];
                    double weight = combos * compatible[i, j];
                    _comboWeights[p, q] = weight + _comboWeights[p - 1, q] + _comboWeights[p, q - 1] - _comboWeights[p - 1, q - 1];
                    _winWeights[p, q] = weight * equities[i, j] + _winWeights[p - 1, q] + _winWeights[p, q - 1] - _winWeights[p - 1, q - 1];
                }
            }
            log.DebugFormat("Hand ranking built, strongest {0}, weakest {1}", _hands[0], _hands[CLASS_COUNT - 1]);
        }

        public List<string> Hands
        {
            get { return _hands; }
        }

        /// <summary>
        /// The number of whole classes in the top fraction of all hands.
        /// </summary>
        public int ToHandRank(double range)
        {
            int count = 0;
            int rank = 0;
            while (rank < CLASS_COUNT)
            {
                count += DeckUtil.GetHandCount(_hands[rank]);
                if (count > range * TOTAL_HAND_COUNT + 0.000001)
                    break;
                rank++;
            }
            return rank;
        }

        public string ToHandString(int rank)
        {
            return _hands[rank - 1];
        }

        public int GetHandRank(string hand)
        {
            return _handRanks[DeckUtil.GetHoleCardsID(hand)];
        }

        /// <summary>
        /// Share of the pot won by range 1 (winner 0) or range 2 (winner 1), ties split.
        /// </summary>
        public double GetWinRate(int winner, int includeRank1, int excludeRank1, int includeRank2, int excludeRank2)
        {
            double combos = Sum(_comboWeights, excludeRank1, includeRank1, excludeRank2, includeRank2);
            double equity = (0 < combos) ? Sum(_winWeights, excludeRank1, includeRank1, excludeRank2, includeRank2) / combos : 0.5;
            return (0 == winner) ? equity : 1 - equity;
        }

        /// <summary>
        /// Share of the pot won by the hand (winner 0) or the range (winner 1); an empty hand is any hand.
        /// </summary>
        public double GetWinRate(int winner, string hand, int includeRank1, int excludeRank1)
        {
            int rank = String.IsNullOrEmpty(hand) ? 0 : GetHandRank(hand);
            if (0 == rank)
                return GetWinRate(winner, CLASS_COUNT, 0, includeRank1, excludeRank1);
            return GetWinRate(winner, rank, rank - 1, includeRank1, excludeRank1);
        }

        /// <summary>
        /// Share of a three-way pot won by the hand (winner 0), range 1 (winner 1) or range 2 (winner 2),
        /// approximated from the three pairwise win rates.
        /// </summary>
        public double GetWinRate(int winner, string hand, int includeRank1, int excludeRank1, int includeRank2, int excludeRank2)
        {
            double handVersus1 = GetWinRate(0, hand, includeRank1, excludeRank1);
            double handVersus2 = GetWinRate(0, hand, includeRank2, excludeRank2);
            double range1Versus2 = GetWinRate(0, includeRank1, excludeRank1, includeRank2, excludeRank2);

            double[] shares = new double[] {
                handVersus1 * handVersus2,
                (1 - handVersus1) * range1Versus2,
                (1 - handVersus2) * (1 - range1Versus2) };
            double total = shares[0] + shares[1] + shares[2];
            return (0 < total) ? shares[winner] / total : 1.0 / 3;
        }

        private static double Sum(double[,] prefix, int from1, int to1, int from2, int to2)
        {
            return prefix[to1, to2] - prefix[from1, to2] - prefix[to1, from2] + prefix[from1, from2];
        }

        /// <summary>
        /// The number of combos of the second class that share no card with one combo of the first.
        /// </summary>
        private static int CountCompatibleCombos(int holeCardsID1, int holeCardsID2)
        {
            string[] hand = DeckUtil.StringToCards(DeckUtil.GetHoleCards(holeCardsID1));
            string other = DeckUtil.GetHoleCards(holeCardsID2);
            DeckUtil.HandType type = DeckUtil.GetHandType(other);
            int count = 0;
            foreach (char suit1 in DeckUtil.SUITS)
            {
                foreach (char suit2 in DeckUtil.SUITS)
                {
                    if ((DeckUtil.HandType.pocket == type && suit2 <= suit1) ||
                        (DeckUtil.HandType.suited == type && suit1 != suit2) ||
                        (DeckUtil.HandType.offsuit == type && suit1 == suit2))
                        continue;
                    string card1 = String.Format("{0}{1}", other[0], suit1);
                    string card2 = String.Format("{0}{1}", other[1], suit2);
                    if (card1 != hand[0] && card1 != hand[1] && card2 != hand[0] && card2 != hand[1])
                        count++;
                }
            }
            return count;
        }
    }
}
