/*
 * Scores poker hands held as 64-bit card sets. Evaluate splits a set into four 13-bit rank masks,
 * one per suit, and packs the category from bit 26 up, the main ranks in bits 13-25 and kickers in
 * bits 0-12, so a larger integer means a better hand. GetCombos expands a hole-card class into its
 * concrete two-card combos. The static bit-count and highest-bit tables are filled once in the
 * static constructor and serve every lookup.
 */
using System;
using System.Collections.Generic;

namespace BradeBex.Poker
{
    /// <summary>
    /// Ranks seven-card hands for the all-in win rates. A card is suit * 16 + rank (rank 0 = deuce)
    /// and a set of cards is one bit a card; a combo of two cards is card1 * 64 + card2.
    /// tools/HandEquityGenerator compiles this file too.
    /// </summary>
    public static class HandEvaluator
    {
        private static readonly byte[] s_bitCounts = new byte[0x2000];
        private static readonly sbyte[] s_highestBits = new sbyte[0x2000];

        static HandEvaluator()
        {
            s_highestBits[0] = -1;
            for (int mask = 1; mask < 0x2000; mask++)
            {
                // Each entry reuses the entry for the mask with its low bit dropped. For example,
                // 0b1011 builds on 0b101, so it gets count 2+1=3 and highest bit 2+1=3. Index 0
                // holds -1, so mask 1 gets highest bit 0.
                s_bitCounts[mask] = (byte)(s_bitCounts[mask >> 1] + (mask & 1));
                s_highestBits[mask] = (sbyte)(s_highestBits[mask >> 1] + 1);
            }
        }

        /// <summary>
        /// The combos of a hole-card class, by DeckUtil.GetHoleCardsID.
        /// </summary>
        public static int[] GetCombos(int holeCardsID)
        {
            // IDs 1 to 169 map onto a 13x13 grid with aces in row and column 0. The diagonal holds
            // pairs, cells above it suited hands and cells below it offsuit ones. ID 2 gives row
            // 0, column 1, so ace-king suited with 4 combos; a pair yields 6 combos and an offsuit
            // hand 12.
            int row = (holeCardsID - 1) / 13;
            int column = (holeCardsID - 1) % 13;
            int rank1 = 12 - Math.Min(row, column);
            int rank2 = 12 - Math.Max(row, column);
            List<int> result = new List<int>();
            for (int s1 = 0; s1 < 4; s1++)
            {
                for (int s2 = 0; s2 < 4; s2++)
                {
                    if (row == column && s2 <= s1)
                        continue;
                    if (row < column && s1 != s2)
                        continue;
                    if (row > column && s1 == s2)
                        continue;
                    result.Add((s1 * 16 + rank1) * 64 + (s2 * 16 + rank2));
                }
            }
            return result.ToArray();
        }

        public static ulong Bit(int card)
        {
            return 1UL << card;
        }

        /// <summary>
        /// Ranks seven cards: a larger value is a better hand.
        /// </summary>
        public static int Evaluate(ulong cards)
        {
            int s0 = (int)(cards & 0x1FFF);
            int s1 = (int)((cards >> 16) & 0x1FFF);
            int s2 = (int)((cards >> 32) & 0x1FFF);
            int s3 = (int)((cards >> 48) & 0x1FFF);

            // Seven cards can hold five of a suit in at most one suit, so the first match is the
            // only one.
            int flush = (5 <= BitCount(s0)) ? s0 : (5 <= BitCount(s1)) ? s1 : (5 <= BitCount(s2)) ? s2 : (5 <= BitCount(s3)) ? s3 : 0;
            if (0 != flush)
            {
                int straightFlush = StraightTop(flush);
                if (0 <= straightFlush)
                    return (8 << 26) | straightFlush;
            }

            // count of each rank, as bit planes
            int b0 = 0, b1 = 0, b2 = 0;
            // Each call adds one suit to a bit-sliced counter per rank. b0 and b1 hold the count
            // in binary and b2 marks a fourth card; for example, three kings leave b0 and b1 set
            // at the king bit.
            AddCount(s0, ref b0, ref b1, ref b2);
            AddCount(s1, ref b0, ref b1, ref b2);
            AddCount(s2, ref b0, ref b1, ref b2);
            AddCount(s3, ref b0, ref b1, ref b2);
            int all = s0 | s1 | s2 | s3;
            int quads = b2;
            int trips = b1 & b0 & ~b2;
            int pairs = b1 & ~b0 & ~b2;

            if (0 != quads)
                return (7 << 26) | (quads << 13) | Top(all & ~quads, 1);
            if (0 != trips)
            {
                int topTrip = Top(trips, 1);
                // A second set of trips can serve as the pair of a full house.
                int rest = (trips & ~topTrip) | pairs;
                if (0 != rest)
                    return (6 << 26) | (topTrip << 13) | Top(rest, 1);
            }
            if (0 != flush)
                return (5 << 26) | Top(flush, 5);
            int straight = StraightTop(all);
            if (0 <= straight)
                return (4 << 26) | straight;
            if (0 != trips)
                return (3 << 26) | (trips << 13) | Top(all & ~trips, 2);
            // With three pairs, Top keeps the two highest, and the third pair's rank can then
            // become the kicker.
            if (2 <= BitCount(pairs))
            {
                int twoPair = Top(pairs, 2);
                return (2 << 26) | (twoPair << 13) | Top(all & ~twoPair, 1);
            }
            if (0 != pairs)
                return (1 << 26) | (pairs << 13) | Top(all & ~pairs, 3);
            return Top(all, 5);
        }

        private static void AddCount(int mask, ref int b0, ref int b1, ref int b2)
        {
            int carry0 = b0 & mask;
            b0 ^= mask;
            b2 |= b1 & carry0;
            b1 ^= carry0;
        }

        // The rank of the highest card of a straight in the mask, 3 for the wheel, -1 for none.
        private static int StraightTop(int mask)
        {
            int run = mask & (mask << 1) & (mask << 2) & (mask << 3) & (mask << 4);
            if (0 != run)
                return HighestBit(run);
            // Bits 0-3 and bit 12 are deuce to five and the ace, with the ace playing low, so the
            // top card is rank 3.
            if (0x100F == (mask & 0x100F))
                return 3;
            return -1;
        }

        private static int Top(int mask, int count)
        {
            // Clears the lowest set bit until count bits remain, keeping the highest ranks:
            // Top(0b10110, 2) gives 0b10100.
            while (count < s_bitCounts[mask])
                mask &= mask - 1;
            return mask;
        }

        private static int HighestBit(int mask)
        {
            return s_highestBits[mask];
        }

        private static int BitCount(int mask)
        {
            return s_bitCounts[mask];
        }
    }
}
