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
        private const int THREE_WAY_DEALS = 20000;

        private List<string> _hands = new List<string>();
        private int[] _handRanks = new int[CLASS_COUNT + 1];   // by hole-card id
        private double[,] _comboWeights;                         // compatible combo pairs, by rank
        private double[,] _winWeights;                           // the same, times the first hand's equity
        private Dictionary<string, double[]> _threeWayShares = new Dictionary<string, double[]>();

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
        /// ties split: hands dealt from the hand and the two ranges with card removal, five board cards
        /// each, and the shares kept for the next call with the same hand and ranges.
        /// </summary>
        public double GetWinRate(int winner, string hand, int includeRank1, int excludeRank1, int includeRank2, int excludeRank2)
        {
            string key = String.Format("{0}|{1}|{2}|{3}|{4}", hand, includeRank1, excludeRank1, includeRank2, excludeRank2);
            double[] shares;
            lock (_threeWayShares)
            {
                if (!_threeWayShares.TryGetValue(key, out shares))
                {
                    shares = ComputeThreeWayShares(GetHandCombos(hand), GetRangeCombos(includeRank1, excludeRank1), GetRangeCombos(includeRank2, excludeRank2));
                    _threeWayShares[key] = shares;
                }
            }
            return shares[winner];
        }

        private static double[] ComputeThreeWayShares(int[] combos0, int[] combos1, int[] combos2)
        {
            double[] shares = new double[3];
            if (0 == combos0.Length || 0 == combos1.Length || 0 == combos2.Length)
                return new double[] { 1.0 / 3, 1.0 / 3, 1.0 / 3 };

            ulong[][] hands = new ulong[][] { ToCards(combos0), ToCards(combos1), ToCards(combos2) };
            uint state = 2463534242;
            int dealt = 0;
            for (int tries = 0; dealt < THREE_WAY_DEALS && tries < 50 * THREE_WAY_DEALS; tries++)
            {
                ulong hand0 = hands[0][Next(ref state) % (uint)hands[0].Length];
                ulong hand1 = hands[1][Next(ref state) % (uint)hands[1].Length];
                ulong hand2 = hands[2][Next(ref state) % (uint)hands[2].Length];
                if (0 != (hand0 & hand1) || 0 != (hand0 & hand2) || 0 != (hand1 & hand2))
                    continue;

                // five board cards that no hand holds
                ulong used = hand0 | hand1 | hand2;
                ulong board = 0;
                for (int k = 0; k < 5; )
                {
                    uint card = Next(ref state) & 63;
                    ulong bit = 1UL << (int)card;
                    if (12 < (card & 15) || 0 != (used & bit))
                        continue;
                    used |= bit;
                    board |= bit;
                    k++;
                }

                int value0 = HandEvaluator.Evaluate(hand0 | board);
                int value1 = HandEvaluator.Evaluate(hand1 | board);
                int value2 = HandEvaluator.Evaluate(hand2 | board);
                int best = Math.Max(value0, Math.Max(value1, value2));
                int winners = ((value0 == best) ? 1 : 0) + ((value1 == best) ? 1 : 0) + ((value2 == best) ? 1 : 0);
                if (value0 == best)
                    shares[0] += 1.0 / winners;
                if (value1 == best)
                    shares[1] += 1.0 / winners;
                if (value2 == best)
                    shares[2] += 1.0 / winners;
                dealt++;
            }
            if (0 == dealt)
                return new double[] { 1.0 / 3, 1.0 / 3, 1.0 / 3 };
            for (int i = 0; i < 3; i++)
                shares[i] /= dealt;
            return shares;
        }

        private static uint Next(ref uint state)
        {
            state ^= state << 13;
            state ^= state >> 17;
            state ^= state << 5;
            return state;
        }

        /// <summary>
        /// The combos of two cards ("AhKd"), of a class ("AKs") or, for an empty hand, of any hand.
        /// </summary>
        private int[] GetHandCombos(string hand)
        {
            if (String.IsNullOrEmpty(hand))
                return GetRangeCombos(CLASS_COUNT, 0);
            if (4 == hand.Length)
                return new int[] { ToCard(hand.Substring(0, 2)) * 64 + ToCard(hand.Substring(2, 2)) };
            return HandEvaluator.GetCombos(DeckUtil.GetHoleCardsID(hand));
        }

        private int[] GetRangeCombos(int includeRank, int excludeRank)
        {
            List<int> combos = new List<int>();
            for (int rank = excludeRank + 1; rank <= includeRank; rank++)
                combos.AddRange(HandEvaluator.GetCombos(DeckUtil.GetHoleCardsID(_hands[rank - 1])));
            return combos.ToArray();
        }

        private static int ToCard(string card)
        {
            return DeckUtil.SUITS.IndexOf(Char.ToLower(card[1])) * 16 + 12 - DeckUtil.RankToIndex(card[0]);
        }

        private static ulong[] ToCards(int[] combos)
        {
            ulong[] cards = new ulong[combos.Length];
            for (int i = 0; i < combos.Length; i++)
                cards[i] = HandEvaluator.Bit(combos[i] / 64) | HandEvaluator.Bit(combos[i] % 64);
            return cards;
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
