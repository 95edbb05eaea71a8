/*
 * Turns chip stacks into a share of the prize pool. A player's chance of taking first place equals
 * their share of the chips. The chance of a lower place is built recursively by letting each other
 * player take first and recomputing on the stacks that remain. Payouts, ChipPayout and FastICM are
 * static settings shared by every call, and Payouts must be set before any dollar equity is
 * computed. With FastICM on, ComputeDollarEquity sorts the stacks, picks a payout depth from the
 * global probability, computes places exactly down to that depth and approximates deeper places
 * with ComputeIgnoredDollarEquity.
 */
using System;

namespace BradeBex.Poker
{
    public class ICM
    {
        private static double[] _payouts = null;
        private static double _chipPayout = 0;
        private static bool _fastICM = true;

        /// <summary>
        /// Clears the payouts and the chip payout; FastICM and the payout depth keep their values.
        /// </summary>
        public static void Initialize()
        {
            _payouts = null;
            _chipPayout = 0;
        }

        public static bool FastICM
        {
            get { return _fastICM; }
            set { _fastICM = value; }
        }

        /// <summary>
        /// The setter stores its own copy, so later changes to the caller's array do not reach it.
        /// </summary>
        public static double[] Payouts 
        {
            get { return _payouts; }
            set
            {
                _payouts = new double[value.Length];
                for (int i = 0; i < value.Length; i++)
                    _payouts[i] = value[i];
            }
        }

        public static double ChipPayout
        {
            get { return _chipPayout; }
            set { _chipPayout = value; }
        }

        /// <summary>
        /// Same recursion as ComputeNthPlaceEquityI but on double stacks, with no sort check and no
        /// pruning. Example: stacks 50, 30, 20, player 1, place 2: player 0 taking first gives 0.5
        /// × 30/50 = 0.3, player 2 taking first gives 0.2 × 30/80 = 0.075, for a sum of 0.375.
        /// </summary>
        private static double ComputeNthPlaceEquity(double[] stacks, int player, int nth_place)
        {
            if (1 == nth_place)
            {
                double chipCount = 0;
                for (int i = 0; i < stacks.Length; i++)
                    chipCount += stacks[i];
                return stacks[player] / chipCount;
            }
            else
            {
                double sum = 0;
                for (int i = 0; i < stacks.Length; i++)
                {
                    if (player != i)
                    {
                        // Holds the stacks without player i; subPlayer tracks where the player
                        // lands once the removal shifts the indices.
                        double[] subStacks = new double[stacks.Length - 1];
                        int subPlayer = 0;
                        int si = 0;

                        // Populate sub stacks
                        for (int j = 0; j < stacks.Length; j++)
                        {
                            if (j != i)
                            {
                                subStacks[si] = stacks[j];
                                if (j == player) subPlayer = si;
                                si++;
                            }
                        }

                        double lhs = ComputeNthPlaceEquity(stacks, i, 1);
                        double rhs = ComputeNthPlaceEquity(subStacks, subPlayer, nth_place - 1);
                        double current = lhs * rhs;
                        sum += current;
                    }
                }
                return sum;
            }
        }

        /// <summary>
        /// A global probability of 1 selects the deepest exact payout depth, 7, in the fast path.
        /// </summary>
        public static double ComputeDollarEquity(int[] stacks, int heroIndex)
        {
            return ComputeDollarEquity(stacks, heroIndex, 1);
        }

        public static double ComputeDollarEquity(int[] stacks, int playerIndex, double globalProbability)
        {
            if (FastICM)
            {
                // Sets the payout depth and the pruning limit in static fields that the calls
                // below read.
                InitializeMinStackCount(stacks.Length, globalProbability);

                // pre sorts the stacks into descending order
                int[] sortedStacks = new int[stacks.Length];
                Array.Copy(stacks, sortedStacks, stacks.Length);
                int originalStack = stacks[playerIndex];
                // The descending sort is required because ComputeNthPlaceEquityI throws when
                // FastICM is on and the stacks are out of order. The player's new index is the
                // first position holding their stack, so tied stacks resolve to the first of them.
                Array.Sort(sortedStacks, CompareStacks);

                // calculates the new player index
                for (int i = 0; i < stacks.Length; i++)
                {
                    if (sortedStacks[i] == originalStack)
                    {
                        playerIndex = i;
                        break;
                    }
                }

                // calculates the ICM
                return ComputeDollarEquityI(sortedStacks, playerIndex);
            }
            else
                return ComputeDollarEquityI(stacks, playerIndex);
        }

