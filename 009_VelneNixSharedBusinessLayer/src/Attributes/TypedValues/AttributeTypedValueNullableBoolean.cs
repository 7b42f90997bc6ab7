using VelneNix.Shared.BusinessLayer.Attributes.Base;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using System.ComponentModel.DataAnnotations;

namespace VelneNix.Shared.BusinessLayer.Attributes.TypedValues
{
    /// <summary>
    /// Typed attribute value for a yes/no field that may be left unset.
    /// </summary>
    public class AttributeTypedValueNullableBoolean : AttributeTypedValueBase<bool?>
    {

        public AttributeTypedValueNullableBoolean(ShAttributeDefinition attributeDefinition) : base(attributeDefinition)
        {
        }

        public AttributeTypedValueNullableBoolean(ShAttributeDefinition attributeDefinition, bool? value) : base(attributeDefinition, value)
        {
        }

        public AttributeTypedValueNullableBoolean(ShAttributeDefinition attributeDefinition, string str) : base(attributeDefinition, str)
        {
        }

        public AttributeTypedValueNullableBoolean(ShAttributeDefinition attributeDefinition, object obj) : base(attributeDefinition, obj)
        {
        }

        public override bool TryValueFromObject(object objValue, out bool? result)
        {
            result = null;

            if (objValue == null)
            {
                return true; // Null is an acceptable value
            }

            bool successCast = true;

            try
            {
                // Only a boxed bool is accepted; strings or numbers fail this cast and return
                // false.
                result = (bool)objValue;
            }
            catch
            {
                successCast = false;
            }

            return successCast;
        }

        public override bool TryValueFromString(string strValue, out bool? result)
        {
            result = null;

            if (string.IsNullOrEmpty(strValue))
            {
                return true; // Null is an acceptable value
            }

            // All text is converted by the shared formatter, and this method always reports
            // success, whatever it returns.
            result = StaticProxy.AttributeManager.FormattingManager.NullableBooleanFormatter.StringToValue(strValue);

            return true;
        }

        public override bool IsValid
        {
            get
            {
                if (attributeDefinition == null)
                {
                    return false;
                }

                // Only a required attribute with an unset value is invalid.
                return (value != null) || !attributeDefinition.IsRequired;
            }
        }

        /// <summary>
        /// Used to retrieve the nullable boolean in a formatted way. Converts a bool? to string representation
        /// </summary>
        /// <returns>Formatted string of the current value</returns>
        public override string ToFormattedString()
        {
            // Null is also passed to the formatter, which decides how an unset value is shown.
            return StaticProxy.AttributeManager.FormattingManager.NullableBooleanFormatter.ValueToString(value);
        }

        /// <summary>
        /// Build an instance of the NullableBoolean Typed value from an existing raw value
        /// </summary>
        /// <param name="attributeDefinition">The definition type of the attribute</param>
        /// <param name="value">The typed value (bool?) to set</param>
        /// <returns>The instance of the typed value based on data mean</returns>
        public static AttributeTypedValueNullableBoolean CreateFromValue(ShAttributeDefinition attributeDefinition, bool? value)
        {
            return new AttributeTypedValueNullableBoolean(attributeDefinition, value);
        }
    }
}
