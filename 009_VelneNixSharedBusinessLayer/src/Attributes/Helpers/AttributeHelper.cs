/*
 * Builds attribute objects by reflection from an attribute definition. A container is created as
 * an instance of the type its container definition names, constructed with a container id. A typed
 * value is created by the class named in the AttributeDataTypeAttribute on the matching
 * AttributeDataType enum field. Each path returns null rather than throwing when the definition is
 * null, the container is Undefined, or the enum field carries no attribute.
 */
using System;
using System.Reflection;
using VelneNix.Shared.BusinessLayer.Attributes.Enums;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.Metadata;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;

namespace VelneNix.Shared.BusinessLayer.Attributes.Helpers
{
    public class AttributeHelper
    {
        public static IAttributeContainer CreateAttributeContainer(ShAttributeDefinition attributeDefinition, int containerId)
        {
            if (attributeDefinition == null)
            {
                return null;
            }

            if (attributeDefinition.AttributeContainerDefinition ==
                ConfigurationManagement.Data.ShAttributeContainerDefinition.Undefined)
            {
                return null;
            }

            // The container type needs a public constructor taking one int; otherwise
            // Activator.CreateInstance throws instead of returning null.
            return (IAttributeContainer)Activator.CreateInstance(attributeDefinition.AttributeContainerDefinition.Type, containerId);
        }

        public static IAttributeTypedValue CreateTypedValue(ShAttributeDefinition attributeDefinition, string value)
        {
            if (attributeDefinition == null)
            {
                return null;
            }

            // The enum value's name selects its field: AttributeDataType.Date looks up the field
            // "Date", whose attribute names the typed-value class.
            var fi = typeof(AttributeDataType).GetField(attributeDefinition.AttributeDataType.ToString());
            var atr = fi.GetCustomAttribute<AttributeDataTypeAttribute>();

            if (atr == null)
            {
                return null;
            }

            return atr.CreateTypedValue(attributeDefinition, value);
        }

        /// <summary>
        /// Same lookup as the string overload, but it reaches the typed-value constructor that
        /// takes an object.
        /// </summary>
        public static IAttributeTypedValue CreateTypedValue(ShAttributeDefinition attributeDefinition, object obj)
        {
            if (attributeDefinition == null)
            {
                return null;
            }

            var fi = typeof(AttributeDataType).GetField(attributeDefinition.AttributeDataType.ToString());
            var atr = fi.GetCustomAttribute<AttributeDataTypeAttribute>();

            if (atr == null)
            {
                return null;
            }

            return atr.CreateTypedValue(attributeDefinition, obj);
        }
    }
}
