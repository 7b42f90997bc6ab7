/*
 * Wraps a business-layer attribute definition entity and exposes its fields as pass-through
 * properties, with data-annotation attributes that callers can validate against. Constructors
 * either create a new entity, build one from an id, or adopt an existing entity. Implicit
 * operators convert in both directions, so service-layer and business-layer objects can be passed
 * where the other is expected. Update, Save and Archive hand the work to the entity and turn its
 * error lists into this layer's types. The list-value and relation readers wrap the entity's
 * collections through collection FillList helpers.
 */
#region usings

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Attributes.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Attributes.ObjectCollections;
using VelneNix.Shared.ServiceLayer.Base;

#endregion

namespace VelneNix.Shared.ServiceLayer.Attributes.Objects
{
    public class ShSlAttributeDefinition : SlAuditBase<ShAttributeDefinition>
    {
        #region Constructors

        public ShSlAttributeDefinition()
        {
            targetEntity = new ShAttributeDefinition();
        }

        /// <summary>
        /// The entity is built through its own id constructor. Anything that constructor does with
        /// the id belongs to the entity, not to this wrapper.
        /// </summary>
        public ShSlAttributeDefinition(Int32 id)
        {
            targetEntity = new ShAttributeDefinition(id);
        }

        /// <summary>
        /// Adopts the given entity as is, without copying. Changes made through this wrapper
        /// therefore show up on that same instance, which is what the implicit conversion below
        /// relies on.
        /// </summary>
        protected internal ShSlAttributeDefinition(ShAttributeDefinition obj)
        {
            targetEntity = obj;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Success depends only on the translated error list being empty. Whatever the entity's
        /// Update returns is ignored.
        /// </summary>
        public Boolean Update(out IList<Error> errors)
        {
            IList<ShAttributeDefinition.Error> blErrors;

            Target.Update(out blErrors);

            // Each business error is cast by its numeric value, so this class's Error enum must
            // list its members in the same order as ShAttributeDefinition.Error. For example,
            // business value 8 becomes MinIsGreaterThanMax here because that member sits at
            // position 8, counting None as 0. Reordering either enum silently maps errors to the
            // wrong meaning.
            errors = blErrors.ToArray().ToList().ConvertAll(err => (Error)err);

            return errors.Count == 0;
        }

        /// <summary>
        /// Follows the same pattern as Update. True means the entity reported no errors, not that
        /// anything else was checked.
        /// </summary>
        public Boolean Save(out IList<Error> errors)
        {
            IList<ShAttributeDefinition.Error> blErrors;

            Target.Save(out blErrors);

            errors = blErrors.ToArray().ToList().ConvertAll(err => (Error)err);

            return errors.Count == 0;
        }

        /// <summary>
        /// Archive errors are plain strings, so they are only copied into a new list, not
        /// converted. True is returned when that list is empty.
        /// </summary>
        public Boolean Archive(out IList<String> errors)
        {
            IList<String> blErrors;

            Target.Archive(out blErrors);

            errors = blErrors.ToArray().ToList().ConvertAll(err => err);

            return errors.Count == 0;
        }

        #endregion

        #region Operators

        /// <summary>
        /// Hands back the wrapped entity itself, and a null wrapper converts to null.
        /// </summary>
        public static implicit operator ShAttributeDefinition(ShSlAttributeDefinition slObject)
        {
            return slObject == null ? null : slObject.Target;
        }

        public static implicit operator ShSlAttributeDefinition(ShAttributeDefinition blObject)
        {
            // Each conversion creates a new wrapper around the same entity. Two conversions of one
            // entity therefore give two distinct wrapper objects that share state.
            return blObject == null ? null : new ShSlAttributeDefinition(blObject);
        }

        #endregion

        #region Enums

        /// <summary>
        /// The values mirror the business-layer error enum by position, as the casts in Update and
        /// Save require.
        /// </summary>
        public enum Error
        {
            None,
            DefAlreadyExists,
            Exception,
            DefDoesNotExist,
            ContainerIsNotDefined,
            ValueTypeIsNotDefined,
            DataTypeIsNotDefined,
            DefaultValueIsEmpty,
            MinIsGreaterThanMax,
            /// <summary>
            /// Attribute is in used.
            /// </summary>
            AttribueIsInUsed,
        }

        #endregion

        #region Properties

        #region Accessors

        /// <summary>
        /// Read-only here. An Id of 0 is treated below as a definition that has no stored list
        /// values or relations yet.
        /// </summary>
        public Int32 Id
        {
            get { return Target.Id; }
        }


        /// <summary>
        /// These annotations do nothing when the setter runs. They only take effect when a caller
        /// runs DataAnnotations validation on this object.
        /// </summary>
        [Required]
        [StringLength(250)]
        public String Name
        {
            get { return Target.Name; }
            set { Target.Name = value; }
        }

        [StringLength(500)]
        public String Description
        {
            get { return Target.Description; }
            set { Target.Description = value; }
        }

        public String ContainerType
        {
            get { return Target.ContainerType; }
            set { Target.ContainerType = value; }
        }

        public Int32? ContainerSubType
        {
            get { return Target.ContainerSubType; }
            set { Target.ContainerSubType = value; }
        }

        public String DataType
        {
            get { return Target.DataType; }
            set { Target.DataType = value; }
        }

        public Int32? ReferenceType
        {
            get { return Target.ReferenceType; }
            set { Target.ReferenceType = value; }
        }

        public Int32? Min
        {
            get { return Target.Min; }
            set { Target.Min = value; }
        }

        public Int32? Max
        {
            get { return Target.Max; }
            set { Target.Max = value; }
        }

        public Boolean IsRequired
        {
            get { return Target.IsRequired; }
            set { Target.IsRequired = value; }
        }

        public Boolean IsSearchable
        {
            get { return Target.IsSearchable; }
            set { Target.IsSearchable = value; }
        }

        public Boolean IsPrintable
        {
            get { return Target.IsPrintable; }
            set { Target.IsPrintable = value; }
        }

        public Boolean IsExportable
        {
            get { return Target.IsExportable; }
            set { Target.IsExportable = value; }
        }

        public Boolean IncludeInactiveAndArchived
        {
            get { return Target.IncludeInactiveAndArchived; }
            set { Target.IncludeInactiveAndArchived = value; }
        }

        public String DefaultValue
        {
            get { return Target.DefaultValue; }
            set { Target.DefaultValue = value; }
        }

        public String ValueType
        {
            get { return Target.ValueType; }
            set { Target.ValueType = value; }
        }

        public String Tag
        {
            get { return Target.Tag; }
            set { Target.Tag = value; }
        }

        public Int32 Index
        {
            get { return Target.Index; }
            set { Target.Index = value; }
        }

        [Required]
        public String LocalizationKey
        {
            get { return Target.LocalizationKey; }
            set { Target.LocalizationKey = value; }
        }

        public String ApplicationNames
        {
            get { return Target.ApplicationNames; }
            set { Target.ApplicationNames = value; }
        }

        public String CompactModeFormat
        {
            get { return Target.CompactModeFormat; }
            set { Target.CompactModeFormat = value; }
        }

        public String CustomTemplateEditor
        {
            get { return Target.CustomTemplateEditor; }
            set { Target.CustomTemplateEditor = value; }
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

        #endregion

        public Boolean IncludeInInternalEmailsOnly
        {
            get { return Target.IncludeInInternalEmailsOnly; }
            set { Target.IncludeInInternalEmailsOnly = value; }
        }

        /// <summary>
        /// The range is inclusive and applies only during annotation validation. For example, 5
        /// fails, while 10 and 100 pass. Null also passes, because RangeAttribute treats null as
        /// valid.
        /// </summary>
        [Range(10, 100, ErrorMessage = "Value for {0} must be between {1} and {2}.")]
        public Int32? Width
        {
            get { return Target.Width; }
            set { Target.Width = value; }
        }

        public Boolean IsActive
        {
            get { return Target.IsActive; }
            set { Target.IsActive = value; }
        }

        public Boolean IsDeleted
        {
            get { return Target.IsDeleted; }
            set { Target.IsDeleted = value; }
        }

        public String ExportField
        {
            get { return Target.ExportField; }
            set { Target.ExportField = value; }
        }

        #endregion

        #region ListOfValues handling

        /// <summary>
        /// Returns null while Id is 0. Without reload, it wraps whatever collection the entity
        /// currently holds. With reload, it first checks that the collection exists and calls Load,
        /// returning null if either step fails.
        /// </summary>
        public IEnumerable<ShSlAttributeListValue> GetListValues(Boolean reload = false)
        {
            if (Target.Id == 0)
                return null;

            if (!reload)
                return ShSlAttributeListValueCollection.FillList(Target.ListOfValues);

            return Target.ListOfValues != null && Target.ListOfValues.Load()
                ? ShSlAttributeListValueCollection.FillList(Target.ListOfValues)
                : null;
        }

        #endregion

        #region Relations handling

        /// <summary>
        /// Works like GetListValues, but for relations. On reload it calls Load directly on the
        /// Relations collection, and a false result gives null.
        /// </summary>
        public IEnumerable<ShSlAttributeRelation> GetRelations(Boolean reload = false)
        {
            if (Target.Id == 0)
                return null;

            if (!reload)
                return ShSlAttributeRelationCollection.FillList(Target.Relations);

            return Target.Relations.Load()
                ? ShSlAttributeRelationCollection.FillList(Target.Relations)
                : null;
        }

        #endregion

        #region Collections handling

        /// <summary>
        /// The business collection is created on first use, so adding to a fresh definition does
        /// not need a prior load.
        /// </summary>
        public void AddListValues(ShSlAttributeListValue item)
        {
            if (Target.ListOfValues == null)
                Target.ListOfValues = new ShAttributeListValueCollection();

            Target.ListOfValues.Add(item);
        }

        #endregion

    }
}
