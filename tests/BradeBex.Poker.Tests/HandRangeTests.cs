/*
 * Checks HandRange, which turns a fraction of all starting hands into a rank and a count in the
 * current HandRanking and into short and long text, and which narrows that fraction once the
 * hero's own cards are known. Each test builds ranges from fractions and compares the derived
 * values with fixed expectations.
 */
using System;
using BradeBex.Poker;
using Xunit;

namespace BradeBex.Poker.Tests
{
    public class HandRangeTests
    {
        [Fact]
        public void TopTenPercentDescribesItsHands()
        {
            // A 10% range must reach a rank between 15 and 30 of the 169 classes and cover 100 to
            // 133 of the 1326 two-card combinations.
            HandRange range = new HandRange(0.10);
            int rank = range.IncludeRangeHandRank;
            Assert.InRange(rank, 15, 30);
            Assert.InRange(range.IncludeRangeHandCount, 100, 133);
            Assert.Equal("10+", range.ShortDescription);

            Assert.Equal("66+,AT+,A9s+,KJs+", range.LongDescription);
            Assert.Equal("All hands", new HandRange(1.0).LongDescription);
            Assert.Equal("No hands", new HandRange(0.0).LongDescription);

            // a row of offsuit hands only
            Assert.Equal("44,A3-A4,K8,K5s-K6s,Q9,Q8s,J9s", new HandRange(0.30, 0.25).LongDescription);
        }

        [Fact]
        public void HoldRangeCountsTheCardsTheHeroHolds()
        {
            HandRange range = new HandRange(0.10);
            // With no known cards the hold range equals the plain fraction. The hero's cards
            // change it: holding two aces must take it more than 0.01 below 0.10, and holding a 7
            // and a 2 must leave it higher than with the aces.
            double plain = range.ComputeHoldRange(String.Empty);
            double withAces = range.ComputeHoldRange("AhAd");
            double withSmallCards = range.ComputeHoldRange("7h2d");
            Assert.Equal(0.10, plain, 9);
            Assert.True(withAces < plain - 0.01);
            Assert.True(withSmallCards > withAces);
            // The full and the empty range stay at 1 and 0 whatever the hero holds.
            Assert.Equal(1.0, new HandRange(1.0).ComputeHoldRange("AhAd"));
            Assert.Equal(0.0, new HandRange(0.0).ComputeHoldRange("AhAd"));
        }

        [Fact]
        public void StringValueRoundTrips()
        {
            // The second fraction is the excluded part, so 40% with the top 15% taken out is
            // written "15-40" and parsed back by the StringValue setter.
            HandRange range = new HandRange(0.40, 0.15);
            Assert.Equal("15-40", range.StringValue);

            HandRange copy = new HandRange();
            copy.StringValue = range.StringValue;
            Assert.True(copy.IsEqualTo(range));

            // A single number sets only the include range, read as a percentage.
            copy.StringValue = "25";
            Assert.Equal(0.25, copy.IncludeRange, 9);

            range = new HandRange(0.29);
            Assert.Equal("29", range.StringValue);
        }

        [Fact]
        public void RankAndRangeConvertBothWays()
        {
            HandRanking ranking = HandRankingManager.Instance.CurrentHandRanking;
            Assert.Equal(169, ranking.Hands.Count);
            // 6/1326 is the share of one pair class: a fraction below it, such as 0.001, gives
            // rank 0, exactly that share gives rank 1, and 1.0 gives all 169.
            Assert.Equal(0, ranking.ToHandRank(0.001));
            Assert.Equal(1, ranking.ToHandRank(6 / 1326.0));
            Assert.Equal(169, ranking.ToHandRank(1.0));
            Assert.Equal(6 / 1326.0, HandRange.HandRankToRange(1), 3);
            Assert.Equal(ranking.ToHandRank(0.25), new HandRange(0.25).IncludeRangeHandRank);
        }
    }
}
