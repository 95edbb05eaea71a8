/*
 * Validates a typed minimum stack size for QuizHeroOptions before the usual integer conversion. It
 * rejects values below 1, values above the current maximum stack size and values above 100.
 */
using System;
using System.ComponentModel;
using System.Text;
using BradeBex.Localization;

namespace BradeBex.Poker
{
    public class MinimumHeroStackConverter : Int32Converter
    {
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            int intValue = 0;
            if (value is string && context.Instance is QuizHeroOptions && int.TryParse(value.ToString(), out intValue))
            {
                QuizHeroOptions heroOptions = (QuizHeroOptions)context.Instance;
                string warning = string.Empty;
                // The first failing check sets the message, so 0 reports the lower bound before
                // anything else. Example: with a maximum of 50, entering 60 reports that the
                // minimum must be less than the maximum.
                if (1 > intValue)
                    warning = string.Format(Resources.GetString("Warning_ValueMustBeGreaterThanOrEqual"), Resources.GetString("Options_Name_QuizMinimumStackSize"), "1");
                else if (intValue > heroOptions.MaximumStackSize)
                    warning = string.Format(Resources.GetString("Warning_ValueMustBeLessThan"), Resources.GetString("Options_Name_QuizMinimumStackSize"), Resources.GetString("Options_Name_QuizMaximumStackSize"));
                else if (100 < intValue)
                    warning = string.Format(Resources.GetString("Warning_ValueMustBeLessThan"), Resources.GetString("Options_Name_QuizMinimumStackSize"), "100");

                // A non-empty message becomes an ArgumentOutOfRangeException naming the edited
                // property. A value that is not a string, not for QuizHeroOptions or not an
                // integer skips the checks and goes to the base conversion.
                if (string.Empty != warning)
                    throw new ArgumentOutOfRangeException(context.PropertyDescriptor.Name, warning);
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
