/*
 * Models a band of starting hands as fractions of the 1326 two-card combinations: the hands ranked
 * after the exclude fraction, up to the include fraction, form the range. Fractions are turned
 * into positions in HandRankingManager's current ordered hand list through two static lookup
 * tables that InitializeCaches builds lazily. Those positions drive the combination counts, the
 * card-removal probability in ComputeHoldRange and the text from LongDescription. LongDescription
 * marks the selected hands in a rank-by-rank bool grid, which the static GetLongDescription
 * helpers compress into runs of pairs, suited hands and offsuit hands. The include and exclude
 * setters keep exclude no larger than include, while the minimum and maximum fractions are stored
 * separately and only feed ToString and their own rank lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BradeBex.General;

namespace BradeBex.Poker
{
    /// <summary>
    /// Represents a hand range.
    /// </summary>
    public class HandRange
    {
        /// <summary>
        /// Nothing in this class applies this ratio to the stored fractions; it is only exposed to
        /// callers and used by MinimumIncludeToExcludeHandRangeRatio.
        /// </summary>
        public static double MaximumExcludeToIncludeHandRangeRatio
        {
            get { return 0.750; } // never exclude more than 75%
        }

        /// <summary>
        /// Reciprocal of the maximum ratio, 1 / 0.75 ≈ 1.333, the same limit expressed as include
        /// divided by exclude.
        /// </summary>
        public static double MinimumIncludeToExcludeHandRangeRatio
        {
            get { return 1.0 / HandRange.MaximumExcludeToIncludeHandRangeRatio; }
        }

        /// <summary>
        /// Marker placed in the include fraction by the parameterless constructor and by Clear;
        /// being negative, it makes ToString print "Undefined", the rank properties return 0 and
        /// StringValue return an empty string.
        /// </summary>
        public const double UNDEFINED = -1;
        /// <summary>
        /// Fraction of all combinations, nominally 0..1, covered by the first hands of the current
        /// ranking up to the range's upper edge; the rank properties and ComputeHoldRange treat
        /// values at or below 0 as none and at or above 1 as all.
        /// </summary>
        private double _includeHandRange;
        /// <summary>
        /// Fraction taken by the first ranked hands that are cut away from the include set; 0 means
        /// nothing is cut, and the property setters keep it no larger than _includeHandRange.
        /// </summary>
        private double _excludeHandRange;
        /// <summary>
        /// Lower and upper bounds kept beside the range, defaulting to 0 and 1; include and exclude
        /// are never clamped to them in this class.
        /// </summary>
        private double _minimumIncludeHandRange;
        private double _maximumHandRange;

        /// <summary>
        /// Maps a fraction in steps of 0.001 (index = fraction × 1000) to a 1-based position in the
        /// ranking; it is built once, from the ranking current at the first call of
        /// InitializeCaches, and shared by every instance.
        /// </summary>
        private static int[] s_rangeToHandRank = null;
        /// <summary>
        /// Cumulative combination counts: entry k holds the combinations of the first k ranked
        /// hands, so entry 0 is 0 and the table has one more entry than the ranking.
        /// </summary>
        private static int[] s_handRankToHandCount = null;

        /// <summary>
        /// Starts undefined, with nothing excluded and min/max bounds of 0 and 1.
        /// </summary>
        public HandRange()
        {
            _includeHandRange = UNDEFINED;
            _excludeHandRange = 0.0;
            _minimumIncludeHandRange = 0.0;
            _maximumHandRange = 1.0;
        }

        public HandRange(double includeHandRange)
            : this()
        {
            _includeHandRange = includeHandRange;
        }

        public HandRange(double includeHandRange, double excludeHandRange)
            : this(includeHandRange)
        {
            // Writes the field directly after the include is set, so unlike the ExcludeRange
            // setter it does not raise include when exclude is the larger value.
            _excludeHandRange = excludeHandRange;
        }

        /// <summary>
        /// An int argument selects this overload over the double one, so new HandRange(20) means
        /// the first 20 ranked hands, converted to their combination fraction, not 20 read as a
        /// fraction.
        /// </summary>
        public HandRange(int includeHandRank)
            : this(HandRankToRange(includeHandRank))
        {

        }

        /// <summary>
        /// Both ranks are converted the same way; ranks 5 and 20 give exclude = combinations of the
        /// first 5 hands / 1326 and include = combinations of the first 20 / 1326, each rounded to
        /// three decimals.
        /// </summary>
        public HandRange(int includeHandRank, int excludeHandRank)
            : this(HandRankToRange(includeHandRank), HandRankToRange(excludeHandRank))
        {
        }

        /// <summary>
        /// Copies only the include and exclude fractions; the new object gets the default minimum 0
        /// and maximum 1 whatever hr holds.
        /// </summary>
        public HandRange(HandRange hr)
            : this(hr.IncludeRange, hr.ExcludeRange)
        {
        }

        public double IncludeRange
        {
            get
            {
                return _includeHandRange;
            }
            set
            {
                _includeHandRange = value;
                // Lowering include below exclude drags exclude down with it: include 0.2 while
                // exclude is 0.3 leaves both at 0.2.
                if (_excludeHandRange > _includeHandRange) // Ensure exclude <= include
                    _excludeHandRange = _includeHandRange;
            }
        }

        public double ExcludeRange
        {
            get
            {
                return _excludeHandRange;
            }
            set
            {
                _excludeHandRange = value;
                // The opposite adjustment: raising exclude above include pushes include up, so
                // setting exclude on an undefined range (include -1) makes include equal to
                // exclude.
                if (_excludeHandRange > _includeHandRange) // Ensure exclude <= include
                    _includeHandRange = _excludeHandRange;
            }
        }

        /// <summary>
        /// Percent text such as "25" or "10-25", used both for display and for parsing.
        /// </summary>
        public string StringValue
        {

            get
            {
                string excludeRange = String.Empty;
                // Fractions of 0.1 or more print as whole percents (0.256 → "26"), smaller
                // positive ones keep one decimal (0.05 → "5.0"), and 0 or less prints nothing.
                if (0.1 <= ExcludeRange)
                    excludeRange = String.Format("{0}", (int)Math.Round(ExcludeRange * 100));
                else if (0 < ExcludeRange)
                    excludeRange = String.Format("{0:0.0}", ExcludeRange * 100);

                string includeRange = String.Empty;
                if (0.1 <= IncludeRange)
                    includeRange = String.Format("{0}", (int)Math.Round(IncludeRange * 100));
                else if (0 < IncludeRange)
                    includeRange = String.Format("{0:0.0}", IncludeRange * 100);

                string result = String.Empty;
                // An empty include string makes the whole result empty even when an exclude is
                // set; exclude only appears as a prefix, so exclude 0.1 and include 0.3 give
                // "10-30".
                if (String.Empty != includeRange)
                {
                    if (String.Empty != excludeRange)
                        result = excludeRange + "-" + includeRange;
                    else
                        result = includeRange;
                }
                return result;
            }

            set
            {
                // Splits on '-', so "10-30" is read as exclude 10% then include 30%; any piece
                // after a second '-' is ignored.
                string[] values = value.Split('-');
                if (1 < values.Length)
                {
                    // TryParse overwrites the out variable, so its starting value does not matter;
                    // a piece that fails to parse leaves its fraction unchanged.
                    double holdPercentMin = this.IncludeRange;
                    if (Double.TryParse(values[0], out holdPercentMin))
                        this.ExcludeRange = holdPercentMin / 100;
                
                    // The order matters because each setter adjusts the other value: "40-20" first
                    // sets exclude 0.4, which raises include to 0.4, and then include 0.2 lowers
                    // exclude back to 0.2, leaving both at 0.2.
                    double holdPercentMax = this.IncludeRange;
                    if (Double.TryParse(values[1], out holdPercentMax))
                        this.IncludeRange = holdPercentMax / 100;
                }
                else
                {
                    // A single number sets only include; the existing exclude is kept unless it
                    // now exceeds include, in which case the setter lowers it.
                    double holdPercentMax = this.IncludeRange;
                    if (Double.TryParse(value, out holdPercentMax))
                        this.IncludeRange = holdPercentMax / 100;
                }
            }
        }

        /// <summary>
        /// Converts include to a rank and reads the cumulative table, so an empty or undefined
        /// range yields entry 0, which is 0 combinations.
        /// </summary>
        public int IncludeRangeHandCount
        {
            get
            {
                InitializeCaches();
                return s_handRankToHandCount[this.IncludeRangeHandRank];
            }
        }

        public int ExcludeRangeHandCount
        {
            get
            {
                InitializeCaches();
                return s_handRankToHandCount[this.ExcludeRangeHandRank];
            }
        }

        /// <summary>
        /// Fractions at or below 0 give 0 and those at or above 1 give 169 without a table lookup;
        /// otherwise the fraction is truncated to thousandths, e.g. 0.2567 → index 256, and the
        /// cached rank for that index is returned.
        /// </summary>
        public int IncludeRangeHandRank
        {
            get
            {
                if (0 >= this.IncludeRange)
                    return 0;
                else if (1.0 <= this.IncludeRange)
                    return 169;

                InitializeCaches();
                int index = (int)(this.IncludeRange * 1000.0);
                return s_rangeToHandRank[(999 < index) ? 999 : index];
            }
        }

        /// <summary>
        /// Mirrors IncludeRangeHandRank for the exclude edge; ranks above this value, up to the
        /// include rank, are the hands in the range.
        /// </summary>
        public int ExcludeRangeHandRank
        {
            get
            {
                if (0 >= this.ExcludeRange)
                    return 0;
                else if (1.0 <= this.ExcludeRange)
                    return 169;

                InitializeCaches();
                int index = (int)(this.ExcludeRange * 1000.0);
                return s_rangeToHandRank[(999 < index) ? 999 : index];
            }
        }

        /// <summary>
        /// Stored as given; changing it affects neither include nor exclude.
        /// </summary>
        public double MinimumHandRange
        {
            get
            {
                return _minimumIncludeHandRange;
            }
            set
            {
                _minimumIncludeHandRange = value;
            }
        }

        public double MaximumHandRange
        {
            get
            {
                return _maximumHandRange;
            }
            set
            {
                _maximumHandRange = value;
            }
        }

        /// <summary>
        /// There is no special case for 0 here, so a minimum of 0 reads table entry 0, which holds
        /// rank 1 once the cache is filled.
        /// </summary>
        public int MinimumHandRangeHandRank
        {
            get
            {
                InitializeCaches();
                int index = (int)(this.MinimumHandRange * 1000.0);
                return s_rangeToHandRank[(999 < index) ? 999 : index];
            }
        }

        /// <summary>
        /// A maximum of 1.0 gives index 1000, which the clamp turns into the last entry, 999.
        /// </summary>
        public int MaximumHandRangeHandRank
        {
            get
            {
                InitializeCaches();
                int index = (int)(this.MaximumHandRange * 1000.0);
                return s_rangeToHandRank[(999 < index) ? 999 : index];
            }
        }

        // Does not compare min and max ranges
        public bool IsEqualTo(HandRange hr)
        {
            // A null argument counts as unequal; otherwise both fractions are compared with
            // MathUtil.ValuesAreEqual rather than ==.
            if (null == hr)
                return false;
            else
                return
                    MathUtil.ValuesAreEqual(this.IncludeRange, hr.IncludeRange) &&
                    MathUtil.ValuesAreEqual(this.ExcludeRange, hr.ExcludeRange);
        }

        // Reset their hand range to Undefined.
        public void Clear()
        {
            // The minimum and maximum bounds are left as they are.
            _includeHandRange = UNDEFINED;
            _excludeHandRange = 0.0;
        }

        /// <summary>
        /// Divides by 1326, the number of two-card combinations in a 52-card deck, and rounds to
        /// three decimals: 6 → 0.004525 → 0.005.
        /// </summary>
        private static double HandCountToRange(int handCount)
        {
            return Math.Round(handCount / 1326.0, 3);
        }

        /// <summary>
        /// handRank counts ranked hands from the top, 0 meaning none; a value outside
        /// 0..hands.Count makes the array index throw.
        /// </summary>
        public static double HandRankToRange(int handRank)
        {
            InitializeCaches();
            return HandCountToRange(s_handRankToHandCount[handRank]);
        }

        private static void InitializeCaches()
        {
            // The hand list is read on every call, even when both tables already exist.
            List<string> hands = HandRankingManager.Instance.CurrentHandRanking.Hands;
            // Walks the ranking once, adding up each hand's combinations; whenever the running
            // total reaches a new thousandth of 1326, the slots up to it get the current 0-based
            // hand position, with position 0 stored as 1. If the first hand has 6 combinations,
            // targetJ = floor(6000 / 1326) = 4 and slots 0–3 get 1; a next hand of 4 combinations
            // lifts the total to 10 and targetJ to 7, and slots 4–6 also get 1.
            if (null == s_rangeToHandRank)
            {
                s_rangeToHandRank = new int[1000]; // 0.001 resolution
                int count = 0;
                int i = 0;
                int j = 0;
                foreach (string hand in hands)
                {
                    count += DeckUtil.GetHandCount(hand);
                    int targetJ = (int)((1000.0 * count) / 1326.0);
                    // j carries over between hands, so each slot is written at most once, by the
                    // first hand whose running total passes it.
                    for (; j < targetJ && j < 1000; ++j)
                        s_rangeToHandRank[j] = (0 == i) ? 1 : i;
                    i++;
                }
            }

            if (null == s_handRankToHandCount)
            {
                // Entry i is the combined count of hands[0..i-1]; the extra leading slot lets a
                // rank of 0 read a count of 0.
                s_handRankToHandCount = new int[hands.Count + 1];
                int count = 0;
                int i = 0;
                while (i <= hands.Count)
                {
                    if (0 < i)
                        count += DeckUtil.GetHandCount(hands[i-1]);
                    s_handRankToHandCount[i] = count;
                    ++i;
                }
            }
        }

        /// <summary>
        /// Returns the share of the 1225 two-card combinations left after the two missingCards are
        /// taken out of the deck that fall in the ranks after ExcludeRangeHandRank up to
        /// IncludeRangeHandRank. Include at or below 0 or at or above 1 short-cuts to 0 or 1, and
        /// an empty missingCards skips card removal and returns IncludeRange unchanged.
        /// </summary>
        public double ComputeHoldRange(string missingCards)
        {
            if (0 >= this.IncludeRange)
                return 0; // force fold
            else if (1.0 <= this.IncludeRange)
                return 1; // force hold

            // Percent included at least one of missing hand by chance
            if (String.Empty == missingCards)
                return this.IncludeRange;
            else
            {
                int factoredCount = 0;
                // Normalizing first matters because the branches below compare missingCards[0] and
                // missingCards[1] by position against the two rank characters of each ranked hand.
                missingCards = DeckUtil.NormalizeHand(missingCards);
                List<string> sortedHands = HandRankingManager.Instance.CurrentHandRanking.Hands;
                // Each branch adds up, for every hand in the range, the combinations still
                // possible once the two missing cards are gone; the hand type of missingCards
                // selects which set of counts applies.
                switch (DeckUtil.GetHandType(missingCards))
                {
                    // A missing pair removes two cards of one rank: a pair of that rank keeps 1 of
                    // its 6 combinations, a suited hand with that rank 2 of 4, and an offsuit one
                    // 6 of 12 (2 remaining cards of that rank × 4 of the other, minus 2 same-suit
                    // matches).
                    case DeckUtil.HandType.pocket:
                        for (int hr = this.ExcludeRangeHandRank + 1; hr <= this.IncludeRangeHandRank; ++hr)
                        {
                            string hand = sortedHands[hr - 1];
                            switch (DeckUtil.GetHandType(hand))
                            {
                                case DeckUtil.HandType.pocket:
                                    factoredCount += (missingCards[0] == hand[0]) ? 1 : 6;
                                    break;
                                case DeckUtil.HandType.suited:
                                    factoredCount += (missingCards[0] == hand[0] || missingCards[0] == hand[1]) ? 2 : 4;
                                    break;
                                case DeckUtil.HandType.offsuit:
                                    factoredCount += (missingCards[0] == hand[0] || missingCards[0] == hand[1]) ? 6 : 12;
                                    break;
                            }
                        }
                        break;

                    // A missing suited hand removes one suit of both ranks: pairs of either rank
                    // keep 3 of 6, suited hands sharing a rank keep 3 of 4, and offsuit hands keep
                    // 6 of 12 when both ranks match (3 × 3 minus 3 same-suit) or 9 when one does
                    // (3 × 4 minus 3).
                    case DeckUtil.HandType.suited:
                        for (int hr = this.ExcludeRangeHandRank + 1; hr <= this.IncludeRangeHandRank; ++hr)
                        {
                            string hand = HandRankingManager.Instance.CurrentHandRanking.Hands[hr - 1];
                            switch (DeckUtil.GetHandType(hand))
                            {
                                case DeckUtil.HandType.pocket:
                                    factoredCount += (missingCards[0] == hand[0] || missingCards[1] == hand[0]) ? 3 : 6;
                                    break;
                                case DeckUtil.HandType.suited:
                                    factoredCount += (missingCards[0] == hand[0] || missingCards[0] == hand[1] || missingCards[1] == hand[0] || missingCards[1] == hand[1]) ? 3 : 4;
                                    break;
                                case DeckUtil.HandType.offsuit:
                                    if (missingCards[0] == hand[0])
                                        factoredCount += (missingCards[1] == hand[1]) ? 6 : 9;
                                    else if (missingCards[0] == hand[1])
                                        factoredCount += (missingCards[1] == hand[0]) ? 6 : 9;
                                    else
                                        factoredCount += (missingCards[1] == hand[0] || missingCards[1] == hand[1]) ? 9 : 12;
                                    break;
                            }
                        }
                        break;

                    // A missing offsuit hand removes two different suits: the same suited hand
                    // keeps 2 of 4 (only the two untouched suits), suited hands sharing one rank
                    // keep 3, the same offsuit hand keeps 7 (3 × 3 minus the 2 suits both ranks
                    // still share), and offsuit hands sharing one rank keep 9.
                    case DeckUtil.HandType.offsuit:
                        for (int hr = this.ExcludeRangeHandRank + 1; hr <= this.IncludeRangeHandRank; ++hr)
                        {
                            string hand = HandRankingManager.Instance.CurrentHandRanking.Hands[hr - 1];
                            switch (DeckUtil.GetHandType(hand))
                            {
                                case DeckUtil.HandType.pocket:
                                    factoredCount += (missingCards[0] == hand[0] || missingCards[1] == hand[0]) ? 3 : 6;
                                    break;
                                case DeckUtil.HandType.suited:
                                    if (missingCards[0] == hand[0])
                                        factoredCount += (missingCards[1] == hand[1] ) ? 2 : 3;
                                    else if (missingCards[0] == hand[1] || missingCards[1] == hand[0] || missingCards[1] == hand[1])
                                        factoredCount += 3;
                                    else
                                        factoredCount += 4;
                                    break;
                                case DeckUtil.HandType.offsuit:
                                    if (missingCards[0] == hand[0])
                                        factoredCount += (missingCards[1] == hand[1]) ? 7 : 9;
                                    else if (missingCards[0] == hand[1] || missingCards[1] == hand[0] || missingCards[1] == hand[1])
                                        factoredCount += 9;
                                    else
                                        factoredCount += 12;
                                    break;
                            }
                        }
                        break;
                }

                // Divides by 1225 = 50 × 49 / 2 and clamps to 0..1, so 245 surviving combinations
                // give 0.2.
                double result = factoredCount / 1225.0;
                if (0 > result)
                    result = 0;
                else if (1 < result)
                    result = 1;
                //Percent included at least one of missing hand by chance
                return result;
            }
        }

        /// <summary>
        /// Returns a short description of the hands in terms of percent, e.g. 75+, 75-70, etc.
        /// </summary>
        public string ShortDescription
        {
            get
            {
                // With no exclude the text is the open form, such as "25+", and otherwise "10-25";
                // the 0.# format drops a trailing zero, so 0.125 prints as "12.5" and 0.25 as
                // "25".
                string result = String.Empty;
                if (0 >= _excludeHandRange)
                    result = String.Format("{0:0.#}+", _includeHandRange * 100.0);
                else
                    result = String.Format("{0:0.#}-{1:0.#}", _excludeHandRange * 100.0, _includeHandRange * 100.0);

                return result;
            }
        }

        /// <summary>
        /// Cuts at the first comma found from maxLength - 4 onward and adds "...", so the result
        /// can run past maxLength by part of an entry plus the dots; when no comma follows, the
        /// full text is returned. Whenever a cut is attempted, maxLength must be at least 4, since
        /// String.IndexOf rejects a negative start index.
        /// </summary>
        public static string GetLongDescription(bool[,] mask, int maxLength)
        {
            string result = GetLongDescription(mask);
            if (maxLength < result.Length)
            {
                int commaIndex = result.IndexOf(',', maxLength-4);
                if (0 < commaIndex)
                    return result.Substring(0, commaIndex) + "...";
            }
            return result;
        }

        /// <summary>
        /// mask is a square grid of DeckUtil rank indices: the diagonal holds pairs, cells with row
        /// &lt; column hold suited hands and cells below the diagonal hold offsuit hands, as
        /// LongDescription fills them. A grid that is all true or all false becomes "All" or
        /// "None"; otherwise the pairs come first, and each row index then adds its suited and
        /// offsuit runs.
        /// </summary>
        public static string GetLongDescription(bool[,] mask)
        {
            // Check for All or None
            bool checkValue = mask[0,0];
            bool consistent = true;
            foreach (bool item in mask)
            {
                if (item != checkValue)
                {
                    consistent = false;
                    break;
                }
            }
            if (consistent)
            {
                if (checkValue)
                    return "All";
                else
                    return "None";
            }

            // Generate description
            StringBuilder sb = new StringBuilder(GetPairsDescription(mask));
            for (int rowIndex = 0; rowIndex < DeckUtil.RANKS.Length; ++rowIndex)
            {
                string suited = GetSuitedDescription(mask, rowIndex);
                string unsuited = GetUnsuitedDescription(mask, rowIndex);
                if (0 < suited.Length)
                {
                    if (0 < unsuited.Length)
                    {
                        // Check if suited is subset of unsuited, i.e. append suits
                        bool appendSuits = true;
                        int suitedIndex = 0;
                        // Walks unsuited while skipping the 's' characters in suited; if every
                        // character of unsuited matches in order, as unsuited "XY+" does against
                        // suited "XYs+", only the unsuited text is written, and it then stands for
                        // both.
                        for (int index = 0; index < unsuited.Length; ++index)
                        {
                            // Running out of suited text before unsuited ends means the two
                            // differ, so both are written.
                            if (suitedIndex >= suited.Length)
                            {
                                appendSuits = false;
                                break;
                            }

                            if ('s' == suited[suitedIndex])
                                ++suitedIndex;

                            if (suitedIndex >= suited.Length)
                            {
                                appendSuits = false;
                                break;
                            }

                            if (unsuited[index] != suited[suitedIndex])
                            {
                                appendSuits = false;
                                break;
                            }
                            ++suitedIndex;
                        }

                        if (appendSuits)
                            sb.Append(String.Format(",{0}", unsuited));
                        else
                        {
                            sb.Append(String.Format(",{0}", unsuited));
                            sb.Append(String.Format(",{0}", suited));
                        }
                    }
                    else
                        sb.Append(String.Format(",{0}", suited));
                }
                else if (0 < unsuited.Length)
                    sb.Append(String.Format(",{0}", unsuited));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Scans the diagonal from the highest index down to 0, opening a run at the first pair
        /// present and closing it at the next one absent; a closed run of one index prints as a
        /// single pair, and a longer one as top-bottom. With Rn meaning RANKS[n], pairs at indices
        /// 5, 4 and 3 give "R5R5-R3R3", and a run still open at index 0 gets a trailing "+" unless
        /// it starts at index 0 itself.
        /// </summary>
        private static string GetPairsDescription(bool[,] mask)
        {
            StringBuilder sbPairs = new StringBuilder();
            int rangeTopIndex = -1;
            for (int rowIndex = DeckUtil.RANKS.Length - 1; rowIndex >= 0; --rowIndex)
            {
                if (0 > rangeTopIndex)
                {
                    if (mask[rowIndex, rowIndex])
                        rangeTopIndex = rowIndex;
                }
                else if (!mask[rowIndex, rowIndex])
                {
                    if (0 < sbPairs.Length)
                        sbPairs.Append(",");

                    if (rangeTopIndex == (rowIndex + 1))
                        sbPairs.Append(String.Format("{0}{0}", DeckUtil.RANKS[rangeTopIndex]));
                    else
                        sbPairs.Append(String.Format("{0}{0}-{1}{1}", DeckUtil.RANKS[rangeTopIndex], DeckUtil.RANKS[rowIndex + 1]));
                    rangeTopIndex = -1;
                }
            }

            // Complete final range, if needed
            if (0 <= rangeTopIndex)
            {
                if (0 < sbPairs.Length)
                    sbPairs.Append(",");
                sbPairs.Append(String.Format("{0}{0}", DeckUtil.RANKS[rangeTopIndex]));
                if (0 < rangeTopIndex)
                    sbPairs.Append("+");
            }
            return sbPairs.ToString();
        }

        /// <summary>
        /// Reads column columnIndex below the diagonal, i.e. offsuit hands whose first rank is
        /// RANKS[columnIndex], scanning from the highest row toward the diagonal. A run still open
        /// at columnIndex + 1 is written as the first rank plus the top rank, with "+" when it
        /// covers more than one hand; with columnIndex 0 and rows 3, 2 and 1 set, the text is
        /// R0R3+.
        /// </summary>
        private static string GetUnsuitedDescription(bool[,] mask, int columnIndex)
        {
            StringBuilder sbUnsuited = new StringBuilder();
            int rangeTopIndex = -1;
            for (int rowIndex = DeckUtil.RANKS.Length - 1; rowIndex > columnIndex; --rowIndex)
            {
                if (0 > rangeTopIndex)
                {
                    if (mask[rowIndex, columnIndex])
                        rangeTopIndex = rowIndex;
                }
                else if (!mask[rowIndex, columnIndex])
                {
                    if (0 < sbUnsuited.Length)
                        sbUnsuited.Append(",");

                    if (rangeTopIndex == (rowIndex + 1))
                        sbUnsuited.Append(String.Format("{0}{1}", DeckUtil.RANKS[columnIndex], DeckUtil.RANKS[rangeTopIndex]));
                    else
                        sbUnsuited.Append(String.Format("{0}{1}-{0}{2}", DeckUtil.RANKS[columnIndex], DeckUtil.RANKS[rangeTopIndex], DeckUtil.RANKS[rowIndex + 1]));
                    rangeTopIndex = -1;
                }
            }

            // Complete final range, if needed
            if (0 < rangeTopIndex)
            {
                if (0 < sbUnsuited.Length)
                    sbUnsuited.Append(",");
                sbUnsuited.Append(String.Format("{0}{1}", DeckUtil.RANKS[columnIndex], DeckUtil.RANKS[rangeTopIndex]));
                if (columnIndex < rangeTopIndex - 1)
                    sbUnsuited.Append("+");
            }

            return sbUnsuited.ToString();
        }

        /// <summary>
        /// Applies the same run compression along row rowIndex above the diagonal for suited hands,
        /// adding an 's' to each; rowIndex 2 with columns 4 and 3 set gives R2R4s+, and with only
        /// column 3 set gives R2R3s.
        /// </summary>
        private static string GetSuitedDescription(bool[,] mask, int rowIndex)
        {
            StringBuilder sbSuited = new StringBuilder();
            int rangeTopIndex = -1;
            for (int columnIndex = DeckUtil.RANKS.Length - 1; columnIndex > rowIndex; --columnIndex)
            {
                if (0 > rangeTopIndex)
                {
                    if (mask[rowIndex, columnIndex])
                        rangeTopIndex = columnIndex;
                }
                else if (!mask[rowIndex, columnIndex])
                {
                    if (0 < sbSuited.Length)
                        sbSuited.Append(",");

                    if (rangeTopIndex == (columnIndex + 1))
                        sbSuited.Append(String.Format("{0}{1}s", DeckUtil.RANKS[rowIndex], DeckUtil.RANKS[rangeTopIndex]));
                    else
                        sbSuited.Append(String.Format("{0}{1}s-{0}{2}s", DeckUtil.RANKS[rowIndex], DeckUtil.RANKS[rangeTopIndex], DeckUtil.RANKS[columnIndex + 1]));
                    rangeTopIndex = -1;
                }
            }

            // Complete final range, if needed
            if (0 < rangeTopIndex)
            {
                if (0 < sbSuited.Length)
                    sbSuited.Append(",");
                sbSuited.Append(String.Format("{0}{1}s", DeckUtil.RANKS[rowIndex], DeckUtil.RANKS[rangeTopIndex]));
                if (rowIndex < rangeTopIndex - 1)
                    sbSuited.Append("+");
            }

            return sbSuited.ToString();
        }



        /// <summary>
        /// Marks each hand ranked after ExcludeRangeHandRank up to IncludeRangeHandRank in a rank
        /// grid and passes the grid to GetLongDescription; an include rank below 1 gives "No
        /// hands", and 169 or more with no exclude gives "All hands", without building the grid.
        /// </summary>
        public string LongDescription
        {
            get
            {
                int includeHandRank = this.IncludeRangeHandRank;
                int excludeHandRank = this.ExcludeRangeHandRank;

                if (1 > includeHandRank)
                    return "No hands";
                else if (169 <= includeHandRank && 0 >= excludeHandRank)
                    return "All hands";


                bool[,] mask = new bool[DeckUtil.RANKS.Length, DeckUtil.RANKS.Length];

                for (int handRank = (excludeHandRank + 1); handRank <= includeHandRank; ++handRank)
                {
                    string hand = HandRankingManager.Instance.CurrentHandRanking.Hands[handRank-1];
                    // Hand strings are read as two rank characters and an optional 's': equal
                    // ranks go on the diagonal, suited hands at [first, second] and the rest at
                    // [second, first], matching the orientation GetSuitedDescription and
                    // GetUnsuitedDescription read.
                    int index1 = DeckUtil.RankToIndex(hand[0]);
                    if (hand[0] == hand[1])
                        mask[index1, index1] = true;
                    else
                    {
                        int index2;
                        if (2 < hand.Length && 's' == hand[2])
                        {
                            index2 = DeckUtil.RankToIndex(hand[1]);
                            mask[index1, index2] = true;
                        }
                        else
                        {
                            index2 = DeckUtil.RankToIndex(hand[1]);
                            mask[index2, index1] = true;
                        }
                    }
                }
                return GetLongDescription(mask);
            }
        }

        /// <summary>
        /// Returns a description in terms of the current hand ranking order, e.g. 75%-70%, etc.
        /// </summary>
        public string DescriptionOld
        {
            // Builds a compact description from per-rank summaries rather than a full grid: for
            // each first-card rank index it records, in ranking order, the last and the first
            // second-card index seen for suited and for offsuit hands, plus the last and first
            // pair indices.
            get
            {
                int includeHandRank = this.IncludeRangeHandRank;
                int excludeHandRank = this.ExcludeRangeHandRank;

                if (1 > includeHandRank)
                    return "No hands";
                else if (169 <= includeHandRank && 0 >= excludeHandRank)
                    return "All hands";

                int indexOfHighestPair = -1;
                int indexOfLowestPair = 0;
                int[] maxSuitedRanks = new int[DeckUtil.RANKS.Length];
                int[] minSuitedRanks = new int[DeckUtil.RANKS.Length];
                int[] maxOffsuitRanks = new int[DeckUtil.RANKS.Length];
                int[] minOffsuitRanks = new int[DeckUtil.RANKS.Length];

                for (int rankIndex = 0; rankIndex < DeckUtil.RANKS.Length; ++rankIndex)
                {
                    maxSuitedRanks[rankIndex] = maxOffsuitRanks[rankIndex] = 0;
                    // The minimum arrays start at RANKS.Length - rankIndex - 2 rather than 0, and
                    // when the text is built a minimum equal to RANKS.Length selects the "+" form.
                    minSuitedRanks[rankIndex] = minOffsuitRanks[rankIndex] = DeckUtil.RANKS.Length - rankIndex - 2;
                }

                for (int handRank = excludeHandRank + 1; handRank <= includeHandRank; ++handRank)
                {
                    string hand = HandRankingManager.Instance.CurrentHandRanking.Hands[handRank-1];
                    int index1 = DeckUtil.RankToIndex(hand[0]);
                    if (hand[0] == hand[1])
                    {
                        indexOfHighestPair = index1;
                        if (0 == indexOfLowestPair)
                            indexOfLowestPair = index1;
                    }
                    else
                    {
                        int index2;
                        if (2 < hand.Length && 's' == hand[2])
                        {
                            index2 = DeckUtil.RankToIndex(hand[1]);
                            maxSuitedRanks[index1] = index2;
                            if (0 == minSuitedRanks[index1])
                                minSuitedRanks[index1] = index2;
                        }
                        else
                        {
                            index2 = DeckUtil.RankToIndex(hand[1]);
                            maxOffsuitRanks[index1] = index2;
                            if (0 == minOffsuitRanks[index1])
                                minOffsuitRanks[index1] = index2;
                        }
                    }
                }

                StringBuilder sbRange = new StringBuilder();
                if (0 <= indexOfHighestPair)
                {
                    // While indexOfLowestPair is still 0 the open "+" form is used; otherwise the
                    // pair run is written from the last pair seen to the first.
                    if (0 == indexOfLowestPair)
                        sbRange.Append(String.Format("{0}{0}+", DeckUtil.RANKS[indexOfHighestPair]));
                    else
                        sbRange.Append(String.Format("{0}{0}-{1}{1}", DeckUtil.RANKS[indexOfHighestPair], DeckUtil.RANKS[indexOfLowestPair]));
                }
                // Output stops at the first rank index whose suited maximum is still 0, and a rank
                // whose suited and offsuit maxima equal each other and the next rank's is skipped.
                for (int rankIndex = 0; rankIndex < DeckUtil.RANKS.Length; ++rankIndex)
                {
                    if (0 == maxSuitedRanks[rankIndex])
                        break;
                    else if (rankIndex < (DeckUtil.RANKS.Length - 1) &&
                        maxSuitedRanks[rankIndex] == maxOffsuitRanks[rankIndex] && maxSuitedRanks[rankIndex] == maxSuitedRanks[rankIndex + 1] &&
                        maxOffsuitRanks[rankIndex] == maxOffsuitRanks[rankIndex + 1])
                    {
                        continue;
                    }

                    if (0 <= maxOffsuitRanks[rankIndex])
                    {
                        if ((DeckUtil.RANKS.Length) == minOffsuitRanks[rankIndex])
                            sbRange.Append(String.Format(",{0}{1}+", DeckUtil.RANKS[rankIndex], DeckUtil.RANKS[maxOffsuitRanks[rankIndex]]));
                        else
                            sbRange.Append(String.Format(",{0}{1}-{0}{2}", DeckUtil.RANKS[rankIndex], DeckUtil.RANKS[maxOffsuitRanks[rankIndex]], DeckUtil.RANKS[minOffsuitRanks[rankIndex]]));
                    }

                    // The suited run is written separately only when its maximum differs from the
                    // offsuit one.
                    if (maxSuitedRanks[rankIndex] != maxOffsuitRanks[rankIndex])
                    {
                        if ((DeckUtil.RANKS.Length) == minSuitedRanks[rankIndex])
                            sbRange.Append(String.Format(",{0}{1}s+", DeckUtil.RANKS[rankIndex], DeckUtil.RANKS[maxSuitedRanks[rankIndex]]));
                        else
                            sbRange.Append(String.Format(",{0}{1}s-{0}{2}s", DeckUtil.RANKS[rankIndex], DeckUtil.RANKS[maxSuitedRanks[rankIndex]], DeckUtil.RANKS[minSuitedRanks[rankIndex]]));
                    }
                }
                return sbRange.ToString();
            }
        }

        /// <summary>
        /// Lists only the parts that differ from the defaults: exc when above 0, min when above 0
        /// and max when below 1. Include 0.3 and max 0.8, with the rest at their defaults, give
        /// "inc=0.3, max=0.8", and any negative include gives "Undefined".
        /// </summary>
        public override string ToString()
        {
            string result = String.Empty;
            if (0 > _includeHandRange)
                result = "Undefined";
            else if (0 >= _excludeHandRange)
            {
                if (0 >= _minimumIncludeHandRange)
                {
                    if (1.0 <= _maximumHandRange)
                        result = String.Format("inc={0}", _includeHandRange);
                    else
                        result = String.Format("inc={0}, max={1}", _includeHandRange, _maximumHandRange);
                }
                else if (1.0 <= _maximumHandRange)
                    result = String.Format("inc={0}, min={1}", _includeHandRange, _minimumIncludeHandRange);
                else
                    result = String.Format("inc={0}, min={1}, max={2}", _includeHandRange, _minimumIncludeHandRange, _maximumHandRange);
            }
            else if (0 >= _minimumIncludeHandRange)
            {
                if (1.0 <= _maximumHandRange)
                    result = String.Format("inc={0}, exc={1}", _includeHandRange, _excludeHandRange);
                else
                    result = String.Format("inc={0}, exc={1}, max={2}", _includeHandRange, _excludeHandRange, _maximumHandRange);
            }
            else if (1.0 <= _maximumHandRange)
                result = String.Format("inc={0}, exc={1}, min={2}", _includeHandRange, _excludeHandRange, _minimumIncludeHandRange);
            else
                result = String.Format("inc={0}, exc={1}, min={2}, max={3}", _includeHandRange, _excludeHandRange, _minimumIncludeHandRange, _maximumHandRange);

            return result;
        }
    }
}
