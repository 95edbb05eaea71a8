using System;
using System.ComponentModel;
using System.Collections.Generic;
using BradeBex.General;
using BradeBex.Localization;

namespace BradeBex.Poker
{
    /// <summary>
    /// Provide the values to the property grid by type for the quiz options
    /// </summary>
    public class PokerSiteConverter : StringConverter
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

            foreach (IPokerSite site in PokerSiteManager.Instance.VisiblePokerSites)
            {
                string name = PokerSiteManager.PokerSiteDisplayName(site.Name);

                if (name.StartsWith("_"))
                    name = site.Name;

                names.Add(name);

            }

            return new TypeConverter.StandardValuesCollection(names.ToArray());
        } 
    }
}
