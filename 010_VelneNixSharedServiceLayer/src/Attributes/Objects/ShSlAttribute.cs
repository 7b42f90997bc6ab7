/*
 * Wraps an ShAttribute business entity, kept in the inherited targetEntity field, in a
 * service-layer object. Almost every member forwards to that entity: the properties expose its
 * fields, Index is the only one that can be written, and the value and display-name methods pass
 * straight through. The list-value and value methods wrap the entity's collections in
 * service-layer lists and can reload them first. Implicit conversions let either type be passed
 * where the other is expected.
 */
using System;
using System.Collections.Generic;
using VelneNix.Shared.BusinessLayer.Attributes.Enums;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Attributes.ObjectCollections;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Shared.ServiceLayer.Attributes.Objects
{
    public class ShSlAttribute : SlNonDbObject
    {
        /// <summary>
        /// Casts the inherited field on every access, so an entity of another type there throws
        /// InvalidCastException on the first use of any forwarding member.
        /// </summary>
        protected internal ShAttribute Target { get { return (ShAttribute)targetEntity; } }
        public IAttributeContainer Container { get { return Target.Container; } }
        /// <summary>
        /// Throws InvalidCastException when the entity's definition is not an
        /// ShSlAttributeDefinition instance.
        /// </summary>
        public ShSlAttributeDefinition Definition { get { return (ShSlAttributeDefinition)Target.Definition; } }
        public string Name { get { return Target.Name; } }
        public string Description { get { return Target.Description; } }
        public string Tag { get { return Target.Tag; } }
        /// <summary>
        /// The only settable property; the new index is written straight onto the wrapped entity.
        /// </summary>
        public int Index { get { return Target.Index; } set { Target.Index = value; } }
        public int? Width { get { return Target.Width; } }
        public string LocalizationKey { get { return Target.LocalizationKey; } }
        public string DefaultValue { get { return Target.DefaultValue; } }

        public ShAttributeContainerDefinition ContainerDefinition { get { return Target.ContainerDefinition; } }
        public AttributeDataType DataType { get { return Target.DataType; } }
        public AttributeValueType ValueType { get { return Target.ValueType; } }
        public bool IsRequired { get { return Target.IsRequired; } }
        public bool IsPrintable { get { return Target.IsPrintable; } }
        public bool IsSearchable { get { return Target.IsSearchable; } }
        public bool IsExportable { get { return Target.IsExportable; } }
        public bool IncludeInactiveAndArchived { get { return Target.IncludeInactiveAndArchived; } }
        public bool IncludeInInternalEmailsOnly { get { return Target.IncludeInInternalEmailsOnly; } }

        public bool IsActive { get { return Target.IsActive; } }
        public bool IsDeleted { get { return Target.IsDeleted; } }

        /// <summary>
        /// With reload false, the entity's list values are wrapped as they currently stand, with no
        /// load. With reload true they are loaded first, and a failed load yields null rather than
        /// an empty sequence, so callers must check for null.
        /// </summary>
        public IEnumerable<ShSlAttributeListValue> GetListValues(bool reload = false)
        {
            if (reload)
            {
                if (Target.ListValues.Load())
                {
                    return ShSlAttributeListValueCollection.FillList(Target.ListValues);
                }
                else
                {
                    return default(IEnumerable<ShSlAttributeListValue>);
                }
            }
            else
            {
                return ShSlAttributeListValueCollection.FillList(Target.ListValues);
            }
        }

        /// <summary>
        /// Follows the same pattern as GetListValues, with one more guard: a reload is only tried
        /// when the container's Id is not 0, and otherwise null comes back without touching the
        /// collection. A failed reload also returns null.
        /// </summary>
        public IEnumerable<ShSlAttributeValue> GetValues(bool reload = false)
        {
            if (reload)
            {
                if (Container.Id != 0)
                {
                    if (Target.Values.Load())
                    {
                        return ShSlAttributeValueCollection.FillList(Target.Values);
                    }
                    else
                    {
                        return default(IEnumerable<ShSlAttributeValue>);
                    }
                }
                else
                {
                    return default(IEnumerable<ShSlAttributeValue>);
                }
            }
            else
            {
                return ShSlAttributeValueCollection.FillList(Target.Values);
            }
        }

        public object GetValue(bool reloadValues = false)
        {
            return Target.GetValue(reloadValues);
        }

        public string GetReferenceValueDisplayName(bool reloadValues = false)
        {
            return Target.GetReferenceValueDisplayName(reloadValues);
        }

        public bool AddValue(ShSlAttributeValue value)
        {
            return Target.AddValue(value);
        }

        public bool AddValue(string value, string displayName)
        {
            return Target.AddValue(value, displayName);
        }

        /// <summary>
        /// Starts from a new, empty ShAttribute entity.
        /// </summary>
        public ShSlAttribute()
        {
            this.targetEntity = new ShAttribute();
        }

        protected internal ShSlAttribute(ShAttribute attribute)
        {
            this.targetEntity = attribute;
        }

        /// <summary>
        /// Builds a new entity tied to the given container and definition; nothing is loaded here.
        /// </summary>
        public ShSlAttribute(IAttributeContainer container, ShSlAttributeDefinition definition)
        {
            this.targetEntity = new ShAttribute(container, definition);
        }

        /// <summary>
        /// Hands back the same wrapped entity instance, so changes made through either reference
        /// are shared; null maps to null.
        /// </summary>
        public static implicit operator ShAttribute(ShSlAttribute slAttribute)
        {
            if (slAttribute != null)
            {
                return slAttribute.Target;
            }
            else
            {
                return default(ShAttribute);
            }
        }

        /// <summary>
        /// Creates a new wrapper on every conversion, so converting one entity twice gives two
        /// distinct wrapper objects around the same entity; null maps to null.
        /// </summary>
        public static implicit operator ShSlAttribute(ShAttribute attribute)
        {
            if (attribute != null)
            {
                return new ShSlAttribute(attribute);
            }
            else
            {
                return default(ShSlAttribute);
            }
        }
    }
}
