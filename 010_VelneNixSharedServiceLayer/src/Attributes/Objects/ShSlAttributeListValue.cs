/*
 * Wraps a business-layer attribute list value and passes its fields straight through. The default,
 * id and existing-entity constructors leave entity creation to the SlObject base, while the filter
 * constructor builds the entity itself. Implicit operators convert in both directions and keep
 * null as null.
 */
#region usings

using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using System;
using System.ComponentModel.DataAnnotations;

#endregion

namespace VelneNix.Shared.ServiceLayer.Attributes.Objects
{
    public class ShSlAttributeListValue : SlObject<ShAttributeListValue>
    {
        #region Constructors

        public ShSlAttributeListValue()
        {
        }

        public ShSlAttributeListValue(Int32 id) : base(id)
        {
        }

        protected internal ShSlAttributeListValue(ShAttributeListValue obj) : base(obj)
        {
        }

        /// <summary>
        /// The filter is cast by its numeric value, None being 0 and ByAttributeDefinitionAndValue
        /// 1, so the business Filter enum must keep the same order. The args are handed unchanged
        /// to the entity's filter constructor.
        /// </summary>
        public ShSlAttributeListValue(Filter filter, params Object[] args)
        {
            targetEntity = new ShAttributeListValue((ShAttributeListValue.Filter)filter, args);
        }

        #endregion

        #region Operators

        public static implicit operator ShAttributeListValue(ShSlAttributeListValue slObject)
        {
            return slObject == null ? null : slObject.Target;
        }

        public static implicit operator ShSlAttributeListValue(ShAttributeListValue blObject)
        {
            return blObject == null ? null : new ShSlAttributeListValue(blObject);
        }

        #endregion

        #region Enums

        public enum Filter
        {
            None,
            ByAttributeDefinitionAndValue
        }

        #endregion

        #region Properties

        #region Accessors

        public Int32 Id
        {
            get { return Target.Id; }
        }

        public Int32 AttributeDefinitionId
        {
            get { return Target.AttributeDefinitionId; }
            set { Target.AttributeDefinitionId = value; }
        }

        [Required]
        public Int32 Index
        {
            get { return Target.Index; }
            set { Target.Index = value; }
        }

        public String Value
        {
            get { return Target.Value; }
            set { Target.Value = value; }
        }

        public String LocalizationKey
        {
            get { return Target.LocalizationKey; }
            set { Target.LocalizationKey = value; }
        }

        public String Metadata
        {
            get { return Target.Metadata; }
            set { Target.Metadata = value; }
        }

        public Boolean IsEmptyValue
        {
            get { return Target.IsEmptyValue; }
            set { Target.IsEmptyValue = value; }
        }

        /// <summary>
        /// Exposes the business-layer definition directly, without wrapping it in
        /// ShSlAttributeDefinition, and offers no setter here.
        /// </summary>
        public ShAttributeDefinition AttributeDefinition => Target.AttributeDefinition;

        #endregion

        #endregion
    }
}
