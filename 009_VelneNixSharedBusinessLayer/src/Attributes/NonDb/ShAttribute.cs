/*
 * Pairs one attribute definition with one container and manages that container's values for it.
 * Most descriptive properties forward to the definition and fall back to an empty, false or
 * Undefined default when there is none. Values are fetched lazily into a collection filtered by
 * container type, container id and definition id. The add, set and remove methods edit that
 * in-memory collection under required, validity, duplicate and min/max count rules, and Save or
 * Update then persist it. Update compares the edited collection with a freshly loaded copy and
 * runs deletes, inserts and updates in one transaction.
 */
using System;
using System.Linq;
using VelneNix.Shared.BusinessLayer.Attributes.Enums;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.Comparers;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Shared.BusinessLayer.Attributes.NonDb
{
    public class ShAttribute : NonDbEntity, IAttribute
    {
        #region Attributes

        private IAttributeContainer container;
        /// <summary>
        /// Set only by the constructors. When it is null the forwarding properties return defaults
        /// and most methods return false.
        /// </summary>
        private ShAttributeDefinition definition;
        /// <summary>
        /// Only the Values getter assigns this; once set it is returned on every later read.
        /// </summary>
        private ShAttributeValueCollection values;

        #endregion

        #region Constructors

        /// <summary>
        /// With neither container nor definition, Values yields an empty collection and Load
        /// returns false.
        /// </summary>
        public ShAttribute()
        {
        }

        public ShAttribute(IAttributeContainer container)
        {
            this.container = container;
        }

        public ShAttribute(IAttributeContainer container, ShAttributeDefinition attributeDefinition)
            : this(container)
        {
            definition = attributeDefinition;
        }

        #endregion

        #region Public Properties

        public IAttributeContainer Container
        {
            get { return container; }
        }

        public ShAttributeDefinition Definition
        {
            get { return definition; }
        }

        public string Name
        {
            get
            {
                if (definition == null)
                {
                    return string.Empty;
                }

                return definition.Name;
            }
        }

        public string Description
        {
            get
            {
                if (definition == null)
                {
                    return string.Empty;
                }

                return definition.Description;
            }
        }

        public string Tag
        {
            get
            {
                if (definition == null)
                {
                    return string.Empty;
                }

                return definition.Tag;
            }
        }

        public int Index
        {
            get
            {
                if (definition == null)
                {
                    return 0;
                }

                return definition.Index;
            }
            // Setting needs a definition: the index is stored on the definition, not on this
            // attribute.
            set { definition.Index = value; }
        }

        public int? Width
        {
            get
            {
                if (definition == null)
                {
                    return null;
                }

                return definition.Width;
            }
        }

        public string LocalizationKey
        {
            get
            {
                if (definition == null)
                {
                    return string.Empty;
                }

                return definition.LocalizationKey;
            }
        }

        public string DefaultValue
        {
            get
            {
                if (definition == null)
                {
                    return string.Empty;
                }

                return definition.DefaultValue;
            }
        }

        public ShAttributeContainerDefinition ContainerDefinition
        {
            get
            {
                if (definition == null)
                {
                    return ShAttributeContainerDefinition.Undefined;
                }

                return definition.AttributeContainerDefinition;
            }
        }

        public AttributeDataType DataType
        {
            get
            {
                if (definition == null)
                {
                    return AttributeDataType.Undefined;
                }

                return definition.AttributeDataType;
            }
        }

        public AttributeValueType ValueType
        {
            get
            {
                if (definition == null)
                {
                    return AttributeValueType.Undefined;
                }

                return definition.AttributeValueType;
            }
        }

        public bool IsRequired
        {
            get
            {
                if (definition == null)
                {
                    return false;
                }

                return definition.IsRequired;
            }
        }

        public bool IsPrintable
        {
            get
            {
                if (definition == null)
                {
                    return false;
                }

                return definition.IsPrintable;
            }
        }

        public bool IsSearchable
        {
            get
            {
                if (definition == null)
                {
                    return false;
                }

                return definition.IsSearchable;
            }
        }

        public bool IsExportable
        {
            get
            {
                if (definition == null)
                {
                    return false;
                }

                return definition.IsExportable;
            }
        }

        public bool IncludeInactiveAndArchived
        {
            get
            {
                if (definition == null)
                {
                    return false;
                }

                return definition.IncludeInactiveAndArchived;
            }
        }

        public ShAttributeListValueCollection ListValues
        {
            get
            {
                if (definition == null)
                {
                    // A fresh empty collection on every call when there is no definition, so
                    // anything added to it is not kept.
                    return new ShAttributeListValueCollection();
                }

                return definition.ListOfValues;
            }
        }

        public ShAttributeValueCollection Values
        {
            get
            {
                if (values != null)
                    return values;

                // The filtered collection needs a defined container type and non-zero ids for both
                // the container and the definition, for example container type "Order", container
                // id 42 and definition id 7. Load(true), GetValue(true) and
                // GetReferenceValueDisplayName(true) call Load on it explicitly.
                if (ContainerDefinition != ShAttributeContainerDefinition.Undefined &&
                    Container != null && Container.Id != 0 &&
                    Definition != null && Definition.Id != 0)
                {
                    values = new ShAttributeValueCollection(
                        ShAttributeValueCollection.Filter.ByContainerTypeAndContainerAndDefinition,
                        ContainerDefinition.Name, Container.Id, Definition.Id);
                }
                else
                {
                    // An unsaved container (Id 0) or a missing definition gets an empty
                    // collection. The choice is made once, so this empty collection stays cached
                    // even after the container later gets an id.
                    values = new ShAttributeValueCollection();
                }

                return values;
            }
        }

        public bool IncludeInInternalEmailsOnly
        {
            get
            {
                if (definition == null)
                {
                    return false;
                }

                return definition.IncludeInInternalEmailsOnly;
            }
        }


        public bool IsActive
        {
            get
            {
                if (definition == null)
                {
                    return false;
                }

                return definition.IsActive;
            }
        }

        public bool IsDeleted
        {
            get
            {
                if (definition == null)
                {
                    return false;
                }

                return definition.IsDeleted;
            }
        }

        #endregion

        #region Public Methods

        #region Database

        /// <summary>
        /// Loads the definition (and its list of values) but not this container's values.
        /// </summary>
        public bool Load()
        {
            return Load(false);
        }

        /// <summary>
        /// Steps run in order: definition, then the list of values for List-typed attributes only,
        /// then the values if requested. The first failure returns false, and parts loaded before
        /// it stay loaded.
        /// </summary>
        public bool Load(bool loadValues)
        {
            if (definition == null)
            {
                return false;
            }

            if (!definition.Load())
            {
                return false;
            }

            if (definition.AttributeValueType == AttributeValueType.List)
            {
                if (!definition.ListOfValues.Load())
                {
                    return false;
                }
            }

            if (loadValues)
            {
                if (!Values.Load())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Saves the values one by one with no transaction; the first failure returns false, and
        /// values saved before it stay saved.
        /// </summary>
        public bool Save()
        {
            if (Values == null)
            {
                return false;
            }

            foreach (ShAttributeValue value in Values)
            {
                if (!value.Save())
                {
                    return false;
                }
            }

            return true;
        }

        public bool Update()
        {
            if (Values == null)
            {
                return false;
            }

            // A freshly loaded copy of what is stored for this container and definition, which is
            // diffed against the edited Values. Container and Definition must be set, because
            // their ids are read here without a null check.
            var originalValues = new ShAttributeValueCollection(
                ShAttributeValueCollection.Filter.ByContainerTypeAndContainerAndDefinition,
                ContainerDefinition.Name, Container.Id, Definition.Id);

            originalValues.Load();

            // Except, Where and Intersect are deferred, so they are evaluated as each loop below
            // enumerates them. Example: stored {A, B} and edited {B, C} delete A, add C and update
            // B.
            var valuesToDelete = originalValues.Except(Values, new UniqueEntityPrimaryEqualityComparer<ShAttributeValue>());
            // A value counts as new when the stored collection's indexer returns null for its
            // UniqueId.
            var valuesToAdd = Values.Where(value => originalValues[value.UniqueId] == null);
            // Intersect yields the edited in-memory instances that are also stored.
            var valuesToUpdate = Values.Intersect(originalValues, new UniqueEntityPrimaryEqualityComparer<ShAttributeValue>());

            using (var context = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    // Deletes run first, then inserts, then updates. Any step that returns false
                    // rolls back and returns false, and the commit happens only after all three
                    // loops succeed.
                    foreach (var value in valuesToDelete)
                    {
                        if (!value.Delete())
                        {
                            context.Transaction.Rollback();
                            return false;
                        }
                    }

                    foreach (var value in valuesToAdd)
                    {
                        // A value added through AddValue(ShAttributeValue) may carry none of these
                        // links, so they are stamped from this attribute before saving.
                        value.AttributeDefinition = Definition;
                        value.AttributeContainerDefinition = Definition.AttributeContainerDefinition;
                        value.Container = Container;
                        if (!value.Save())
                        {
                            context.Transaction.Rollback();
                            return false;
                        }
                    }

                    foreach (var value in valuesToUpdate)
                    {
                        if (!value.Update())
                        {
                            context.Transaction.Rollback();
                            return false;
                        }
                    }

                    context.Transaction.Commit();
                }
                catch (Exception exception)
                {
                    // Exceptions do not propagate: the transaction is rolled back, the exception
                    // is logged, and the method reports false.
                    context.Transaction.Rollback();

                    StaticProxy.Logger.Log(exception);

                    return false;
                }
            }

            return true;
        }

        #endregion

        #region Values

        /// <summary>
        /// Adds without any of the string overload's checks, so duplicates or values past
        /// MaxValueCount can get in; it always returns true.
        /// </summary>
        public bool AddValue(ShAttributeValue value)
        {
            Values.Add(value);

            return true;
        }

        /// <summary>
        /// Checks run in order: required, validity, duplicate, then count. Because HasValue("") is
        /// true once an empty value exists, a second empty string is refused even when the
        /// attribute is optional.
        /// </summary>
        public bool AddValue(string strValue, string displayName = null)
        {
            if (Definition == null || Container == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(strValue) && Definition.IsRequired)
            {
                return false;
            }

            if (!IsValueValid(strValue))
            {
                return false;
            }

            if (HasValue(strValue))
            {
                return false;
            }

            // With MaxValueCount 3 and three values present, 3 < 4 and the add is refused.
            if (MaxValueCount < ValueCount + 1)
            {
                return false;
            }

            Values.Add(new ShAttributeValue(Container, Definition, strValue, displayName));
            return true;
        }

        public bool HasValue(string strValue)
        {
            // Exact ordinal string comparison; a null argument matches values whose Value is null.
            return Values.Any(val => val.Value == strValue);
        }

        /// <summary>
        /// Only for Single-valued attributes. With no value yet it goes through AddValue, so the
        /// required, duplicate and count rules apply. Otherwise the first value is overwritten in
        /// place.
        /// </summary>
        public bool SetSingleValue(string strValue)
        {
            if (Definition == null)
            {
                return false;
            }

            if (Definition.AttributeValueType != AttributeValueType.Single)
            {
                return false;
            }

            if (Values == null)
            {
                return false;
            }

            if (!IsValueValid(strValue))
            {
                return false;
            }

            if (ValueCount == 0)
            {
                return AddValue(strValue);
            }

            Values[0].Value = strValue;

            // For Date and DateTime attributes, DateValue is also parsed from the text using the
            // current culture. Empty or whitespace text leaves DateValue as it was.
            if (!string.IsNullOrWhiteSpace(strValue))
            {
                if (DataType == AttributeDataType.Date || DataType == AttributeDataType.DateTime)
                {
                    Values[0].DateValue = DateTime.Parse(strValue);
                }
            }

            return true;
        }

        public int ValueCount
        {
            get { return Values.Count; }
        }

        /// <summary>
        /// This property and MaxValueCount read the definition directly, so they need a definition
        /// to be set.
        /// </summary>
        public int MinValueCount
        {
            get { return Definition.MinValueCount; }
        }

        public int MaxValueCount
        {
            get { return Definition.MaxValueCount; }
        }

        public bool RemoveValue(string strValue)
        {
            if (Definition == null || Container == null)
            {
                return false;
            }

            if (!HasValue(strValue))
            {
                return false;
            }

            // With MinValueCount 1 and a single value, 0 < 1 and the removal is refused.
            if (ValueCount - 1 < MinValueCount)
            {
                return false;
            }

            ShAttributeValue removeValue = null;

            // Only the first value with matching text is removed.
            foreach (ShAttributeValue val in Values)
            {
                if (val.Value == strValue)
                {
                    removeValue = val;
                    break;
                }
            }

            Values.Remove(removeValue);

            return true;
        }

        /// <summary>
        /// AddValue's checks, then the value goes in at index instead of at the end.
        /// </summary>
        public bool AddValueAtIndex(int index, string strValue)
        {
            // An index equal to ValueCount is allowed and appends at the end.
            if (Definition == null || Container == null || index < 0 || index > ValueCount)
            {
                return false;
            }

            if ((string.IsNullOrEmpty(strValue) && Definition.IsRequired) || !IsValueValid(strValue) || HasValue(strValue) || MaxValueCount < ValueCount + 1)
            {
                return false;
            }

            // The new value is inserted into the collection's underlying Items list, with no
            // display name.
            Values.Items.Insert(index, new ShAttributeValue(Container, Definition, strValue, null));
            return true;
        }

        /// <summary>
        /// Overwrites the value at index in place.
        /// </summary>
        public bool SetValueAtIndex(int index, string strValue)
        {
            // Checks only index range and validity; the required, duplicate and count rules of
            // AddValue are not applied here.
            if (Definition == null || Values == null || index < 0 || index >= ValueCount || !IsValueValid(strValue))
            {
                return false;
            }

            Values[index].Value = strValue;
            return true;
        }

        /// <summary>
        /// RemoveValue(string)'s rule for this value object: refused below MinValueCount.
        /// </summary>
        public bool RemoveValue(ShAttributeValue value)
        {
            if (Definition == null || Container == null || value == null || ValueCount - 1 < MinValueCount)
            {
                return false;
            }

            // The result comes from the collection, so a value not present returns false.
            return Values.Remove(value);
        }

        public bool IsValueValid(string strValue)
        {
            if (Definition == null)
            {
                return false;
            }

            // Validity is decided entirely by the definition; without one every value is invalid.
            return Definition.IsValueValid(strValue);
        }

        public bool IsValueValid(object objValue)
        {
            if (Definition == null)
            {
                return false;
            }

            return Definition.IsValueValid(objValue);
        }
        #endregion

        /// <summary>
        /// Taken from the definition, so attributes built from the same definition on different
        /// containers share a UniqueId. It is empty when there is no definition.
        /// </summary>
        public override string UniqueId
        {
            get
            {
                if (Definition != null)
                {
                    return Definition.UniqueId;
                }

                return string.Empty;
            }
        }

        #endregion

        #region Public Override Methods

        /// <summary>
        /// A definition named "Color" with null type strings gives "Name=[Color], Type=[n/a,n/a],
        /// Values=[...]", where the last part is the values collection's own ToString.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Name=[{0}], Type=[{1},{2}], Values=[{3}]",
                Definition != null ? (Name ?? "n/a") : "n/a",
                Definition != null ? (Definition.ValueType ?? "n/a") : "n/a",
                Definition != null ? (Definition.DataType ?? "n/a") : "n/a",
                (Values == null ? "n/a" : Values.ToString())
            );
        }

        #endregion

        #region Other helper Methods
        /// <summary>
        /// Returns the display name of the first value when the attribute is a reference
        /// and that value is set
        /// </summary>
        public string GetReferenceValueDisplayName(bool reloadValues = false)
        {
            // With reloadValues the cached Values collection is reloaded before the first value is
            // read.
            if (reloadValues)
                Values.Load();

            var vals = this.Values;

            if (vals != null && vals.Count() > 0)
            {
                ShAttributeValue firstValue = vals.FirstOrDefault();
                if (firstValue.Value != null)
                {
                    // The first value is given this attribute's definition before its typed value
                    // is read.
                    firstValue.AttributeDefinition = Definition;

                    object objValue = firstValue.TypedValue.ValueFromObject();

                    if (this.DataType == AttributeDataType.Reference)
                    {
                        bool result = true;

                        // A Reference's typed value is read as a string id. Null or empty becomes
                        // "0", and "0" means no reference and yields null, while an id such as
                        // "15" returns the first value's DisplayName. Every other data type also
                        // yields null.
                        string dependenciesId = string.IsNullOrEmpty((string)objValue) ? "0" : (string)objValue;

                        if (dependenciesId == "0")
                            result = false;

                        if (result)
                            return firstValue.DisplayName;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Return the Object value of the first ShAttributeValue or false if datatype is boolean
        /// </summary>
        public object GetValue(bool reloadValues = false)
        {
            // Only the first value is returned, even for multi-valued attributes.
            if (reloadValues)
                Values.Load();

            var vals = this.Values;

            if (vals != null && vals.Count() > 0)
            {
                ShAttributeValue firstValue = vals.FirstOrDefault();
                if (firstValue.Value != null)
                {
                    firstValue.AttributeDefinition = Definition;

                    return firstValue.TypedValue.ValueFromObject();
                }
            }

            // A Boolean attribute with no stored value, or with a null first value, reads as false
            // rather than null; other data types give null.
            if (DataType == AttributeDataType.Boolean)
                return false;

            return null;
        }

        #endregion
    }
}
