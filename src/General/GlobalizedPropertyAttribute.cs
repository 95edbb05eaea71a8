/*
 * Attribute placed on an options property to hold the resource keys that
 * GlobalizedPropertyDescriptor looks up for its grid texts.
 */
using System;

namespace BradeBex.General
{
    /// <summary>
    /// Resource keys for a property's display name, description and category.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class GlobalizedPropertyAttribute : Attribute
    {
        private string _name;
        private string _description;
        private string _category;

        /// <summary>
        /// Only the name key is required. Description and Category stay null unless set as named
        /// arguments, and a null key makes the descriptor fall back to the plain text.
        /// </summary>
        public GlobalizedPropertyAttribute(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string Category
        {
            get { return _category; }
            set { _category = value; }
        }
    }
}
