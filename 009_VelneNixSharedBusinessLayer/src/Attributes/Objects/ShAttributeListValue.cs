/*
 * Represents one stored list value of an attribute definition, kept in the
 * shared.AttributeListValue table through private fields that carry Column attributes. An instance
 * is built empty, by id, by value, or with a filter and arguments, and the filter and arguments
 * only change what Load does. The related definition is created lazily from the stored id and is
 * kept in step with that id when it is assigned. Save sends rows that already have an id to Update
 * and all other rows to the base save.
 */
namespace VelneNix.Shared.BusinessLayer.Attributes.Objects
{
    using ObjectCollections;
    using EntitiesBase = Entities.Base;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using DAL;

    [Table("shared.AttributeListValue")]
    public class ShAttributeListValue : EntitiesBase.PersistentEntity
    {
        #region Enums
        /// <summary>
        /// Picked by the filter constructor; None, the default, makes Load use the base loading.
        /// </summary>
        public enum Filter
        {
            None,

            ByAttributeDefinitionAndValue
        }
        #endregion

        #region Constants
        /// <summary>
        /// Name of the query and its parameter names, as passed to base.Load for the filtered
        /// lookup.
        /// </summary>
        private const string BY_ATTRIBUTE_DEFINITION_AND_VALUE = "ByAttributeDefinitionAndValue";
        private const string ATTRIBUTE_DEFINITION_ID = "AttributeDefinitionId";
        private const string VALUE = "Value";
        #endregion

        #region Fields
        /// <summary>
        /// The key has no public setter, so it is set only by the id constructor or by loading.
        /// </summary>
        [Key]
        [Column(nameof(Id))]
        private int id;

        [Column(nameof(AttributeDefinitionId))]
        private int attributeDefinitionId;

        [Column(nameof(Index))]
        private int index;

        [Column(nameof(Value))]
        private string value;

        [Column(nameof(LocalizationKey))]
        private string localizationKey;

        [Column(nameof(IsEmptyValue))]
        private bool isEmptyValue;

        /// <summary>
        /// Cache behind the lazy AttributeDefinition property; it has no Column attribute, unlike
        /// the id it mirrors.
        /// </summary>
        private ShAttributeDefinition attributeDefinition;

        private Filter filter;

        /// <summary>
        /// For ByAttributeDefinitionAndValue, args[0] is the definition id and args[1] the value.
        /// </summary>
        private object[] args;


        #endregion

        #region Properties
        public int Id => id;

        public int AttributeDefinitionId
        {
            get { return attributeDefinitionId; }
            set { attributeDefinitionId = value; }
        }

        public int Index
        {
            get { return index; }
            set { index = value; }
        }

        public string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        public string LocalizationKey
        {
            get { return localizationKey; }
            set { localizationKey = value; }
        }

        public ShAttributeDefinition AttributeDefinition
        {
            get
            {
                // An id of 0 means no definition, so the getter returns null. With id 7 and
                // nothing cached, it creates ShAttributeDefinition(7) once and reuses it on later
                // reads.
                if (attributeDefinition == null
                    && attributeDefinitionId != 0)
                {
                    attributeDefinition = new ShAttributeDefinition(attributeDefinitionId);
                }

                return attributeDefinition;
            }
            set
            {
                // Assigning keeps the id column in step with the object, and null resets the id to
                // 0.
                if (value != null)
                {
                    attributeDefinitionId = value.Id;
                }
                else
                {
                    attributeDefinitionId = 0;
                }

                attributeDefinition = value;
            }
        }

        public string Metadata { get; set; }

        public bool IsEmptyValue
        {
            get { return isEmptyValue; }
            set { isEmptyValue = value; }
        }
        #endregion

        #region Constructors
        public ShAttributeListValue()
        {
        }

        public ShAttributeListValue(int id)
        {
            this.id = id;
        }

        public ShAttributeListValue(string value)
        {
            this.value = value;
        }

        public ShAttributeListValue(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }
        #endregion

        #region Methods

        public override bool Load()
        {
            switch (this.filter)
            {
                case Filter.ByAttributeDefinitionAndValue:
                    // Needs at least two arguments; with fewer, indexing args throws before any
                    // query runs.
                    return base.Load(BY_ATTRIBUTE_DEFINITION_AND_VALUE, new KeyValuePair<string, object>(ATTRIBUTE_DEFINITION_ID, this.args[0]), new KeyValuePair<string, object>(VALUE, this.args[1]));
                default:
                    return base.Load();
            }
        }

        /// <summary>
        /// Loading, updating, deleting and inserting are allowed unconditionally.
        /// </summary>
        public override bool CanLoad()
        {
            return true;
        }

        public override bool CanUpdate()
        {
            return true;
        }

        public override bool CanDelete()
        {
            return true;
        }

        public override bool CanInsert()
        {
            return true;
        }

        public override bool Update()
        {
            // A row without an id is refused with false, and base.Update is not called.
            if (this.Id == 0)
            {
                return false;
            }

            return base.Update();
        }

        public override bool Save()
        {
            // A row with id 12 is updated, while a row with id 0 goes to base.Save.
            if (Id != 0)
            {
                return Update();
            }
            else
            {
                return base.Save();
            }
        }
        #endregion
    }
}
