/*
 * Enumerates the value shapes an attribute can take, with Undefined as zero.
 */
using System;

namespace VelneNix.Shared.BusinessLayer.Attributes.Enums
{
    [Serializable]
    public enum AttributeValueType
    {
        Undefined = 0,
        Single,
        Range,
        List,
        Set,
        ReferenceList
    }
}
