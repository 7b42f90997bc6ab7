/*
 * Stores plain text without conversion, so reading a value from an object or a string never fails.
 * Validity depends only on whether the text is empty and whether the definition requires it.
 */
using VelneNix.Shared.BusinessLayer.Attributes.Base;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;

namespace VelneNix.Shared.BusinessLayer.Attributes.TypedValues
{
    /// <summary>
    /// Typed attribute value for plain text; the String, DropDownList and Reference data types
    /// store their values this way.
    /// </summary>
    public class PcAttributeTypedValueString : AttributeTypedValueBase<string>
    {
        public PcAttributeTypedValueString(ShAttributeDefinition attributeDefinition) : base(attributeDefinition)
        {
        }

        public PcAttributeTypedValueString(ShAttributeDefinition attributeDefinition, string str) : base(attributeDefinition, str)
        {
        }

        public PcAttributeTypedValueString(ShAttributeDefinition attributeDefinition, object obj) : base(attributeDefinition, obj)
        {
        }

        public override bool TryValueFromObject(object objValue, out string result)
        {
            // Any object is taken through its ToString; a null object stays null rather than
            // turning into empty text.
            result = objValue?.ToString();

            return true;
        }

        public override bool TryValueFromString(string strValue, out string result)
        {
            // Text is kept exactly as given, with no trimming, so whitespace-only text counts as
            // set and passes IsValid.
            result = strValue;

            return true;
        }

        public override bool IsValid
        {
            get
            {
                // A missing definition makes the value invalid, even when it holds text.
                if (attributeDefinition == null)
                {
                    return false;
                }

                // A required text attribute needs non-empty text.
                return !string.IsNullOrEmpty(value) || !attributeDefinition.IsRequired;
            }
        }
    }
}
