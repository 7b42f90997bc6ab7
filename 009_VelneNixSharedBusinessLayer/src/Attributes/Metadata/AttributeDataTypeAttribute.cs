/*
 * Tags an AttributeDataType enum field with the class that represents values of that data type,
 * and creates that class by reflection. Type needs a public constructor taking
 * (ShAttributeDefinition, string) or (ShAttributeDefinition, object), matching the overload
 * called.
 */
using System;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;

namespace VelneNix.Shared.BusinessLayer.Attributes.Metadata
{
    /// <summary>
    /// Only one per field, so GetCustomAttribute&lt;AttributeDataTypeAttribute&gt; in
    /// AttributeHelper finds a single match.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class AttributeDataTypeAttribute : Attribute
    {
        public Type Type { get; set; }

        public AttributeDataTypeAttribute()
        {

        }

        public AttributeDataTypeAttribute(Type type)
            : this()
        {
            Type = type;
        }

        public IAttributeTypedValue CreateTypedValue(ShAttributeDefinition attributeDefinition, string str)
        {
            return (IAttributeTypedValue)Activator.CreateInstance(Type, attributeDefinition, str);
        }

        public IAttributeTypedValue CreateTypedValue(ShAttributeDefinition attributeDefinition, object obj)
        {
            return (IAttributeTypedValue)Activator.CreateInstance(Type, attributeDefinition, obj);
        }
    }
}
