using System;
using System.Collections.Generic;

namespace BradeBex.OpponentModel
{
    /// <summary>
    /// Learns from played hands how often players go on in each situation (open or call, by
    /// effective stack in whole big blinds and players left to act) and estimates ranges from
    /// those frequencies.
    /// </summary>
    public class EmpiricalOpponentModel : IOpponentModel
    {
        private static EmpiricalOpponentModel _instance = null;

        /// <summary>
        /// Per situation: the times seen and the times the player went on.
        /// </summary>
        private Dictionary<string, int[]> _counts = new Dictionary<string, int[]>();

        public static EmpiricalOpponentModel Instance
        {
            get
            {
                if (null == _instance)
                    _instance = new EmpiricalOpponentModel();
                return _instance;
            }
        }

        public string Name
        {
            get { return "Empirical"; }
        }

        /// <summary>
        /// Records the decision of each player of a played hand, whose FirstBet is what it put
        /// in (0 for a fold). Only the bets of earlier players make the situation.
        /// </summary>
        public void AddGame(IGame game)
        {
            EOMGame seen = new EOMGame(game.ID, game.SmallBlind, game.BigBlind, game.Ante, game.HeroIndex);
            foreach (IPlayer player in game.IPlayers)
                seen.IPlayers.Add(new EOMPlayer(seen, player.Name, player.Stack, 0, 0, string.Empty));

            for (int i = 0; i < game.IPlayers.Count; i++)
            {
                string key = GetSituation(seen, i);
                int[] counts;
                if (!_counts.TryGetValue(key, out counts))
                    _counts[key] = counts = new int[2];
                counts[0]++;
                if (game.BigBlind < game.IPlayers[i].FirstBet)
                    counts[1]++;
                seen.IPlayers[i].FirstBet = game.IPlayers[i].FirstBet;
            }
        }

        /// <summary>
        /// The share of the times seen that players went on in this situation; 0 when never seen.
        /// </summary>
        public double EstimateIncludeHandRange(IGame game, int playerIndex)
        {
            int[] counts;
            if (!_counts.TryGetValue(GetSituation(game, playerIndex), out counts))
                return 0.0;
            return (double)counts[1] / counts[0];
        }

        private static string GetSituation(IGame game, int playerIndex)
        {
            int bigBlind = Math.Max(1, game.BigBlind);
            bool call = AverageOpponentModel.GetAmountToCall(game, playerIndex) > bigBlind;
            return string.Format("{0}:{1}:{2}", call ? "call" : "open", AverageOpponentModel.GetEffectiveStack(game, playerIndex) / bigBlind,
                AverageOpponentModel.GetPlayersLeft(game, playerIndex));
        }
    }
}
