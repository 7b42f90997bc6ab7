/*
 * Describes one attribute on a container, exposing its definition, metadata, allowed list values
 * and current values. Values can be added, set at an index or removed, and the current count is
 * reported next to the minimum and maximum counts. Validity checks accept either a string or an
 * object.
 */
using VelneNix.Shared.BusinessLayer.Attributes.Enums;
using VelneNix.Shared.BusinessLayer.Attributes.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using System;

namespace VelneNix.Shared.BusinessLayer.Attributes.Interfaces
{
    public interface IAttribute
    {
        IAttributeContainer Container { get; }
        ShAttributeDefinition Definition { get; }
        string Name { get; }
        string Description { get; }
        ShAttributeContainerDefinition ContainerDefinition { get; }
        AttributeDataType DataType { get; }
        AttributeValueType ValueType { get; }
        bool IsRequired { get; }
        ShAttributeListValueCollection ListValues { get; }
        ShAttributeValueCollection Values { get; }

        bool Load();
        bool Load(bool loadValues);

        /// <summary>
        /// The index-based add and set methods take the value as a string and return success as a
        /// bool.
        /// </summary>
        bool AddValueAtIndex(int index, string strValue);

        bool SetValueAtIndex(int index, string strValue);

        bool AddValue(ShAttributeValue value);
        bool AddValue(string strValue, string displayName);
        int ValueCount { get; }
        int MinValueCount { get; }
        int MaxValueCount { get; }

        bool RemoveValue(ShAttributeValue value);
        bool IsValueValid(string strValue);
        bool IsValueValid(object objValue);
    }
}
