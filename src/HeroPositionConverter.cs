/*
 * Supplies the exclusive drop-down of hero positions for a QuizHeroOptions object, localized with
 * the key Quiz_HeroPosition_ plus the enum name. Which positions appear depends on the quiz's
 * maximum player count, so a seat that a table of that size cannot have is not offered.
 */
using System.Collections.Generic;
using BradeBex.General;
using BradeBex.Localization;
using System.ComponentModel;

namespace BradeBex.Poker
{
    public class HeroPositionConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            List<string> heroPositions = new List<string>();
            // Any other edited object gets an empty list. Any, small blind and big blind are
            // always offered; button needs 3 players, under the gun 4, cut-off 5, early and late
            // 6, and middle 8. Example: a maximum of 5 gives Any, UnderTheGun, CutOff, Button,
            // SmallBlind and BigBlind.
            if (context.Instance is QuizHeroOptions)
            {
                heroPositions.Add(Resources.GetString("Quiz_HeroPosition_" + QuizHeroOptions.HeroPositionEnum.Any));
                if (4 <= QuizOptions.Instance.MaximumPlayerCount)
                    heroPositions.Add(Resources.GetString("Quiz_HeroPosition_" + QuizHeroOptions.HeroPositionEnum.UnderTheGun));
                if (6 <= QuizOptions.Instance.MaximumPlayerCount)
                    heroPositions.Add(Resources.GetString("Quiz_HeroPosition_" + QuizHeroOptions.HeroPositionEnum.Early));
                if (8 <= QuizOptions.Instance.MaximumPlayerCount)
                    heroPositions.Add(Resources.GetString("Quiz_HeroPosition_" + QuizHeroOptions.HeroPositionEnum.Middle));
                if (6 <= QuizOptions.Instance.MaximumPlayerCount)
                    heroPositions.Add(Resources.GetString("Quiz_HeroPosition_" + QuizHeroOptions.HeroPositionEnum.Late));
                if (5 <= QuizOptions.Instance.MaximumPlayerCount)
                    heroPositions.Add(Resources.GetString("Quiz_HeroPosition_" + QuizHeroOptions.HeroPositionEnum.CutOff));
                if (3 <= QuizOptions.Instance.MaximumPlayerCount)
                    heroPositions.Add(Resources.GetString("Quiz_HeroPosition_" + QuizHeroOptions.HeroPositionEnum.Button));
                heroPositions.Add(Resources.GetString("Quiz_HeroPosition_" + QuizHeroOptions.HeroPositionEnum.SmallBlind));
                heroPositions.Add(Resources.GetString("Quiz_HeroPosition_" + QuizHeroOptions.HeroPositionEnum.BigBlind));
            }
            return new StandardValuesCollection(heroPositions.ToArray());
        }
    }
}
