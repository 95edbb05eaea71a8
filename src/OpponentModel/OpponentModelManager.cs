/*
 * Keeps the opponent models in a lazily created singleton, registered by name in a dictionary and,
 * in order of registration, in a name list. The constructor registers only the Average model, read
 * from the AverageOpponentModel resource. DefaultOpponentModel picks the model named in the
 * analysis options and falls back to Average, which must therefore stay registered.
 */
using System;
using System.Collections.Generic;
using log4net;
using BradeBex.Poker;

namespace BradeBex.OpponentModel
{
    /// <summary>
    /// The opponent models by name. The default model is the one the analysis options name, the
    /// Average model when that name is unknown.
    /// </summary>
    public class OpponentModelManager
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(OpponentModelManager));
        private static OpponentModelManager _instance = null;

        private Dictionary<string, IOpponentModel> _opponentModels = new Dictionary<string, IOpponentModel>();
        private List<string> _opponentModelNames = new List<string>();

        public static OpponentModelManager Instance
        {
            get
            {
                if (null == _instance)
                    _instance = new OpponentModelManager();
                return _instance;
            }
        }

        private OpponentModelManager()
        {
            AddOpponentModel(new AverageOpponentModel(BradeBex.Poker.Properties.Resources.AverageOpponentModel));
        }

        private void AddOpponentModel(IOpponentModel opponentModel)
        {
            // A second model with the same Name replaces the first in the dictionary, but its name
            // is added to the list again.
            _opponentModels[opponentModel.Name] = opponentModel;
            _opponentModelNames.Add(opponentModel.Name);
            log.DebugFormat("Opponent model {0} added", opponentModel.Name);
        }

        public IDictionary<string, IOpponentModel> OpponentModels
        {
            get { return _opponentModels; }
        }

        public List<string> OpponentModelNames
        {
            get { return _opponentModelNames; }
        }

        public IOpponentModel DefaultOpponentModel
        {
            get
            {
                IOpponentModel opponentModel;
                string name = AnalysisOpponentOptions.Instance.DefaultOpponentModelName;
                // Null is tested first because Dictionary.TryGetValue throws on a null key. An
                // unknown name also falls back to Average.
                if (null == name || !_opponentModels.TryGetValue(name, out opponentModel))
                    opponentModel = _opponentModels[AverageOpponentModel.NAME];
                return opponentModel;
            }
        }

        /// <summary>
        /// The hero is taken to play like an average player.
        /// </summary>
        public IOpponentModel DefaultHeroOpponentModel
        {
            // This ignores the analysis options and is always the Average model.
            get { return _opponentModels[AverageOpponentModel.NAME]; }
        }
    }
}
