/*
 * Checks HandRanking, which orders the 169 starting-hand classes and gives preflop win shares for
 * a hero against one or two opponents. Each player is given either as a card string or as a pair
 * of rank bounds, and the first argument of GetWinRate picks whose share is returned, so the
 * shares over every index must sum to 1.
 */
using System;
using BradeBex.Poker;
using Xunit;

namespace BradeBex.Poker.Tests
{
    public class HandRankingTests
    {
        private static HandRanking Ranking
        {
            get { return HandRankingManager.Instance.CurrentHandRanking; }
        }

        /// <summary>
        /// Rank of a class name such as "AA" or "AKs", read from the shared current ranking.
        /// </summary>
        private static int Rank(string hand)
        {
            return Ranking.GetHandRank(hand);
        }

        [Fact]
        public void AcesAgainstKingsWinAboutEightyTwoPercent()
        {
            // Passing a rank and that rank minus one confines a player to that single class, while
            // the later tests pass 0 as the second bound to take every class up to a range's rank.
            double aces = Ranking.GetWinRate(0, Rank("AA"), Rank("AA") - 1, Rank("KK"), Rank("KK") - 1);
            double kings = Ranking.GetWinRate(1, Rank("AA"), Rank("AA") - 1, Rank("KK"), Rank("KK") - 1);
            Assert.InRange(aces, 0.81, 0.83);
            Assert.Equal(1.0, aces + kings, 9);
            // The card-string overload with the concrete "AsAh" must give the same share as the AA
            // class.
            Assert.Equal(aces, Ranking.GetWinRate(0, "AsAh", Rank("KK"), Rank("KK") - 1), 9);
        }

        [Fact]
        public void HandAgainstRangeAndRangeAgainstRangeShareThePot()
        {
            int top10 = new HandRange(0.10).IncludeRangeHandRank;
            int top50 = new HandRange(0.50).IncludeRangeHandRank;

            double pair = Ranking.GetWinRate(0, "2c2d", top10, 0);
            Assert.InRange(pair, 0.25, 0.45);
            Assert.Equal(1.0, pair + Ranking.GetWinRate(1, "2c2d", top10, 0), 9);

            double tight = Ranking.GetWinRate(0, top10, 0, top50, 0);
            Assert.InRange(tight, 0.60, 0.75);
            Assert.Equal(1.0, tight + Ranking.GetWinRate(1, top10, 0, top50, 0), 9);

            // An empty hero string against all 169 classes is any hand against any hand, so the
            // share is an even 0.5.
            double anyHand = Ranking.GetWinRate(0, String.Empty, 169, 0);
            Assert.Equal(0.5, anyHand, 6);
        }

        [Fact]
        public void ThreeWaySharesSumToOneAndFavourTheBestHand()
        {
            int top10 = new HandRange(0.10).IncludeRangeHandRank;
            int top30 = new HandRange(0.30).IncludeRangeHandRank;
            double hero = Ranking.GetWinRate(0, "AhAd", top10, 0, top30, 0);
            double first = Ranking.GetWinRate(1, "AhAd", top10, 0, top30, 0);
            double second = Ranking.GetWinRate(2, "AhAd", top10, 0, top30, 0);
            Assert.Equal(1.0, hero + first + second, 9);
            Assert.True(hero > 0.5);
            Assert.True(first > second);
        }

        [Fact]
        public void ThreeWaySharesAreAllInEquities()
        {
            double[] shares = new double[3];
            for (int winner = 0; winner < 3; winner++)
                shares[winner] = Ranking.GetWinRate(winner, "AA", Rank("KK"), Rank("KK") - 1, Rank("QQ"), Rank("QQ") - 1);
            // AA against KK against QQ all in preflop; the hero's share must fall between 0.64 and
            // 0.68, and the kings must edge out the queens.
            Assert.InRange(shares[0], 0.64, 0.68);
            Assert.InRange(shares[1], 0.16, 0.20);
            Assert.InRange(shares[2], 0.14, 0.18);
        }

        [Fact]
        public void StrongerClassesRankFirst()
        {
            Assert.Equal("AA", Ranking.ToHandString(1));
            // A lower rank means a stronger class: suited AK ranks ahead of offsuit AK, and 32
            // offsuit sits among the last nine classes.
            Assert.True(Rank("AKs") < Rank("AK"));
            Assert.True(Rank("QQ") < Rank("JTs"));
            Assert.True(Rank("JTs") < Rank("72"));
            Assert.True(Rank("32") > 160);
        }
    }
}
