using System.Collections.Generic;
using BradeBex.General;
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
            List<string> allRanks = new List<string>();
            if (context.Instance is QuizHeroOptions)
            {
                allRanks.Add(MiscUtil.GetEnumDescription(QuizHeroOptions.HeroPositionEnum.Any));
                if (4 <= QuizOptions.Instance.MaximumPlayerCount)
                    allRanks.Add(MiscUtil.GetEnumDescription(QuizHeroOptions.HeroPositionEnum.UnderTheGun));
                if (6 <= QuizOptions.Instance.MaximumPlayerCount)
                    allRanks.Add(MiscUtil.GetEnumDescription(QuizHeroOptions.HeroPositionEnum.Early));
                if (8 <= QuizOptions.Instance.MaximumPlayerCount)
                    allRanks.Add(MiscUtil.GetEnumDescription(QuizHeroOptions.HeroPositionEnum.Middle));
                if (6 <= QuizOptions.Instance.MaximumPlayerCount)
                    allRanks.Add(MiscUtil.GetEnumDescription(QuizHeroOptions.HeroPositionEnum.Late));
                if (5 <= QuizOptions.Instance.MaximumPlayerCount)
                    allRanks.Add(MiscUtil.GetEnumDescription(QuizHeroOptions.HeroPositionEnum.CutOff));
                if (3 <= QuizOptions.Instance.MaximumPlayerCount)
                    allRanks.Add(MiscUtil.GetEnumDescription(QuizHeroOptions.HeroPositionEnum.Button));
                allRanks.Add(MiscUtil.GetEnumDescription(QuizHeroOptions.HeroPositionEnum.SmallBlind));
                allRanks.Add(MiscUtil.GetEnumDescription(QuizHeroOptions.HeroPositionEnum.BigBlind));
            }
            return new StandardValuesCollection(allRanks.ToArray());
        }
    }
}
