using System;
using System.ComponentModel;
using System.Collections.Generic;
using BradeBex.General;
using BradeBex.Localization;

namespace BradeBex.Poker
{
    /// <summary>
    /// Range the available <b>MinimumBlindLevel</b> based on the structure and the number of chips
    /// given to each player at the start of a quiz
    /// </summary>
    public class MinimumBlindLevelConverter : StringConverter
    {
        /// <summary>
        /// Unless spesified this will display a dropdown
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Unless spesified, this will display a editable text box with dropdown arrow
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Get the values of the types of quizzes that are possible
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            List<string> names = new List<string>();
            QuizOptions quizOptions = (QuizOptions)context.Instance;
            IPokerSite pokerSite = PokerSiteManager.Instance.GetPokerSite(QuizOptions.Instance.PokerSiteName);
            TournamentStructure tournamentStructure = pokerSite.GetTournamentStructure(QuizOptions.Instance.TournamentStructureName);

            names.Add(Resources.GetString(Resources.Key.TournamentStructure_LevelAutoSelect));

            int maximumLevel = quizOptions.MaximumAllowableBigBlind;

            foreach (TournamentStructure.Level level in tournamentStructure.Levels)
            {
                if(level.BigBlind >= maximumLevel)
                    break;

                names.Add(level.ToString());
                if (level.ToString() == quizOptions.MaximumBlindLevel)
                    break;
            }

            return new TypeConverter.StandardValuesCollection(names.ToArray());
        }
    }
}
