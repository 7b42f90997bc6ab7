/*
 * Lists attribute data types and ties most of them, through the metadata attribute, to the typed
 * value class that holds their values.
 */
using VelneNix.Shared.BusinessLayer.Attributes.Metadata;
using VelneNix.Shared.BusinessLayer.Attributes.TypedValues;
using System;

namespace VelneNix.Shared.BusinessLayer.Attributes.Enums
{
    [Serializable]
    public enum AttributeDataType
    {
        Undefined = 0,

        [Metadata.AttributeDataType(typeof(AttributeTypedValueNullableBoolean))]
        Boolean,

        [Metadata.AttributeDataType(typeof(AttributeTypedValueNullableInteger))]
        Integer,

        [Metadata.AttributeDataType(typeof(AttributeTypedValueNullableDecimal))]
        Decimal,

        [Metadata.AttributeDataType(typeof(PcAttributeTypedValueString))]
        String,

        [Metadata.AttributeDataType(typeof(AttributeTypedValueNullableDateTime))]
        DateTime,

        /// <summary>
        /// Date and Time carry no type mapping, and neither does Undefined.
        /// </summary>
        Date,
        Time,

        /// <summary>
        /// DropDownList and Reference use the same string value class as String.
        /// </summary>
        [Metadata.AttributeDataType(typeof(PcAttributeTypedValueString))]
        DropDownList,

        [Metadata.AttributeDataType(typeof(PcAttributeTypedValueString))]
        Reference,

        [Metadata.AttributeDataType(typeof(AttributeTypedValueHyperlink))]
        Hyperlink

    }
}
