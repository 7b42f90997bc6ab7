/*
 * Wraps a business-layer attribute value that ties a definition to a container, passing its fields
 * straight through. Constructors either create an empty entity, build one from an id, adopt an
 * existing entity, or build one from a container, a definition and a value. Update, Save and
 * Delete return the entity's own boolean result. DataType, ReferenceType, Id and Container are
 * read-only, while AttributeDefinition converts between the business and service-layer definition
 * types.
 */
#region usings

using System;
using System.ComponentModel.DataAnnotations;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Base;

#endregion

namespace VelneNix.Shared.ServiceLayer.Attributes.Objects
{
    public class ShSlAttributeValue : SlObject<ShAttributeValue>
    {
        #region Constructors

        public ShSlAttributeValue()
        {
            targetEntity = new ShAttributeValue();
        }

        public ShSlAttributeValue(Int32 id)
        {
            targetEntity = new ShAttributeValue(id);
        }

        /// <summary>
        /// Adopts the given entity as is, so changes made through the wrapper reach that same
        /// instance.
        /// </summary>
        protected internal ShSlAttributeValue(ShAttributeValue obj)
        {
            targetEntity = obj;
        }

        public ShSlAttributeValue(IAttributeContainer container, ShAttributeDefinition definition, String value)
        {
            targetEntity = new ShAttributeValue(container, definition, value);
        }

        /// <summary>
        /// With the shorter overload above, no display name is passed. Here exportValue stays null
        /// unless the caller supplies it.
        /// </summary>
        public ShSlAttributeValue(IAttributeContainer container, ShAttributeDefinition definition,
            String value, String displayName, String exportValue = null)
        {
            targetEntity = new ShAttributeValue(container, definition, value, displayName, exportValue);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Unlike the definition wrapper, no error list is produced. The boolean comes straight
        /// from the entity.
        /// </summary>
        public override Boolean Update()
        {
            return Target.Update();
        }

        public override Boolean Save()
        {
            return Target.Update();
        }

        /// <summary>
        /// Not an override: it exists only on this wrapper, returning the entity's result.
        /// </summary>
        public Boolean Delete()
        {
            return Target.Delete();
        }

        #endregion

        #region Operators

        public static implicit operator ShAttributeValue(ShSlAttributeValue slObject)
        {
            return slObject == null ? null : slObject.Target;
        }

        public static implicit operator ShSlAttributeValue(ShAttributeValue blObject)
        {
            return blObject == null ? null : new ShSlAttributeValue(blObject);
        }

        #endregion

        #region Properties

        #region Accessors

        public Int32 Id => Target.Id;

        public Int32 AttributeDefinitionId
        {
            get { return Target.AttributeDefinitionId; }
            set { Target.AttributeDefinitionId = value; }
        }

        public Int32 ContainerId
        {
            get { return Target.ContainerId; }
            set { Target.ContainerId = value; }
        }

        /// <summary>
        /// Enforced only when a caller runs DataAnnotations validation, not when the setter runs.
        /// </summary>
        [Required]
        [StringLength(50)]
        public String ContainerType
        {
            get { return Target.ContainerType; }
            set { Target.ContainerType = value; }
        }

        public String Value
        {
            get { return Target.Value; }
            set { Target.Value = value; }
        }

        public String ExportValue
        {
            get { return Target.ExportValue; }
            set { Target.ExportValue = value; }
        }

        public DateTime? DateValue
        {
            get { return Target.DateValue; }
            set { Target.DateValue = value; }
        }

        public String DisplayName
        {
            get { return Target.DisplayName; }
            set { Target.DisplayName = value; }
        }

        /// <summary>
        /// Read-only here. These come from the entity and cannot be set through this wrapper.
        /// </summary>
        public String DataType => Target.DataType;

        public Int32? ReferenceType => Target.ReferenceType;

        public IAttributeTypedValue TypedValue
        {
            get { return Target.TypedValue; }
            set { Target.TypedValue = value; }
        }

        public Int32 Index
        {
            get { return Target.Index; }
            set { Target.Index = value; }
        }

        #region Interface: IAudit

        public Int32 CreatedById
        {
            get { return Target.CreatedById; }
            set { Target.CreatedById = value; }
        }

        public DateTime CreatedOn
        {
            get { return Target.CreatedOn; }
            set { Target.CreatedOn = value; }
        }

        public Int32? ModifiedById
        {
            get { return Target.ModifiedById; }
            set { Target.ModifiedById = value; }
        }

        public DateTime? ModifiedOn
        {
            get { return Target.ModifiedOn; }
            set { Target.ModifiedOn = value; }
        }

        #endregion

        #region Relational

        /// <summary>
        /// The getter wraps the entity's definition in a new ShSlAttributeDefinition on each read.
        /// The setter unwraps the given wrapper back to its entity, so the entity stores the same
        /// instance the caller holds. Null passes through as null in both directions.
        /// </summary>
        public ShSlAttributeDefinition AttributeDefinition
        {
            get { return Target.AttributeDefinition; }
            set { Target.AttributeDefinition = value; }
        }

        public IAttributeContainer Container => Target.Container;

        #endregion

        #endregion

        #endregion
    }
}
