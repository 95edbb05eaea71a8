/*
 * Keeps one shared hand ranking and builds it on first request from the HandEquity resource.
 * LoadEquities turns the raw table into pairwise equities, and HandRanking then orders the classes
 * and sums them. Both the manager and the ranking are created lazily and kept for the rest of the
 * run.
 */
using System;
using log4net;

namespace BradeBex.Poker
{
    /// <summary>
    /// Holds the hand ranking in use, built from the HandEquity resource.
    /// </summary>
    public class HandRankingManager
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(HandRankingManager));
        private static HandRankingManager _instance = null;

        private HandRanking _currentHandRanking = null;

        public static HandRankingManager Instance
        {
            get
            {
                if (null == _instance)
                    _instance = new HandRankingManager();
                return _instance;
            }
        }

        public HandRanking CurrentHandRanking
        {
            get
            {
                // The ranking is built once, on the first read. Every later read returns the same
                // object, so the resource is decoded only once.
                if (null == _currentHandRanking)
                    _currentHandRanking = new HandRanking(LoadEquities(Properties.Resources.HandEquity));
                return _currentHandRanking;
            }
        }

        /// <summary>
        /// Reads 169 x 169 little-endian ushort equities (hand by hole-card id, then opponent).
        /// </summary>
        private static double[,] LoadEquities(byte[] data)
        {
            const int CLASS_COUNT = 169;
            double[,] equities = new double[CLASS_COUNT, CLASS_COUNT];
            for (int i = 0; i < CLASS_COUNT; i++)
            {
                for (int j = 0; j < CLASS_COUNT; j++)
                {
                    // Entry (i, j) sits at byte 2 * (i * 169 + j), so the resource needs at least
                    // 57122 bytes; a shorter one makes BitConverter throw.
                    double value = BitConverter.ToUInt16(data, 2 * (i * CLASS_COUNT + j));
                    double reverse = BitConverter.ToUInt16(data, 2 * (j * CLASS_COUNT + i));
                    // Normalising by both directions makes equities[i, j] + equities[j, i] equal
                    // 1; for example, value 30000 and reverse 10000 give 0.75. When both are 0 the
                    // pair gets 0.5 instead of dividing by zero.
                    equities[i, j] = (0 < value + reverse) ? value / (value + reverse) : 0.5;
                }
            }
            log.DebugFormat("Loaded {0} hand equities", CLASS_COUNT * CLASS_COUNT);
            return equities;
        }
    }
}
