/*
 * Wraps a reflected property descriptor so a property grid shows resource strings instead of the
 * raw member name, description and category. GlobalizedObject wraps each of its properties in one.
 * Each text comes from a key on GlobalizedPropertyAttribute when there is one, otherwise from the
 * wrapped descriptor. Value access, editors and converters pass straight through.
 */
using System;
using System.ComponentModel;
using BradeBex.Localization;

namespace BradeBex.General
{
    /// <summary>
    /// Wraps a property descriptor and takes its display name, description and category from the
    /// localized strings. Everything else goes to the wrapped descriptor.
    /// </summary>
    public class GlobalizedPropertyDescriptor : PropertyDescriptor
    {
        private PropertyDescriptor _base;
        private GlobalizedPropertyAttribute _globalized;

        /// <summary>
        /// The base constructor copies the name and attributes. The attribute is read once here and
        /// is null when the property carries none, which every text getter checks.
        /// </summary>
        public GlobalizedPropertyDescriptor(PropertyDescriptor basePropertyDescriptor)
            : base(basePropertyDescriptor)
        {
            _base = basePropertyDescriptor;
            _globalized = _base.Attributes[typeof(GlobalizedPropertyAttribute)] as GlobalizedPropertyAttribute;
        }

        #region Localized texts

        public override string DisplayName
        {
            get
            {
                // Each key is checked on its own, so a property may localize its name but keep its
                // plain description.
                if (null != _globalized && null != _globalized.Name)
                    return Resources.GetString(_globalized.Name);
                return _base.DisplayName;
            }
        }

        public override string Description
        {
            get
            {
                if (null != _globalized && null != _globalized.Description)
                    return Resources.GetString(_globalized.Description);
                return _base.Description;
            }
        }

        public override string Category
        {
            get
            {
                if (null != _globalized && null != _globalized.Category)
                    return Resources.GetString(_globalized.Category);

                // Without a globalized category key, a plain Category attribute value is itself
                // used as a resource key. The default category is skipped, so it is never looked
                // up.
                CategoryAttribute category = _base.Attributes[typeof(CategoryAttribute)] as CategoryAttribute;
                if (null != category && !category.IsDefaultAttribute())
                    return Resources.GetString(category.Category);
                // Reached for properties with no category or the default one, giving the grid's
                // standard grouping.
                return _base.Category;
            }
        }

        #endregion

        #region Forwarded members

        public override Type ComponentType
        {
            get { return _base.ComponentType; }
        }

        public override bool IsReadOnly
        {
            get { return _base.IsReadOnly; }
        }

        public override Type PropertyType
        {
            get { return _base.PropertyType; }
        }

        public override TypeConverter Converter
        {
            get { return _base.Converter; }
        }

        public override object GetEditor(Type editorBaseType)
        {
            return _base.GetEditor(editorBaseType);
        }

        public override bool CanResetValue(object component)
        {
            return _base.CanResetValue(component);
        }

        public override object GetValue(object component)
        {
            return _base.GetValue(component);
        }

        public override void ResetValue(object component)
        {
            _base.ResetValue(component);
        }

        public override void SetValue(object component, object value)
        {
            // Writes go to the wrapped descriptor with the component the grid passes, which
            // GlobalizedObject reports as itself.
            _base.SetValue(component, value);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return _base.ShouldSerializeValue(component);
        }

        #endregion
    }
}
