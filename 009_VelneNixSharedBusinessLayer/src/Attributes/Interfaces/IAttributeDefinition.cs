/*
 * Describes an attribute: its name, owning container type and optional subtype, data and value
 * types, optional bounds, whether it is required, a default, a tag, and an editable list of
 * allowed values.
 */
using VelneNix.Shared.BusinessLayer.Attributes.Enums;
using VelneNix.Shared.BusinessLayer.Attributes.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using System;

namespace VelneNix.Shared.BusinessLayer.Attributes.Interfaces
{
    public interface IAttributeDefinition
    {
        string Name { get; }
        string Description { get; }
        string ContainerType { get; }
        int? ContainerSubType { get; }
        /// <summary>
        /// DataType and ValueType are plain strings here, while AttributeDataType and
        /// AttributeValueType below give the enum forms.
        /// </summary>
        string DataType { get; }
        int? Min { get; }
        int? Max { get; }
        bool IsRequired { get; }
        string DefaultValue { get; }
        string ValueType { get; }
        string Tag { get; }
        AttributeValueType AttributeValueType { get; }
        AttributeDataType AttributeDataType { get; }
        ShAttributeContainerDefinition AttributeContainerDefinition { get; }
        ShAttributeListValueCollection ListOfValues { get; }

        /// <summary>
        /// List values can be added or removed either as raw strings or as list value objects.
        /// </summary>
        void AddListValue(string value);
        void AddListValue(ShAttributeListValue attributeListValue);

        void RemoveListValue(string value);
        void RemoveListValue(ShAttributeListValue attributeListValue);

        bool IsValueValid(string str);
        bool IsValueValid(Object obj);
        int MinValueCount { get; }
        int MaxValueCount { get; }
    }
}
