using System.ComponentModel;
using System.Collections.Generic;
using BradeBex.General;
using BradeBex.Localization;

namespace BradeBex.Poker
{
    /// <summary>
    /// Set the valid minimum player count range from 2 to the maximum player count 
    /// </summary>
    public class MinimumPlayerCountConverter : Int32Converter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Reset the list of MinimumPlayerCore items when the MineismumPlayerCount has been changed
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            List<int> minimumPlayerCounts = new List<int>();

            QuizOptions quizOptions = (QuizOptions)context.Instance;
            for (int i = 2; i <= quizOptions.MaximumPlayerCount; i++)
                minimumPlayerCounts.Add(i);


            return new TypeConverter.StandardValuesCollection(minimumPlayerCounts.ToArray());
        }
    }
}
