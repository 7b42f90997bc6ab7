/*
 * Wraps a business-layer relation between a parent and a child attribute definition. It exposes
 * the ids, the relation kind and a value as pass-through properties. The related definitions are
 * returned as service-layer wrappers. Implicit operators convert to and from the business type,
 * keeping null as null.
 */
#region usings

using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using System;
using System.ComponentModel.DataAnnotations;

#endregion

namespace VelneNix.Shared.ServiceLayer.Attributes.Objects
{
    public class ShSlAttributeRelation : SlObject<ShAttributeRelation>
    {
        #region Constructors

        public ShSlAttributeRelation()
        {
            targetEntity = new ShAttributeRelation();
        }

        public ShSlAttributeRelation(Int32 id)
        {
            targetEntity = new ShAttributeRelation(id);
        }

        /// <summary>
        /// Adopts the given entity without copying, so the wrapper and the caller share one
        /// instance.
        /// </summary>
        protected internal ShSlAttributeRelation(ShAttributeRelation obj)
        {
            targetEntity = obj;
        }

        #endregion

        #region Operators

        public static implicit operator ShAttributeRelation(ShSlAttributeRelation slObject)
        {
            return slObject == null ? null : slObject.Target;
        }

        public static implicit operator ShSlAttributeRelation(ShAttributeRelation blObject)
        {
            return blObject == null ? null : new ShSlAttributeRelation(blObject);
        }

        #endregion

        #region Enums

        /// <summary>
        /// Kept aligned by position with ShAttributeRelation.RelationType, because the Type
        /// property converts between the two by numeric value.
        /// </summary>
        public enum RelationType
        {
            CopyValueFromParent,
            RenderIfParentValue
        }

        #endregion

        #region Properties

        #region Accessors

        [Required]
        public Int32 ParentAttributeDefinitionId
        {
            get { return Target.ParentAttributeDefinitionId; }
            set { Target.ParentAttributeDefinitionId = value; }
        }

        [Required]
        public Int32 ChildAttributeDefinitionId
        {
            get { return Target.ChildAttributeDefinitionId; }
            set { Target.ChildAttributeDefinitionId = value; }
        }

        [Required]
        public RelationType Type
        {
            // The cast uses the underlying number, so CopyValueFromParent is 0 and
            // RenderIfParentValue is 1 on both sides. Adding or reordering members in only one
            // enum changes what a stored relation means.
            get { return (RelationType)Target.Type; }
            set { Target.Type = (ShAttributeRelation.RelationType)value; }
        }

        public String Value
        {
            get { return Target.Value; }
            set { Target.Value = value; }
        }

        #endregion

        #region Relational

        /// <summary>
        /// Each read passes the business definition through the implicit conversion. That produces
        /// a new wrapper every time, or null when the entity has no such definition.
        /// </summary>
        public ShSlAttributeDefinition ParentAttributeDefinition => Target.ParentAttributeDefinition;

        public ShSlAttributeDefinition ChildAttributeDefinition => Target.ChildAttributeDefinition;

        #endregion

        #endregion
    }
}