        /// <summary>
        /// Chip equity is simply the given player's stack, with no conversion.
        /// </summary>
        public static double ComputeChipEquity(int[] stacks, int heroIndex)
        {
            return stacks[heroIndex];
        }

        /// <summary>
        /// Integer version used by the dollar equity. Each first-place value adds one to HIT_COUNT,
        /// and the casts to double keep the division from truncating.
        /// </summary>
        private static double ComputeNthPlaceEquityI(int[] stacks, int player, int nth_place)
        {
            // this is to ensure that the sorted version of the ComputeNthPlaceEquity() function is used
            if (FastICM)
            {
                for (int i = 0; i < stacks.Length - 1; i++)
                {
                    if (stacks[i] < stacks[i + 1])
                        throw new Exception("Stacks not sorted in ICM");
                }
            }

            if (1 == nth_place)
            {
                int chipCount = 0;
                for (int i = 0; i < stacks.Length; i++)
                    chipCount += stacks[i];
                double result = (double)stacks[player] / (double)chipCount;
                HIT_COUNT++;
                return result;
            }
            else if (FastICM && _minStackCount > stacks.Length)
            {
                // Each recursion level drops one stack, so a list shorter than _minStackCount
                // belongs to a place beyond the payout depth. Example: 10 stacks at depth 4 give a
                // limit of 8. Place 4 recurses through lists of 9 and 8 and reaches place 1 on 7
                // stacks, which is computed. Place 5 reaches place 2 on 7 stacks and returns 0.
                return 0;
            }
            else
            {
                double sum = 0;
                for (int i = 0; i < stacks.Length; i++)
                {
                    if (player != i)
                    {
                        int[] subStacks = new int[stacks.Length - 1];
                        int subPlayer = 0;
                        int si = 0;

                        // Populate sub stacks
                        for (int j = 0; j < stacks.Length; j++)
                        {
                            if (j != i)
                            {
                                subStacks[si] = stacks[j];
                                if (j == player) subPlayer = si;
                                si++;
                            }
                        }

                        double lhs = ComputeNthPlaceEquityI(stacks, i, 1);
                        double rhs = ComputeNthPlaceEquityI(subStacks, subPlayer, nth_place - 1);
                        double current = lhs * rhs;
                        sum += current;
                    }
                }
                return sum;
            }
        }

        /// <summary>
        /// Returns -1 when x is larger, so larger stacks come first in the sort.
        /// </summary>
        private static int CompareStacks(int x, int y)
        {
            if (x > y) return -1;
            else if (x < y) return 1;
            else return 0;
        }

        // Must be presorted into descending order if attempting to use FastICM
        public static double ComputeDollarEquityI(int[] stacks, int playerIndex)
        {
            // An index past the end of the list yields 0. A busted player, with fewer than 1 chip,
            // gets the payout of the place equal to the number of stacks, or 0 when that place is
            // not paid; with 4 stacks that is Payouts[3]. This return skips the chip payout blend.
            if (playerIndex >= stacks.Length)
                return 0;
            else if (1 > stacks[playerIndex])
            {
                if (stacks.Length > _payouts.Length)
                    return 0;
                else
                    return Payouts[stacks.Length - 1];
            }
            else
            {
                // calculates the ICM equity
                double totalEquity = 0;
                // Sums payout times place probability over the places that have both a player and
                // a payout.
                for (int i = 0; i < stacks.Length && i < Payouts.GetLength(0); i++)
                    totalEquity += Payouts[i] * ComputeNthPlaceEquityI(stacks, playerIndex, i + 1);

                // assumes that the remaining stacks will get paid the same as the shortest stack from this point on...
                if (FastICM)
                    totalEquity += ComputeIgnoredDollarEquity(stacks, playerIndex);

                totalEquity = ComputeChipPayoutEquity(stacks, playerIndex, totalEquity);

                return totalEquity;
            }
        }

