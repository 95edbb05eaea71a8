/*
 * Checks DeckUtil's hand and card helpers. Two-card strings must collapse to a class name with the
 * higher rank first, and each class must report its combination count. The numeric ids for the 169
 * starting-hand classes and for the 52 cards must convert to strings and back unchanged.
 */
using System.Collections.Generic;
using BradeBex.Poker;
using Xunit;

namespace BradeBex.Poker.Tests
{
    public class DeckUtilTests
    {
        [Fact]
        public void CardsNormaliseToTheirClass()
        {
            // The higher rank is written first. An "s" is kept only when both cards share a suit,
            // so offsuit input, even "AKo", gives the bare "AK".
            Assert.Equal("AK", DeckUtil.NormalizeHand("KhAs"));
            Assert.Equal("AKs", DeckUtil.NormalizeHand("KsAs"));
            Assert.Equal("AK", DeckUtil.NormalizeHand("AKo"));
            Assert.Equal("T9s", DeckUtil.NormalizeHand("9Ts"));
            Assert.Equal("77", DeckUtil.NormalizeHand("7c7d"));
            // A pair has 4·3/2 = 6 combinations, a suited hand has 4, and an offsuit hand has 4·3
            // = 12.
            Assert.Equal(6, DeckUtil.GetHandCount("7c7d"));
            Assert.Equal(4, DeckUtil.GetHandCount("AKs"));
            Assert.Equal(12, DeckUtil.GetHandCount("AsKh"));
            Assert.Equal(DeckUtil.HandType.suited, DeckUtil.GetHandType("Ks2s"));
        }

        [Fact]
        public void IdsConvertBothWays()
        {
            HashSet<string> classes = new HashSet<string>();
            int combos = 0;
            // The counts over all ids must add up to 1326, the number of two-card sets in a
            // 52-card deck (52·51/2), so the classes can neither overlap nor leave gaps.
            for (int id = 1; id <= 169; id++)
            {
                string hand = DeckUtil.GetHoleCards(id);
                Assert.Equal(id, DeckUtil.GetHoleCardsID(hand));
                // Expanding a class into cards and normalizing the result must give back the same
                // class name.
                Assert.Equal(hand, DeckUtil.NormalizeHand(DeckUtil.CardsToString(DeckUtil.StringToCards(hand))));
                classes.Add(hand);
                combos += DeckUtil.GetHandCount(hand);
            }
            Assert.Equal(169, classes.Count);
            Assert.Equal(1326, combos);

            HashSet<string> cards = new HashSet<string>();
            for (int id = 1; id <= 52; id++)
            {
                string card = DeckUtil.CardIDToString(id);
                Assert.Equal(id, DeckUtil.CardStringToID(card));
                cards.Add(card);
            }
            Assert.Equal(52, cards.Count);
            // An empty card string maps to 0, which lies outside the 1..52 range of real cards.
            Assert.Equal(0, DeckUtil.CardStringToID(""));
            Assert.Equal(new List<string> { "As", "Kh", "2c" }, DeckUtil.CardStringToArray("AsKh2c"));
        }
    }
}
