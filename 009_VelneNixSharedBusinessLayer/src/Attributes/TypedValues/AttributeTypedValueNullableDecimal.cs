/*
 * Converts objects and text into a decimal that may be null, and judges it against the
 * definition's IsRequired flag. A null object and empty text both mean unset and count as success.
 * A failed conversion returns false and leaves the result null. The same shared formatter handles
 * both parsing and display, so its culture rules decide what text is accepted.
 */
using VelneNix.Shared.BusinessLayer.Attributes.Base;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using System;
using System.Globalization;

namespace VelneNix.Shared.BusinessLayer.Attributes.TypedValues
{
    /// <summary>
    /// Typed attribute value for a decimal number that may be left unset; text is read and written through
    /// the shared NullableDecimalFormatter.
    /// </summary>
    public class AttributeTypedValueNullableDecimal : AttributeTypedValueBase<decimal?>
    {
        public AttributeTypedValueNullableDecimal(ShAttributeDefinition attributeDefinition) : base(attributeDefinition)
        {
        }

        public AttributeTypedValueNullableDecimal(ShAttributeDefinition attributeDefinition, decimal? value) : base(attributeDefinition, value)
        {
        }

        public AttributeTypedValueNullableDecimal(ShAttributeDefinition attributeDefinition, string str) : base(attributeDefinition, str)
        {
        }

        public AttributeTypedValueNullableDecimal(ShAttributeDefinition attributeDefinition, object obj) : base(attributeDefinition, obj)
        {
        }

        /// <summary>
        /// Null is accepted; any other value must convert to decimal.
        /// </summary>
        public override bool TryValueFromObject(object objValue, out decimal? result)
        {
            // Set before any check, so every false return hands back null.
            result = null;

            if (objValue == null)
            {
                return true;
            }

            try
            {
                // With the invariant culture, a string object such as "1.5" is read with a dot as
                // the decimal point, whatever the machine's culture. Numeric objects convert
                // directly.
                result = Convert.ToDecimal(objValue, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                // Format, overflow and invalid-cast failures all end up here as false, for example
                // an object that does not implement IConvertible.
                return false;
            }
        }

        /// <summary>
        /// Empty text is accepted as unset; other text must parse.
        /// </summary>
        public override bool TryValueFromString(string strValue, out decimal? result)
        {
            result = null;

            if (string.IsNullOrEmpty(strValue))
            {
                return true;
            }

            result = StaticProxy.AttributeManager.FormattingManager.NullableDecimalFormatter.StringToValue(strValue);

            // Success depends only on whether the formatter produced a value; a null from it
            // counts as unreadable text.
            return result.HasValue;
        }

        public override string ToFormattedString()
        {
            return StaticProxy.AttributeManager.FormattingManager.NullableDecimalFormatter.ValueToString(value);
        }

        public override bool IsValid
        {
            get
            {
                // Without a definition there is no IsRequired flag to check, so the value is never
                // valid.
                if (attributeDefinition == null)
                {
                    return false;
                }

                // Null fails only when the attribute is required; a value of 0 is set and always
                // passes.
                return (value != null) || !attributeDefinition.IsRequired;
            }
        }
    }
}