        /// <summary>
        /// Blends the chip share with the dollar equity when ChipPayout is positive. Example:
        /// ChipPayout 0.25, a stack holding 30% of the chips and a dollar equity of 0.4 give 0.25 ×
        /// 0.3 + 0.75 × 0.4 = 0.375.
        /// </summary>
        private static double ComputeChipPayoutEquity(int[] stacks, int playerIndex, double dollarEV)
        {
            if (0 >= ChipPayout)
                return dollarEV;

            double sum = 0;
            foreach (int i in stacks) sum += i;

            return ChipPayout * stacks[playerIndex] / sum + (1 - ChipPayout) * dollarEV;
        }

        /// <summary>
        /// Number of places computed exactly; InitializeMinStackCount overwrites it on every fast
        /// ComputeDollarEquity call.
        /// </summary>
        private static int _maxPayoutDepth = 2;
        public static int MaxPayoutDepth
        {
            get { return _maxPayoutDepth; }
            set { _maxPayoutDepth = value; }
        }

        /// <summary>
        /// A lower global probability gets a shallower exact depth: up to 0.005 gives 3, up to 0.02
        /// gives 4, up to 0.03 gives 5, up to 0.05 gives 6, and anything above gives 7. GP_COUNTS
        /// tallies how often each bucket is chosen.
        /// </summary>
        private static void InitializeMinStackCount(int stackCount, double globalProbability)
        {
            if (0.005 >= globalProbability)
            {
                GP_COUNTS[0]++;
                _maxPayoutDepth = 3;
            }
            else if (0.02 >= globalProbability)
            {
                GP_COUNTS[1]++;
                _maxPayoutDepth = 4;
            }
            else if (0.03 >= globalProbability)
            {
                GP_COUNTS[2]++;
                _maxPayoutDepth = 5;
            }
            else if (0.05 >= globalProbability)
            {
                GP_COUNTS[3]++;
                _maxPayoutDepth = 6;
            }
            else
            {
                GP_COUNTS[4]++;
                _maxPayoutDepth = 7;
            }

            // The limit n - depth + 2 prunes exactly the places deeper than the depth; when there
            // are no more stacks than the depth, nothing is pruned.
            if (FastICM && stackCount > _maxPayoutDepth)
                _minStackCount = stackCount - _maxPayoutDepth + 2;
            else
                _minStackCount = 0;
        }

        public static long HIT_COUNT = 0;
        public static int[] GP_COUNTS = new int[5];

        private static int _minStackCount;
        /// <summary>
        /// Approximates the payouts for places from MaxPayoutDepth onward, which are the places
        /// pruned above, given stacks sorted in descending order. For each such place, the stack at
        /// that position is the reference. Each player's weight is the largest distance from the
        /// reference, minus their own distance, plus the reference, so stacks close to it weigh
        /// most. Example: stacks 50, 30, 20 at place index 2 give distances 30, 10, 0, weights 20,
        /// 40, 50, and a share of 50/110 for the last player.
        /// </summary>
        public static double ComputeIgnoredDollarEquity(int[] stacks, int playerIndex)
        {
            double equity = 0;
            if (MaxPayoutDepth < _payouts.Length)
            {
                for (int place = MaxPayoutDepth; place < _payouts.Length && place < stacks.Length; place++)
                {
                    double[] betValues = new double[stacks.Length];
                    double myStack = stacks[place];
                    double sumOfLargestBets = 0;
                    for (int i = 0; i < stacks.Length; i++)
                    {
                        betValues[i] = Math.Abs(stacks[i] - myStack);
                        // Keeps the largest distance seen so far.
                        sumOfLargestBets = sumOfLargestBets > betValues[i] ? sumOfLargestBets : betValues[i];
                    }
                    double sumOfBetValues = 0;
                    for (int i = 0; i < stacks.Length; i++)
                    {
                        betValues[i] = sumOfLargestBets - betValues[i] + myStack;
                        sumOfBetValues += betValues[i];
                    }
                    equity += Payouts[place] * betValues[playerIndex] / sumOfBetValues;
                }
            }

            return equity;
        }
    }
}
