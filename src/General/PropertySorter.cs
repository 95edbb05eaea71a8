/*
 * Orders properties for a property grid by their PropertyOrder value, then by ordinal name. As a
 * type converter it applies this order to the child properties of an expandable value.
 * GlobalizedObject calls SortByOrder directly for its own properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BradeBex.General
{
    /// <summary>
    /// Lists an object's properties by PropertyOrder, then by name.
    /// </summary>
    public class PropertySorter : ExpandableObjectConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // Returning true lets the grid show the value as expandable and ask GetProperties for
            // its children.
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            return SortByOrder(TypeDescriptor.GetProperties(value, attributes));
        }

        /// <summary>
        /// Properties without a PropertyOrder count as order 0.
        /// </summary>
        internal static PropertyDescriptorCollection SortByOrder(PropertyDescriptorCollection properties)
        {
            List<PropertyDescriptor> list = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor property in properties)
                list.Add(property);

            // Example: A has order 2, B has no attribute and C has order -1, so the result is C,
            // B, A. Equal orders fall back to the name, so the result does not depend on
            // reflection order.
            list.Sort(Compare);

            string[] names = new string[list.Count];
            for (int i = 0; i < list.Count; i++)
                names[i] = list[i].Name;

            // Sorting by the name array returns a new collection in that order that still holds
            // the given descriptors, such as the globalized wrappers.
            return properties.Sort(names);
        }

        private static int Compare(PropertyDescriptor x, PropertyDescriptor y)
        {
            int result = GetOrder(x).CompareTo(GetOrder(y));
            if (0 == result)
                result = string.CompareOrdinal(x.Name, y.Name);
            return result;
        }

        private static int GetOrder(PropertyDescriptor property)
        {
            PropertyOrderAttribute order = property.Attributes[typeof(PropertyOrderAttribute)] as PropertyOrderAttribute;
            return null == order ? 0 : order.Order;
        }
    }
}
