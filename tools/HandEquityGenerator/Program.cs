using System;
using System.IO;
using System.Threading.Tasks;

namespace BradeBex.Tools
{
    /// <summary>
    /// Writes the HandEquity resource: the all-in preflop equity (win + tie / 2) of each of the
    /// 169 hole-card classes against each other, found by dealing random boards.
    /// Usage: HandEquityGenerator.exe output-file [deals-per-pair]
    /// Classes are indexed by hole-card id (DeckUtil.GetHoleCardsID - 1); the file holds
    /// 169 x 169 little-endian ushort values, row = hand, column = opponent, equity * 65535.
    /// </summary>
    class Program
    {
        const string RANKS = "AKQJT98765432";
        const int CLASS_COUNT = 169;

        static int Main(string[] args)
        {
            if (1 > args.Length)
            {
                Console.Error.WriteLine("usage: HandEquityGenerator output-file [deals-per-pair]");
                return 1;
            }
            int deals = (1 < args.Length) ? int.Parse(args[1]) : 200000;

            int[][] combos = new int[CLASS_COUNT][];
            for (int id = 0; id < CLASS_COUNT; id++)
                combos[id] = GetCombos(id);

            ushort[] table = new ushort[CLASS_COUNT * CLASS_COUNT];
            DateTime start = DateTime.Now;
            Parallel.For(0, CLASS_COUNT, i =>
            {
                for (int j = i; j < CLASS_COUNT; j++)
                {
                    double equity = (i == j) ? 0.5 : ComputeEquity(combos[i], combos[j], deals, (uint)(i * CLASS_COUNT + j + 1));
                    ushort value = (ushort)Math.Round(equity * 65535);
                    table[i * CLASS_COUNT + j] = value;
                    table[j * CLASS_COUNT + i] = (ushort)(65535 - value);
                }
            });

            using (BinaryWriter writer = new BinaryWriter(File.Create(args[0])))
            {
                foreach (ushort value in table)
                    writer.Write(value);
            }
            Console.WriteLine("{0} deals per pair, {1:0} s", deals, (DateTime.Now - start).TotalSeconds);
            return 0;
        }

        // Each combo is two cards packed as card1 * 64 + card2; a card is suit * 16 + rank, rank 0 = deuce.
        static int[] GetCombos(int id)
        {
            int a = id / 13;
            int b = id % 13;
            int rank1 = 12 - Math.Min(a, b);
            int rank2 = 12 - Math.Max(a, b);
            System.Collections.Generic.List<int> result = new System.Collections.Generic.List<int>();
            for (int s1 = 0; s1 < 4; s1++)
            {
                for (int s2 = 0; s2 < 4; s2++)
                {
                    if (a == b && s2 <= s1)
                        continue;
                    if (a < b && s1 != s2)
                        continue;
                    if (a > b && s1 == s2)
                        continue;
                    result.Add((s1 * 16 + rank1) * 64 + (s2 * 16 + rank2));
                }
            }
            return result.ToArray();
        }

        static double ComputeEquity(int[] combos1, int[] combos2, int deals, uint seed)
        {
            uint state = seed * 2654435761u + 12345;
            int[] deck = new int[52];
            for (int card = 0; card < 52; card++)
                deck[card] = (card / 13) * 16 + card % 13;
            double score = 0;
            int dealt = 0;
            int pairIndex = 0;
            while (dealt < deals)
            {
                // round robin over the combo pairs that share no card
                int c1 = combos1[pairIndex % combos1.Length];
                int c2 = combos2[(pairIndex / combos1.Length) % combos2.Length];
                pairIndex++;
                ulong hand1 = Bit(c1 / 64) | Bit(c1 % 64);
                ulong hand2 = Bit(c2 / 64) | Bit(c2 % 64);
                if (0 != (hand1 & hand2))
                    continue;

                // deal five board cards that neither hand holds
                ulong used = hand1 | hand2;
                ulong board = 0;
                for (int k = 0; k < 5; )
                {
                    state ^= state << 13;
                    state ^= state >> 17;
                    state ^= state << 5;
                    int card = deck[state % 52];
                    if (0 != (used & Bit(card)))
                        continue;
                    used |= Bit(card);
                    board |= Bit(card);
                    k++;
                }

                int value1 = Evaluate(hand1 | board);
                int value2 = Evaluate(hand2 | board);
                if (value1 > value2)
                    score += 1;
                else if (value1 == value2)
                    score += 0.5;
                dealt++;
            }
            return score / deals;
        }

        static ulong Bit(int card)
        {
            return 1UL << card;
        }

        // Ranks seven cards: a larger value is a better hand.
        static int Evaluate(ulong cards)
        {
            int s0 = (int)(cards & 0x1FFF);
            int s1 = (int)((cards >> 16) & 0x1FFF);
            int s2 = (int)((cards >> 32) & 0x1FFF);
            int s3 = (int)((cards >> 48) & 0x1FFF);

            int flush = (5 <= BitCount(s0)) ? s0 : (5 <= BitCount(s1)) ? s1 : (5 <= BitCount(s2)) ? s2 : (5 <= BitCount(s3)) ? s3 : 0;
            if (0 != flush)
            {
                int straightFlush = StraightTop(flush);
                if (0 <= straightFlush)
                    return (8 << 26) | straightFlush;
            }

            // count of each rank, as bit planes
            int b0 = 0, b1 = 0, b2 = 0;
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
            if (2 <= BitCount(pairs))
            {
                int twoPair = Top(pairs, 2);
                return (2 << 26) | (twoPair << 13) | Top(all & ~twoPair, 1);
            }
            if (0 != pairs)
                return (1 << 26) | (pairs << 13) | Top(all & ~pairs, 3);
            return Top(all, 5);
        }

        static void AddCount(int mask, ref int b0, ref int b1, ref int b2)
        {
            int carry0 = b0 & mask;
            b0 ^= mask;
            b2 |= b1 & carry0;
            b1 ^= carry0;
        }

        // The rank of the highest card of a straight in the mask, 3 for the wheel, -1 for none.
        static int StraightTop(int mask)
        {
            int run = mask & (mask << 1) & (mask << 2) & (mask << 3) & (mask << 4);
            if (0 != run)
                return HighestBit(run);
            if (0x100F == (mask & 0x100F))
                return 3;
            return -1;
        }

        static int Top(int mask, int count)
        {
            while (count < BitCount(mask))
                mask &= mask - 1;
            return mask;
        }

        static int HighestBit(int mask)
        {
            int result = -1;
            while (0 != mask)
            {
                mask >>= 1;
                result++;
            }
            return result;
        }

        static int BitCount(int mask)
        {
            int count = 0;
            while (0 != mask)
            {
                mask &= mask - 1;
                count++;
            }
            return count;
        }
    }
}
