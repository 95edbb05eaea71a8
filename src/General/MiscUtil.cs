using System;
using System.ComponentModel;
using System.Reflection;

namespace BradeBex.General
{
    public static class MiscUtil
    {
        /// <summary>
        /// The member's [Description] text, or the member name when it has none.
        /// </summary>
        public static string GetEnumDescription(Enum value)
        {
            string name = value.ToString();
            FieldInfo field = value.GetType().GetField(name);
            if (null != field)
            {
                object[] attributes = field.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (0 < attributes.Length)
                    return ((DescriptionAttribute)attributes[0]).Description;
            }
            return name;
        }
    }
}
