/*
 * Maps one row of shared.AttributeRelation, which ties a parent attribute definition to a child
 * one with a RelationType and an optional string Value. The rows's id columns and the cached
 * definition objects are kept in step through the navigation property setters. The getters build a
 * definition object from its stored id on first access. The three-argument constructor goes
 * through those setters so that both ids are derived from the objects passed in.
 */
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Shared.BusinessLayer.Attributes.Objects
{
    [Table("shared.AttributeRelation")]
    public class ShAttributeRelation : PersistentEntity
    {
        #region Enums

        /// <summary>
        /// Members take the implicit values 0 and 1, so reordering or inserting members changes the
        /// numbers behind existing values.
        /// </summary>
        public enum RelationType
        {
            CopyValueFromParent,
            RenderIfParentValue
        }

        #endregion

        #region Fields

        [Key]
        [Column("Id")]
        private Int32 id;

        [Column("ParentAttributeDefinitionId")]
        private Int32 parentAttributeDefinitionId;
        [Column("ChildAttributeDefinitionId")]
        private Int32 childAttributeDefinitionId;
        [Column("RelationType")]
        private RelationType type;
        [Column("Value")]
        private String value;

        /// <summary>
        /// These carry no Column attribute; they cache the definition objects that stand behind the
        /// two id fields.
        /// </summary>
        private ShAttributeDefinition parentAttributeDefinition;
        private ShAttributeDefinition childAttributeDefinition;

        #endregion

        #region Properties

        public Int32 Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public Int32 ParentAttributeDefinitionId
        {
            get { return this.parentAttributeDefinitionId; }
            set { this.parentAttributeDefinitionId = value; }
        }

        public Int32 ChildAttributeDefinitionId
        {
            get { return this.childAttributeDefinitionId; }
            set { this.childAttributeDefinitionId = value; }
        }

        public RelationType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        public String Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        public ShAttributeDefinition ParentAttributeDefinition
        {
            get
            {
                // A definition is built only when none is cached and the id is nonzero, so an id
                // of 0 means no parent and the getter returns null; with id 5 the first call
                // creates ShAttributeDefinition(5) and later calls return that same instance.
                if (this.parentAttributeDefinition == null && this.parentAttributeDefinitionId != 0)
                {
                    this.parentAttributeDefinition = new ShAttributeDefinition(this.parentAttributeDefinitionId);
                }

                return this.parentAttributeDefinition;
            }
            set
            {
                // Setting a definition copies its Id into the column field, and setting null
                // resets the id to 0, which the getter then reads as no parent.
                if (value != null)
                {
                    this.parentAttributeDefinitionId = value.Id;
                }
                else
                {
                    this.parentAttributeDefinitionId = 0;
                }

                this.parentAttributeDefinition = value;
            }
        }

        public ShAttributeDefinition ChildAttributeDefinition
        {
            get
            {
                // Same lazy rule as the parent: id 0 yields null, otherwise the built instance is
                // cached and reused.
                if (this.childAttributeDefinition == null && this.childAttributeDefinitionId != 0)
                {
                    this.childAttributeDefinition = new ShAttributeDefinition(this.childAttributeDefinitionId);
                }

                return this.childAttributeDefinition;
            }
            set
            {
                // Keeps ChildAttributeDefinitionId in step with the assigned object, using 0 for
                // null.
                if (value != null)
                {
                    this.childAttributeDefinitionId = value.Id;
                }
                else
                {
                    this.childAttributeDefinitionId = 0;
                }

                this.childAttributeDefinition = value;
            }
        }

        #endregion

        #region Constructors

        public ShAttributeRelation() { }

        /// <summary>
        /// Only the key is set; Type keeps its default, CopyValueFromParent, because that member
        /// has the value 0.
        /// </summary>
        public ShAttributeRelation(Int32 id)
        {
            this.id = id;
        }

        /// <summary>
        /// Assigns through the property setters, so the id fields follow the given definitions.
        /// </summary>
        public ShAttributeRelation(ShAttributeDefinition parentDefinition, ShAttributeDefinition childDefinition, RelationType relationType)
        {
            this.ParentAttributeDefinition = parentDefinition;
            this.ChildAttributeDefinition = childDefinition;
            // The type is written to the field directly, and Value stays null.
            this.type = relationType;
        }

        #endregion
    }
}
