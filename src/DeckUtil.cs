using System;
using System.Collections.Generic;
using System.Text;

namespace BradeBex.Poker
{
    /// <summary>
    /// Cards and hole-card classes. A card is a rank and a suit ("As", "Th"); a hole-card class
    /// is "AA" (pocket), "AKs" (suited) or "AK" (offsuit), the higher rank first.
    /// </summary>
    public static class DeckUtil
    {
        public const string RANKS = "AKQJT98765432";
        public const string SUITS = "shdc";

        public enum HandType
        {
            pocket,
            suited,
            offsuit
        }

        public static int RankToIndex(char rank)
        {
            return RANKS.IndexOf(Char.ToUpper(rank));
        }

        /// <summary>
        /// Turns two cards ("AsKh") or a class written either way ("KA", "AKo", "KAs") into its class.
        /// </summary>
        public static string NormalizeHand(string hand)
        {
            bool suited;
            if (4 == hand.Length && 0 <= SUITS.IndexOf(Char.ToLower(hand[1])) && 0 <= SUITS.IndexOf(Char.ToLower(hand[3])))
            {
                suited = Char.ToLower(hand[1]) == Char.ToLower(hand[3]);
                hand = hand.Substring(0, 1) + hand.Substring(2, 1);
            }
            else
                suited = 2 < hand.Length && 's' == hand[2];

            int index1 = RankToIndex(hand[0]);
            int index2 = RankToIndex(hand[1]);
            if (index1 == index2)
                return String.Format("{0}{0}", RANKS[index1]);

            string result = String.Format("{0}{1}", RANKS[Math.Min(index1, index2)], RANKS[Math.Max(index1, index2)]);
            return suited ? result + "s" : result;
        }

        public static HandType GetHandType(string hand)
        {
            hand = NormalizeHand(hand);
            if (hand[0] == hand[1])
                return HandType.pocket;
            else if (2 < hand.Length)
                return HandType.suited;
            else
                return HandType.offsuit;
        }

        /// <summary>
        /// The number of two-card combinations of a class: 6 pocket, 4 suited, 12 offsuit.
        /// </summary>
        public static int GetHandCount(string hand)
        {
            switch (GetHandType(hand))
            {
                case HandType.pocket:
                    return 6;
                case HandType.suited:
                    return 4;
                default:
                    return 12;
            }
        }

        /// <summary>
        /// Fixed id 1..169 of a hole-card class: row and column of the 13 x 13 grid,
        /// suited hands above the diagonal and offsuit hands below it.
        /// </summary>
        public static int GetHoleCardsID(string hand)
        {
            hand = NormalizeHand(hand);
            int index1 = RankToIndex(hand[0]);
            int index2 = RankToIndex(hand[1]);
            if (HandType.offsuit == GetHandType(hand))
                return index2 * RANKS.Length + index1 + 1;
            else
                return index1 * RANKS.Length + index2 + 1;
        }

        public static string GetHoleCards(int holeCardsID)
        {
            int row = (holeCardsID - 1) / RANKS.Length;
            int column = (holeCardsID - 1) % RANKS.Length;
            if (row == column)
                return String.Format("{0}{0}", RANKS[row]);
            else if (row < column)
                return String.Format("{0}{1}s", RANKS[row], RANKS[column]);
            else
                return String.Format("{0}{1}", RANKS[column], RANKS[row]);
        }

        public static string CardsToString(string[] cards)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string card in cards)
                sb.Append(card);
            return sb.ToString();
        }

        /// <summary>
        /// Two cards of a class ("AKs" gives As, Ks), or the cards of a string of cards.
        /// </summary>
        public static string[] StringToCards(string hand)
        {
            if (4 == hand.Length)
                return CardStringToArray(hand).ToArray();

            hand = NormalizeHand(hand);
            char secondSuit = (HandType.suited == GetHandType(hand)) ? SUITS[0] : SUITS[1];
            return new string[] { String.Format("{0}{1}", hand[0], SUITS[0]), String.Format("{0}{1}", hand[1], secondSuit) };
        }

        /// <summary>
        /// Card id 1..52 (rank index * 4 + suit index + 1); 0 for no card.
        /// </summary>
        public static int CardStringToID(string card)
        {
            if (String.IsNullOrEmpty(card))
                return 0;
            return RankToIndex(card[0]) * SUITS.Length + SUITS.IndexOf(Char.ToLower(card[1])) + 1;
        }

        public static string CardIDToString(int cardID)
        {
            if (0 >= cardID)
                return String.Empty;
            return String.Format("{0}{1}", RANKS[(cardID - 1) / SUITS.Length], SUITS[(cardID - 1) % SUITS.Length]);
        }

        public static List<string> CardStringToArray(string cards)
        {
            List<string> result = new List<string>();
            for (int i = 0; i + 1 < cards.Length; i += 2)
                result.Add(cards.Substring(i, 2));
            return result;
        }
    }
}
