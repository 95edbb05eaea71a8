/*
 * Supplies the drop-down of hero actions for a property grid, with one localized label for each
 * name of QuizHeroOptions.HeroActionEnum. Each label is read with the key Quiz_HeroAction_ plus
 * that name. Because the list is exclusive, the property accepts only these labels.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BradeBex.Localization;
using System.ComponentModel;

namespace BradeBex.Poker
{
    public class HeroActionConverter : StringConverter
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
            string[] actions = Enum.GetNames(typeof(QuizHeroOptions.HeroActionEnum));
            Array values = Enum.GetValues(typeof(QuizHeroOptions.HeroActionEnum));
            List<string> heroActions = new List<string>();
            for (int i = 0; i < actions.Length; i++)
                heroActions.Add(Resources.GetString("Quiz_HeroAction_" + actions[i]));
            return new StandardValuesCollection(heroActions.ToArray());
        }
    }
}
