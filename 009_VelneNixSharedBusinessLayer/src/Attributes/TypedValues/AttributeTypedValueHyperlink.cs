/*
 * Holds an attribute value of type Uri: objects and strings are read as relative or absolute URIs,
 * and IsValid decides whether a required attribute actually has a link.
 */
using VelneNix.Shared.BusinessLayer.Attributes.Base;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using System;
using System.ComponentModel.DataAnnotations;

namespace VelneNix.Shared.BusinessLayer.Attributes.TypedValues
{
	public class AttributeTypedValueHyperlink : AttributeTypedValueBase<Uri>
    {
        public AttributeTypedValueHyperlink(ShAttributeDefinition attributeDefinition) : base(attributeDefinition) {

        }

        public AttributeTypedValueHyperlink(ShAttributeDefinition attributeDefinition, string value) : base(attributeDefinition, value) {
        }

        /// <summary>
        /// The value is taken from the object when it holds a valid URI, otherwise it stays unset.
        /// </summary>
        public AttributeTypedValueHyperlink(ShAttributeDefinition attributeDefinition, object obj) : base(attributeDefinition, obj)
        {
        }

        public override bool TryValueFromObject(object objValue, out Uri result) {
            result = null;

            if(objValue == null) {
                // A null object still counts as a successful read; the value simply stays unset.
                return true; // Null is an acceptable value
            }

            bool successCast = true;

            try
            {
                // The object's text is parsed as a URI. Text that is not a valid URI makes this
                // return false and leaves result null.
                return Uri.TryCreate(objValue.ToString(), UriKind.RelativeOrAbsolute, out result);
            }
			catch
			{
                successCast = false;
            }

            return successCast;
        }

        public override bool TryValueFromString(string val, out Uri result)
        {
			return Uri.TryCreate(val, UriKind.RelativeOrAbsolute, out result);
		}

        public override bool IsValid
        {
            get
            {
                if (this.attributeDefinition == null)
                {
                    return false;
                }

                // A required attribute passes only with a link whose text is non-empty, so a null
                // value fails. An attribute that is not required always passes.
                return (this.value != null && !string.IsNullOrEmpty(this.value.ToString())) || !this.attributeDefinition.IsRequired;
            }
        }
    }
}
