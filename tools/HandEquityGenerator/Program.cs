/*
 * Fills a symmetric equity table in parallel. For each unordered pair of classes it runs a seeded
 * Monte Carlo simulation in ComputeEquity and stores the hand's value along with its complement.
 * It then streams the whole array to the output file with BinaryWriter, which writes
 * little-endian. ComputeEquity cycles over the two classes' card combinations, skips pairs that
 * share a card, deals random boards from its own xorshift state, and compares the hand values from
 * HandEvaluator.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using BradeBex.Poker;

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
            // The second argument is optional and defaults to 200000; int.Parse throws on
            // non-numeric text.
            int deals = (1 < args.Length) ? int.Parse(args[1]) : 200000;

            // Class ids passed to GetCombos are 1-based, hence id + 1; the combos are fetched once
            // and shared read-only by all threads.
            int[][] combos = new int[CLASS_COUNT][];
            for (int id = 0; id < CLASS_COUNT; id++)
                combos[id] = HandEvaluator.GetCombos(id + 1);

            ushort[] table = new ushort[CLASS_COUNT * CLASS_COUNT];
            DateTime start = DateTime.Now;
            // Iteration i writes row i from column i onward plus the mirrored column cells, so no
            // two iterations touch the same cell and the table needs no locking.
            Parallel.For(0, CLASS_COUNT, i =>
            {
                for (int j = i; j < CLASS_COUNT; j++)
                {
                    // A class against itself is set to 0.5 without simulation; the seed depends
                    // only on the pair, so the output is reproducible whatever the thread order.
                    double equity = (i == j) ? 0.5 : ComputeEquity(combos[i], combos[j], deals, (uint)(i * CLASS_COUNT + j + 1));
                    // Scales equity to the full ushort range: 0.8 * 65535 = 52428.
                    ushort value = (ushort)Math.Round(equity * 65535);
                    table[i * CLASS_COUNT + j] = value;
                    // The mirrored cell holds the complement, so the two cells sum to 65535, e.g.
                    // 52428 and 13107.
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

        static double ComputeEquity(int[] combos1, int[] combos2, int deals, uint seed)
        {
            // Each call keeps its own generator state, so parallel calls share nothing.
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
                // The first class's combo index advances fastest: with 3 combos, pairIndex 0-2
                // pair with combo 0 of the second class, 3-5 with combo 1, and the cycle wraps
                // once every pair has been visited.
                int c2 = combos2[(pairIndex / combos1.Length) % combos2.Length];
                pairIndex++;
                // Each combo packs two card bit positions as first*64+second; these are unpacked
                // here into a two-bit mask.
                ulong hand1 = HandEvaluator.Bit(c1 / 64) | HandEvaluator.Bit(c1 % 64);
                ulong hand2 = HandEvaluator.Bit(c2 / 64) | HandEvaluator.Bit(c2 % 64);
                // Overlapping combos are skipped without counting toward deals, so every counted
                // deal is a legal matchup.
                if (0 != (hand1 & hand2))
                    continue;

                // deal five board cards that neither hand holds
                ulong used = hand1 | hand2;
                ulong board = 0;
                for (int k = 0; k < 5; )
                {
                    // 32-bit xorshift step; state % 52 then picks a deck slot.
                    state ^= state << 13;
                    state ^= state >> 17;
                    state ^= state << 5;
                    int card = deck[state % 52];
                    // Rejects cards already held or dealt and draws again, so the board has five
                    // distinct cards.
                    if (0 != (used & HandEvaluator.Bit(card)))
                        continue;
                    used |= HandEvaluator.Bit(card);
                    board |= HandEvaluator.Bit(card);
                    k++;
                }

                int value1 = HandEvaluator.Evaluate(hand1 | board);
                int value2 = HandEvaluator.Evaluate(hand2 | board);
                // A higher Evaluate result is the stronger hand; a win scores 1 and a tie 0.5,
                // matching win + tie / 2.
                if (value1 > value2)
                    score += 1;
                else if (value1 == value2)
                    score += 0.5;
                dealt++;
            }
            // Averages over counted deals only, since skipped overlapping pairs never incremented
            // dealt.
            return score / deals;
        }
    }
}
