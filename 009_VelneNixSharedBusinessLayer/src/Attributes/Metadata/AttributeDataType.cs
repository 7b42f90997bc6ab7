/*
 * Marks an enum field with the class used for its values; it is allowed only on fields, at most
 * once per field.
 */
using VelneNix.Shared.BusinessLayer.Attributes.Base;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using System;

namespace VelneNix.Shared.BusinessLayer.Attributes.Metadata
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class AttributeDataType : Attribute
    {
        public AttributeDataType(Type type)
        {
            AttributedType = type;
        }

        public Type AttributedType { get; set; }
    }
}
