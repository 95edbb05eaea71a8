/*
 * Implements ICustomTypeDescriptor, so a property grid asks the object itself for its description.
 * Every member except the properties comes from the default TypeDescriptor reflection. Each
 * property is wrapped in a GlobalizedPropertyDescriptor for localized texts, and the set is then
 * ordered by PropertySorter.SortByOrder.
 */
using System;
using System.ComponentModel;

namespace BradeBex.General
{
    /// <summary>
    /// Base of the options classes: a property grid shows their properties with localized names,
    /// descriptions and categories, in PropertyOrder order. Adds no public property, so
    /// XmlSerializer output is unchanged.
    /// </summary>
    public class GlobalizedObject : ICustomTypeDescriptor
    {
        public GlobalizedObject()
        {
        }

        #region ICustomTypeDescriptor Members

        public AttributeCollection GetAttributes()
        {
            // Passing true tells TypeDescriptor to skip this object's own ICustomTypeDescriptor,
            // which would otherwise call back into these methods; every forwarder here relies on
            // it.
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public PropertyDescriptorCollection GetProperties()
        {
            // A null filter asks for all properties.
            return GetProperties(null);
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // This is the reflected view, filtered by the grid's attributes such as Browsable.
            // Wrapping keeps the count and the names, so the later sort by name still finds every
            // entry.
            PropertyDescriptorCollection baseProperties = TypeDescriptor.GetProperties(this, attributes, true);

            PropertyDescriptor[] properties = new PropertyDescriptor[baseProperties.Count];
            for (int i = 0; i < baseProperties.Count; i++)
                properties[i] = new GlobalizedPropertyDescriptor(baseProperties[i]);

            return PropertySorter.SortByOrder(new PropertyDescriptorCollection(properties));
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // The grid reads and writes values on this object itself.
            return this;
        }

        #endregion
    }
}
