/*
 * Checks ICM.ComputeDollarEquity, which turns chip stacks into each player's share of the prize
 * pool under the static Payouts. ICM.Payouts and ICM.FastICM are static state shared by every
 * test, so each test sets Payouts first, and the tests that switch FastICM turn it back on in a
 * finally block.
 */
using System;
using BradeBex.Poker;
using Xunit;

namespace BradeBex.Poker.Tests
{
    public class IcmTests
    {
        [Fact]
        public void EquitiesShareThePrizePoolInFastAndExactModes()
        {
            ICM.Payouts = new double[] { 0.5, 0.3, 0.2 };
            // A fixed seed keeps the random stacks the same on every run.
            Random random = new Random(7);
            try
            {
                for (int count = 3; count <= 10; count++)
                {
                    int[] stacks = new int[count];
                    for (int i = 0; i < count; i++)
                        stacks[i] = random.Next(100, 5000);

                    double exactTotal = 0;
                    double fastTotal = 0;
                    for (int i = 0; i < count; i++)
                    {
                        ICM.FastICM = false;
                        double exact = ICM.ComputeDollarEquity(stacks, i);
                        ICM.FastICM = true;
                        double fast = ICM.ComputeDollarEquity(stacks, i);
                        // Fast mode may differ from the exact result by at most 0.01 for each
                        // player.
                        Assert.InRange(fast, exact - 0.01, exact + 0.01);
                        exactTotal += exact;
                        fastTotal += fast;
                    }
                    // The payouts sum to 1, so the equities must too: to six digits in exact mode
                    // and to two in fast mode.
                    Assert.Equal(1.0, exactTotal, 6);
                    Assert.Equal(1.0, fastTotal, 2);
                }
            }
            finally
            {
                ICM.FastICM = true;
            }
        }

        [Fact]
        public void ExactModeAfterAFastCallOnManyStacksIsExact()
        {
            ICM.Payouts = new double[] { 0.5, 0.3, 0.2 };
            try
            {
                ICM.FastICM = true;
                // A fast call on ten stacks comes first, so the exact calls that follow must not
                // be affected by anything it leaves behind.
                ICM.ComputeDollarEquity(new int[] { 1500, 1400, 1300, 1200, 1100, 1000, 900, 800, 700, 600 }, 0);
                ICM.FastICM = false;
                double[] expected = { 0.3525, 0.2858, 0.2111, 0.1506 };
                for (int i = 0; i < 4; i++)
                    Assert.Equal(expected[i], ICM.ComputeDollarEquity(new int[] { 4000, 2500, 1500, 1000 }, i), 4);
            }
            finally
            {
                ICM.FastICM = true;
            }
        }

        [Fact]
        public void BiggerStackIsWorthMoreButLessThanItsChipShare()
        {
            ICM.Payouts = new double[] { 0.5, 0.3, 0.2 };
            int[] stacks = { 6000, 2000, 1000, 1000 };
            double big = ICM.ComputeDollarEquity(stacks, 0);
            double small = ICM.ComputeDollarEquity(stacks, 2);
            Assert.True(big > small);
            // Player 0 holds 6000 of the 10000 chips, yet its equity must stay under 0.6.
            Assert.True(big < 0.6);
            Assert.Equal(small, ICM.ComputeDollarEquity(stacks, 3), 9);
        }

        [Fact]
        public void BustedPlayerGetsThePayoutOfItsPlace()
        {
            ICM.Payouts = new double[] { 0.5, 0.3, 0.2 };
            int[] stacks = { 3000, 1500, 0 };
            // A zero stack gets the third-place payout of 0.2, which leaves 0.8 for the two live
            // stacks.
            Assert.Equal(0.2, ICM.ComputeDollarEquity(stacks, 2), 9);
            Assert.Equal(0.8, ICM.ComputeDollarEquity(stacks, 0) + ICM.ComputeDollarEquity(stacks, 1), 6);
        }
    }
}
