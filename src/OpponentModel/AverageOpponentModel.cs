using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using log4net;

namespace BradeBex.OpponentModel
{
    /// <summary>
    /// How an average opponent plays push or fold: tables of the percent of hands it open pushes
    /// and calls a push with, by effective stack in big blinds and players left to act behind it.
    /// </summary>
    public class AverageOpponentModel : IOpponentModel
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(AverageOpponentModel));

        public const string NAME = "Average";
        private const string SECTION_Open = "open";
        private const string SECTION_Call = "call";

        /// <summary>
        /// Per section: the players-left columns, then the rows of stack and percents.
        /// </summary>
        private Dictionary<string, int[]> _columns = new Dictionary<string, int[]>();
        private Dictionary<string, List<double[]>> _rows = new Dictionary<string, List<double[]>>();

        /// <summary>
        /// Reads the tables: "#" starts a comment, a line starting with a word starts a section
        /// and names its columns, the other lines hold a stack and one percent per column.
        /// </summary>
        public AverageOpponentModel(string data)
        {
            string section = null;
            using (StringReader reader = new StringReader(data))
            {
                for (string line = reader.ReadLine(); null != line; line = reader.ReadLine())
                {
                    string[] items = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (0 == items.Length || items[0].StartsWith("#"))
                        continue;

                    double[] values = new double[items.Length];
                    if (!double.TryParse(items[0], NumberStyles.Float, CultureInfo.InvariantCulture, out values[0]))
                    {
                        section = items[0];
                        _columns[section] = Array.ConvertAll(items, delegate(string item) { return int.TryParse(item, out int n) ? n : 0; });
                        _rows[section] = new List<double[]>();
                        continue;
                    }
                    for (int i = 1; i < items.Length; i++)
                        values[i] = double.Parse(items[i], CultureInfo.InvariantCulture);
                    _rows[section].Add(values);
                }
            }
            log.DebugFormat("Average opponent model read, {0} open and {1} call rows", _rows[SECTION_Open].Count, _rows[SECTION_Call].Count);
        }

        public string Name
        {
            get { return NAME; }
        }

        public double EstimateIncludeHandRange(IGame game, int playerIndex)
        {
            double amountToCall = GetAmountToCall(game, playerIndex);
            double bigBlind = Math.Max(1, game.BigBlind);
            string section = (amountToCall > bigBlind) ? SECTION_Call : SECTION_Open;
            return 0.01 * Lookup(section, GetEffectiveStack(game, playerIndex) / bigBlind, GetPlayersLeft(game, playerIndex));
        }

        /// <summary>
        /// The largest amount any other player has put in.
        /// </summary>
        public static int GetAmountToCall(IGame game, int playerIndex)
        {
            int amount = 0;
            for (int i = 0; i < game.IPlayers.Count; i++)
            {
                if (i != playerIndex && amount < game.IPlayers[i].FirstBet)
                    amount = game.IPlayers[i].FirstBet;
            }
            return amount;
        }

        /// <summary>
        /// What the player can lose: facing a bet, at most that bet; first in, at most the biggest
        /// stack left to act.
        /// </summary>
        public static int GetEffectiveStack(IGame game, int playerIndex)
        {
            IList<IPlayer> players = game.IPlayers;
            int other = GetAmountToCall(game, playerIndex);
            if (other <= game.BigBlind)
            {
                for (int i = playerIndex + 1; i < players.Count; i++)
                    other = Math.Max(other, players[i].Stack);
            }
            return Math.Min(players[playerIndex].Stack, other);
        }

        public static int GetPlayersLeft(IGame game, int playerIndex)
        {
            return game.IPlayers.Count - 1 - playerIndex;
        }

        private double Lookup(string section, double stackInBigBlinds, int playersLeft)
        {
            int[] columns = _columns[section];
            int column = columns.Length - 1;
            while (1 < column && columns[column] > playersLeft)
                --column;

            List<double[]> rows = _rows[section];
            if (stackInBigBlinds <= rows[0][0])
                return rows[0][column];
            for (int i = 1; i < rows.Count; i++)
            {
                double[] low = rows[i - 1], high = rows[i];
                if (stackInBigBlinds <= high[0])
                    return low[column] + (high[column] - low[column]) * (stackInBigBlinds - low[0]) / (high[0] - low[0]);
            }
            return rows[rows.Count - 1][column];
        }
    }
}
