using VelneNix.Shared.BusinessLayer.Attributes.Base;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using System;
using System.ComponentModel.DataAnnotations;

namespace VelneNix.Shared.BusinessLayer.Attributes.TypedValues
{
    /// <summary>
    /// Typed attribute value for a date and time that may be left unset.
    /// </summary>
    public class AttributeTypedValueNullableDateTime : AttributeTypedValueBase<DateTime?>
    {
        public AttributeTypedValueNullableDateTime(ShAttributeDefinition attributeDefinition) : base(attributeDefinition)
        {
        }

        public AttributeTypedValueNullableDateTime(ShAttributeDefinition attributeDefinition, DateTime? value) : base(attributeDefinition, value)
        {
        }

        public AttributeTypedValueNullableDateTime(ShAttributeDefinition attributeDefinition, string str) : base(attributeDefinition, str)
        {
        }

        /// <summary>
        /// The value is taken from the object when it holds a date, otherwise it stays unset.
        /// </summary>
        public AttributeTypedValueNullableDateTime(ShAttributeDefinition attributeDefinition, object obj) : base(attributeDefinition)
        {
            DateTime? parsed;
            if (TryValueFromObject(obj, out parsed))
            {
                value = parsed;
            }
        }

        public override bool TryValueFromObject(object objValue, out DateTime? result)
        {
            result = null;

            if (objValue == null)
            {
                return true; // Null is an acceptable value
            }

            bool successCast = true;

            try
            {
                // Only a boxed DateTime is accepted; date strings fail this cast.
                result = (DateTime)objValue;
            }
            catch
            {
                successCast = false;
            }

            return successCast;
        }

        public override bool TryValueFromString(string strValue, out DateTime? result)
        {
            result = null;

            if (string.IsNullOrEmpty(strValue))
            {
                return true; // Null is an acceptable value
            }

            // Parsing is handled by the shared formatter; text it cannot read is refused, as the
            // integer and decimal values refuse theirs.
            result = StaticProxy.AttributeManager.FormattingManager.NullableDateTimeFormatter.StringToValue(strValue);

            return result.HasValue;
        }

        /// <summary>
        /// Build an instance of the NullableDateTime Typed value from an existing raw value
        /// </summary>
        /// <param name="attributeDefinition">The definition type of the attribute</param>
        /// <param name="value">The typed value (DateTime?) to set</param>
        /// <returns>The instance of the typed value based on data mean</returns>
        public static AttributeTypedValueNullableDateTime CreateFromValue(ShAttributeDefinition attributeDefinition, DateTime? value)
        {
            return new AttributeTypedValueNullableDateTime(attributeDefinition, value);
        }

        /// <summary>
        /// Used to retrieve NullableDateTime in a formatted way. Converts a NullableDateTime to string representation
        /// </summary>
        /// <returns>Formatted string of the current value</returns>
        public override string ToFormattedString()
        {
            return StaticProxy.AttributeManager.FormattingManager.NullableDateTimeFormatter.ValueToString(value);
        }

        public override bool IsValid
        {
            get
            {
                if (attributeDefinition == null)
                {
                    return false;
                }

                // Only a required attribute with an unset date is invalid.
                return (value != null) || !attributeDefinition.IsRequired;
            }
        }
    }
}
