/*
 * Supplies the property grid with a fixed dropdown of allowed values for the quiz maximum player
 * count.
 */
using System.ComponentModel;
using System.Collections.Generic;
using BradeBex.General;
using BradeBex.Localization;

namespace BradeBex.Poker
{
    /// <summary>
    /// Set the maximum player count range to the minimum player count through 10
    /// </summary>
    public class MaximumPlayerCountConverter : Int32Converter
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
            List<int> maximumPlayerCounts = new List<int>();

            QuizOptions quizOptions = (QuizOptions)context.Instance;
            // Values run from the edited object's MinimumPlayerCount up to 10. For example, a
            // minimum of 4 gives 4 through 10, and a minimum above 10 gives an empty list.
            for (int i = quizOptions.MinimumPlayerCount; i <= 10; i++)
                maximumPlayerCounts.Add(i);

            return new TypeConverter.StandardValuesCollection(maximumPlayerCounts.ToArray());
        }
    }
}
