/*
 * Converts objects and text into an int that may be null, and judges it against the definition's
 * IsRequired flag. A null object and empty text both mean unset and succeed. Any failed conversion
 * returns false with a null result. Text is parsed and displayed through one shared formatter, so
 * the text it accepts is the text it writes.
 */
using VelneNix.Shared.BusinessLayer.Attributes.Base;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using System;
using System.Globalization;

namespace VelneNix.Shared.BusinessLayer.Attributes.TypedValues
{
    /// <summary>
    /// Typed attribute value for a whole number that may be left unset; text is read and written through
    /// the shared NullableIntegerFormatter.
    /// </summary>
    public class AttributeTypedValueNullableInteger : AttributeTypedValueBase<int?>
    {
        public AttributeTypedValueNullableInteger(ShAttributeDefinition attributeDefinition) : base(attributeDefinition)
        {
        }

        public AttributeTypedValueNullableInteger(ShAttributeDefinition attributeDefinition, int? value) : base(attributeDefinition, value)
        {
        }

        public AttributeTypedValueNullableInteger(ShAttributeDefinition attributeDefinition, string str) : base(attributeDefinition, str)
        {
        }

        public AttributeTypedValueNullableInteger(ShAttributeDefinition attributeDefinition, object obj) : base(attributeDefinition, obj)
        {
        }

        /// <summary>
        /// Null is accepted; any other value must convert to int.
        /// </summary>
        public override bool TryValueFromObject(object objValue, out int? result)
        {
            // Set first, so each failing path returns null in the out value.
            result = null;

            if (objValue == null)
            {
                return true;
            }

            try
            {
                // Convert.ToInt32 rounds fractional numbers to the nearest even integer, so 2.5
                // gives 2 and 3.5 gives 4. A value such as 3000000000 overflows and lands in the
                // catch.
                result = Convert.ToInt32(objValue, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                // Every conversion exception, whether format, overflow or invalid cast, becomes a
                // plain false.
                return false;
            }
        }

        /// <summary>
        /// Empty text is accepted as unset; other text must parse.
        /// </summary>
        public override bool TryValueFromString(string strValue, out int? result)
        {
            result = null;

            if (string.IsNullOrEmpty(strValue))
            {
                return true;
            }

            result = StaticProxy.AttributeManager.FormattingManager.NullableIntegerFormatter.StringToValue(strValue);

            // Whether the formatter returns a value is the only test; a null result means the text
            // was not accepted.
            return result.HasValue;
        }

        public override string ToFormattedString()
        {
            return StaticProxy.AttributeManager.FormattingManager.NullableIntegerFormatter.ValueToString(value);
        }

        public override bool IsValid
        {
            get
            {
                // A value with no definition is never valid, whatever it holds.
                if (attributeDefinition == null)
                {
                    return false;
                }

                // Null passes only for optional attributes; 0 is a real value and passes even when
                // the attribute is required.
                return (value != null) || !attributeDefinition.IsRequired;
            }
        }
    }
}
