/*
 * Represents one attribute definition stored in the shared.AttributeDefinition table, together
 * with the list values it allows, and handles validating, saving, updating and archiving it. Value
 * type and data type are stored as enum names in string fields and parsed on each read.
 * ListOfValues loads lazily: either the stored list values, or, for reference lists, rows returned
 * by SQL text held in the first stored value. Save(out) and Update(out) run GetErrors first, then
 * persist inside a transaction context and invalidate the cached per-container definition
 * collection, keyed by container type plus subtype. MinValueCount and MaxValueCount turn value
 * type, IsRequired, Min and Max into allowed value counts.
 */
namespace VelneNix.Shared.BusinessLayer.Attributes.Objects
{
    using EntitiesBase = Entities.Base;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Linq;
    using ConfigurationManagement.Data;
    using ObjectCollections;
    using DAL;
    using Enums;
    using VelneNix.Shared.BusinessLayer.Comparers;

    [Table("shared.AttributeDefinition")]
    public class ShAttributeDefinition : EntitiesBase.ShAuditBase, Interfaces.IAttributeDefinition
    {
        #region Enums

        /// <summary>
        /// Codes collected by GetErrors and returned through the out parameters of Save and Update;
        /// GetErrors reports every failed check, not just the first.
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
            AttribueIsInUsed
        }

        public enum ListValueOrdering
        {
            ByIndex,

            ByValues
        }

        #endregion

        #region Fields

        /// <summary>
        /// Zero marks a definition that is not stored yet. ListOfValues then skips loading,
        /// Save(out) inserts instead of updating, and Update(out) reports DefDoesNotExist.
        /// </summary>
        [Key]
        [Column(nameof(Id))]
        private int id;

        [Column(nameof(Name))]
        private string name;

        [Column(nameof(Description))]
        private string description;

        /// <summary>
        /// Container name, resolved to a container object by AttributeContainerDefinition and used
        /// in the cache keys that Save, Update(out) and Archive invalidate.
        /// </summary>
        [Column(nameof(ContainerType))]
        private string containerType;

        [Column(nameof(ContainerSubType))]
        private int? containerSubType;

        /// <summary>
        /// Holds an AttributeValueType member name. It is exposed raw through ValueType and parsed
        /// through AttributeValueType, so text that names no member throws when AttributeValueType
        /// is read.
        /// </summary>
        [Column(nameof(ValueType))]
        private string valueType;

        [Column(nameof(ReferenceType))]
        private int? referenceType;

        /// <summary>
        /// Holds an AttributeDataType member name, exposed raw through DataType and parsed through
        /// AttributeDataType; GetErrors compares the raw text with the stored row.
        /// </summary>
        [Column(nameof(DataType))]
        private string dataType;

        /// <summary>
        /// For a required List-type definition, Min is the least number of values and feeds
        /// MinValueCount. GetErrors rejects Min above Max, and any Min or Max on a Boolean data
        /// type.
        /// </summary>
        [Column(nameof(Min))]
        private int? min;

        /// <summary>
        /// For a List-type definition, Max is the greatest number of values; a null Max makes
        /// MaxValueCount unbounded (int.MaxValue).
        /// </summary>
        [Column(nameof(Max))]
        private int? max;

        [Column(nameof(IsRequired))]
        private bool isRequired;

        [Column(nameof(IsSearchable))]
        private bool isSearchable;

        [Column(nameof(IsExportable))]
        private bool isExportable;

        [Column(nameof(IncludeInactiveAndArchived))]
        private bool includeInactiveAndArchived;

        [Column(nameof(IsPrintable))]
        private bool isPrintable;

        [Column(nameof(DefaultValue))]
        private string defaultValue;

        [Column(nameof(Tag))]
        private string tag;

        [Column(nameof(Index))]
        private int index;

        [Column(nameof(LocalizationKey))]
        private string localizationKey;

        [Column(nameof(ApplicationNames))]
        private string applicationNames;

        [Column(nameof(CompactModeFormat))]
        private string compactModeFormat;

        [Column(nameof(CustomTemplateEditor))]
        private string customTemplateEditor;

        [Column(nameof(IncludeInInternalEmailsOnly))]
        private bool includeInInternalEmailsOnly;

        [Column(nameof(Width))]
        private int? width;

        /// <summary>
        /// New definitions start active; Archive clears this together with the other visibility
        /// flags.
        /// </summary>
        [Column(nameof(IsActive))]
        private bool isActive = true;

        [Column(nameof(IsDeleted))]
        private bool isDeleted;

        [Column(nameof(ExportField))]
        private string exportField;

        /// <summary>
        /// Not a column. It is filled lazily by the ListOfValues getter, appended to by
        /// LoadReferenceList, and diffed against stored values by Update.
        /// </summary>
        private ShAttributeListValueCollection listOfValues;

        private ShAttributeRelationCollection relations;

        /// <summary>
        /// Records the container type from before the first change made through the ContainerType
        /// setter, so Update(out) can also invalidate the cache key of the old container. It stays
        /// null until a set happens while containerType is non-null.
        /// </summary>
        private string initialContainerType;
        #endregion

        #region Constructors
        public ShAttributeDefinition()
        {
            // Stores the text "Undefined" in valueType. Reading AttributeValueType returns
            // Undefined for this and for an empty field alike.
            AttributeValueType = AttributeValueType.Undefined;
        }

        public ShAttributeDefinition(int id)
            : this()
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        public string ContainerType
        {
            get { return containerType; }
            set
            {
                // Only the first captured value is kept; later sets leave initialContainerType
                // alone, so it keeps the value from before every change.
                if (initialContainerType == null)
                {
                    initialContainerType = containerType;
                }
                containerType = value;
            }
        }

        public int? ContainerSubType
        {
            get { return this.containerSubType; }
            set { this.containerSubType = value; }
        }

        public AttributeValueType AttributeValueType
        {
            get
            {
                if (string.IsNullOrEmpty(valueType))
                {
                    return AttributeValueType.Undefined;
                }

                // Enum.Parse is case-sensitive here and throws ArgumentException when the stored
                // text is not a member name.
                return (AttributeValueType)Enum.Parse(typeof(AttributeValueType), valueType);
            }

            set
            {
                valueType = value.ToString();
            }
        }

        public AttributeDataType AttributeDataType
        {
            get
            {
                if (string.IsNullOrEmpty(dataType))
                {
                    return AttributeDataType.Undefined;
                }

                return (AttributeDataType)Enum.Parse(typeof(AttributeDataType), dataType);
            }

            set
            {
                dataType = value.ToString();
            }
        }

        public string DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }

        public int? ReferenceType
        {
            get { return referenceType; }
            set { referenceType = value; }
        }

        /// <summary>
        /// The setter writes containerType directly, so unlike ContainerType it does not record
        /// initialContainerType.
        /// </summary>
        public ShAttributeContainerDefinition AttributeContainerDefinition
        {
            get
            {
                if (string.IsNullOrEmpty(containerType))
                {
                    return ShAttributeContainerDefinition.Undefined;
                }

                // Looks the container up by name on every read, with no caching in this class.
                // GetErrors reports ContainerIsNotDefined when the lookup yields Undefined.
                return StaticProxy.AttributeManager.ContainerManager.GetContainerByName(containerType);
            }

            set
            {
                containerType = value.Name;
            }
        }

        public int? Min
        {
            get { return min; }
            set { min = value; }
        }

        public int? Max
        {
            get { return max; }
            set { max = value; }
        }

        public bool IsRequired
        {
            get { return isRequired; }
            set { isRequired = value; }
        }

        public bool IsSearchable
        {
            get { return isSearchable; }
            set { isSearchable = value; }
        }

        public bool IsExportable
        {
            get { return isExportable; }
            set { isExportable = value; }
        }

        public bool IncludeInactiveAndArchived
        {
            get { return includeInactiveAndArchived; }
            set { includeInactiveAndArchived = value; }
        }

        public bool IsPrintable
        {
            get { return isPrintable; }
            set { isPrintable = value; }
        }

        public ShAttributeListValueCollection ListOfValues
        {
            get
            {
                // List type: the first read creates an empty collection, and when the definition
                // is stored it replaces it with one filtered by this id. Update calls Load on that
                // collection explicitly before diffing it.
                if (AttributeValueType == AttributeValueType.List)
                {
                    if (listOfValues == null)
                    {
                        listOfValues = new ShAttributeListValueCollection();

                        if (id != 0)
                        {
                            listOfValues = new ShAttributeListValueCollection(ShAttributeListValueCollection.Filter.ByAttributeDefinition, id);
                        }
                    }
                }
                else if (AttributeValueType == AttributeValueType.ReferenceList)
                {
                    // ReferenceList type: nothing is loaded for an unsaved definition, so the
                    // getter returns null there. Single and Undefined types return whatever was
                    // last assigned, which may be null.
                    if (listOfValues == null && id != 0)
                    {
                        // Creating the collection before querying means a missing, empty or blank
                        // first value still leaves an empty collection, so later reads do not
                        // query again.
                        listOfValues = new ShAttributeListValueCollection();
                        ShAttributeListValueCollection referenceCollection = new ShAttributeListValueCollection(ShAttributeListValueCollection.Filter.ByAttributeDefinition, id);

                        referenceCollection.Load();

                        // The first stored list value holds the command text that
                        // LoadReferenceList executes; its rows become the list values.
                        if (referenceCollection.Count > 0 && !string.IsNullOrWhiteSpace(referenceCollection.FirstOrDefault().Value))
                        {
                            bool isSuccess = false;

                            // An existing ambient context is reused so the query runs on its
                            // connection and transaction. Otherwise a temporary context is opened
                            // and disposed right after the query.
                            if (DatabaseAccessContext.CurrentContext == null)
                            {
                                using (DatabaseAccessContext databaseAccessContext = new DatabaseAccessContext())
                                {
                                    isSuccess = LoadReferenceList(referenceCollection.FirstOrDefault().Value, databaseAccessContext);
                                }
                            }
                            else
                            {
                                isSuccess = LoadReferenceList(referenceCollection.FirstOrDefault().Value, DatabaseAccessContext.CurrentContext);
                            }

                            // A failed load discards any rows already appended. For example, rows
                            // with Index "3" and "x" add one value, then mark failure, and the
                            // list is reset to empty.
                            if (!isSuccess)
                            {
                                listOfValues = new ShAttributeListValueCollection();
                            }
                        }
                    }
                }

                return listOfValues;
            }
            set
            {
                listOfValues = value;
            }
        }

        public string DefaultValue
        {
            get { return defaultValue; }
            set { defaultValue = value; }
        }

        public string ValueType
        {
            get { return valueType; }
            set { valueType = value; }
        }

        public string Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public int Index
        {
            get
            {
                return index;
            }

            set
            {
                index = value;
            }
        }

        public string LocalizationKey
        {
            get { return localizationKey; }
            set { localizationKey = value; }
        }

        public string ApplicationNames
        {
            get { return applicationNames; }
            set { applicationNames = value; }
        }

        public string CompactModeFormat
        {
            get { return compactModeFormat; }
            set { compactModeFormat = value; }
        }

        public string CustomTemplateEditor
        {
            get { return customTemplateEditor; }
            set { customTemplateEditor = value; }
        }

        public ShAttributeRelationCollection Relations
        {
            get { return relations; }
            set { relations = value; }
        }

        public bool IncludeInInternalEmailsOnly
        {
            get { return includeInInternalEmailsOnly; }
            set { includeInInternalEmailsOnly = value; }
        }

        public int? Width
        {
            get { return width; }
            set { width = value; }
        }

        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        public bool IsDeleted
        {
            get { return isDeleted; }
            set { isDeleted = value; }
        }

        public string ExportField
        {
            get { return exportField; }
            set { exportField = value; }
        }
        #endregion

        #region Functions

        public override bool Load()
        {
            if (!base.Load())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Single and ReferenceList types write only the definition row, so reference rows are
        /// never written back. Other value types, including Undefined, write nothing and still
        /// return true.
        /// </summary>
        public override bool Update()
        {
            if (AttributeValueType == AttributeValueType.Single || AttributeValueType == AttributeValueType.ReferenceList)
            {
                return base.Update();
            }
            else if (AttributeValueType == AttributeValueType.List)
            {
                // Reloads the stored definition so its stored list values can be diffed against
                // the values held in memory.
                ShAttributeDefinition existingAttDef = new ShAttributeDefinition(id);

                existingAttDef.Load();

                if (existingAttDef.ListOfValues != null)
                {
                    existingAttDef.ListOfValues.Load();
                }
                else
                {
                    existingAttDef.ListOfValues = new ShAttributeListValueCollection();
                }

                // Stored values are compared with current ones through the entity primary
                // comparer. Stored {A, B} against current {B, new C} deletes A, attaches C and
                // updates B. These queries are deferred, so they run during the loops below, after
                // base.Update.
                IEnumerable<ShAttributeListValue> avToDelete = existingAttDef.ListOfValues.Except(ListOfValues, new UniqueEntityPrimaryEqualityComparer<ShAttributeListValue>());
                IEnumerable<ShAttributeListValue> avToAttach = ListOfValues.Where(listValue => existingAttDef.ListOfValues[listValue.UniqueId] == null);
                IEnumerable<ShAttributeListValue> avToUpdate = ListOfValues.Intersect(existingAttDef.ListOfValues, new UniqueEntityPrimaryEqualityComparer<ShAttributeListValue>());

                // A failure at any step rolls back the transaction and returns false, so the
                // definition row and its list values change together or not at all.
                using (DatabaseAccessContext temporaryContext = DatabaseAccessContext.CreateTransactionContext())
                {
                    try
                    {
                        if (!base.Update())
                        {
                            temporaryContext.Transaction.Rollback();
                            return false;
                        }

                        foreach (ShAttributeListValue av in avToDelete)
                        {
                            if (!av.Delete())
                            {
                                temporaryContext.Transaction.Rollback();
                                return false;
                            }
                        }

                        foreach (ShAttributeListValue av in avToAttach)
                        {
                            // New values are linked to this definition before their first save.
                            av.AttributeDefinitionId = this.id;
                            if (!av.Save())
                            {
                                temporaryContext.Transaction.Rollback();
                                return false;
                            }
                        }

                        foreach (ShAttributeListValue av in avToUpdate)
                        {
                            if (!av.Update())
                            {
                                temporaryContext.Transaction.Rollback();
                                return false;
                            }
                        }

                        temporaryContext.Transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        temporaryContext.Transaction.Rollback();
                        StaticProxy.Logger.Log(ex);
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Order: existence check, then validation, then Update, then cache invalidation. The cache
        /// is cleared only after a successful update.
        /// </summary>
        public bool Update(out IList<Error> errors)
        {
            errors = new List<Error>();
            if (Id == 0 || !Exists)
            {
                errors.Add(Error.DefDoesNotExist);
                return false;
            }

            errors = GetErrors();
            if (errors.Count > 0)
            {
                return false;
            }

            if (!Update())
            {
                return false;
            }
            else
            {
                // Uses the pre-change container when one was recorded, otherwise the current one.
                // The subtype is appended with no separator, so container "X" with subtype 5 gives
                // key ..._X5.
                string key = string.Format("PcAttributeDefinitionCollection_GetAllByContainerDefinition_{0}", initialContainerType ?? this.ContainerType);

                if (ContainerSubType.HasValue)
                {
                    key += ContainerSubType.ToString();
                }

                StaticProxy.AttributeManager.CacheProvider.Invalidate(key);

                // If type has changed, remove the present cache key.
                if (initialContainerType != null)
                {
                    // After a container change the new container's cached collection is stale too,
                    // so its key is cleared as well.
                    key = string.Format("PcAttributeDefinitionCollection_GetAllByContainerDefinition_{0}", ContainerType);

                    if (ContainerSubType.HasValue)
                    {
                        key += ContainerSubType.ToString();
                    }

                    StaticProxy.AttributeManager.CacheProvider.Invalidate(key);
                }
            }

            return true;
        }

        /// <summary>
        /// Stored definitions go through Update(out); new ones are validated and then inserted
        /// through Save.
        /// </summary>
        public bool Save(out IList<Error> errors)
        {
            if (Id != 0)
            {
                return Update(out errors);
            }

            errors = GetErrors();
            if (errors.Count > 0)
            {
                return false;
            }

            return Save();
        }

        /// <summary>
        /// Inserts the definition and, for List type, each of its values inside one transaction
        /// context. A list value that fails to save returns false before Commit is reached.
        /// </summary>
        public override bool Save()
        {
            using (DatabaseAccessContext temporaryContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    if (base.Save())
                    {
                        if (AttributeValueType == AttributeValueType.List)
                        {
                            foreach (ShAttributeListValue listValue in ListOfValues)
                            {
                                listValue.AttributeDefinitionId = id;
                                if (!listValue.Save())
                                {
                                    return false;
                                }
                            }
                        }

                        // The cache key is cleared only after the insert has been committed.
                        temporaryContext.Transaction.Commit();
                        string key = string.Format("PcAttributeDefinitionCollection_GetAllByContainerDefinition_{0}", this.ContainerType);

                        if (ContainerSubType.HasValue)
                        {
                            key += ContainerSubType.ToString();
                        }

                        StaticProxy.AttributeManager.CacheProvider.Invalidate(key);
                    }
                    else
                    {
                        temporaryContext.Transaction.Rollback();
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    temporaryContext.Transaction.Rollback();
                    StaticProxy.Logger.Log(ex);
                    return false;
                }
            }

            return true;
        }

        public override bool Delete()
        {
            return base.Delete();
        }

        /// <summary>
        /// Archives the definition without removing it: it is marked deleted and inactive, and the
        /// required, searchable, printable, exportable and internal-email flags are cleared.
        /// Failures come back as localized messages from the Admin resource set. Only base.Update
        /// runs, so list values are left unchanged.
        /// </summary>
        public bool Archive(out IList<string> validationMessages)
        {
            validationMessages = new List<string>();

            // Checked before IsDeleted, so a definition that is missing reports that, and not the
            // "already archived" message.
            if (!Exists)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShAttribute_NotExists_Message"));
                return false;
            }

            if (IsDeleted)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "ShAttribute_AttributeAlreadyArchived_Message"));
                return false;
            }

            using (DatabaseAccessContext temporaryContext = DatabaseAccessContext.CreateTransactionContext())
            {
                try
                {
                    this.IsDeleted = true;
                    this.IsActive = false;
                    this.IsRequired = false;
                    this.IsSearchable = false;
                    this.IsPrintable = false;
                    this.IsExportable = false;
                    this.IncludeInInternalEmailsOnly = false;
                    if (!base.Update())
                    {
                        temporaryContext.Transaction.Rollback();
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Archive_Error_Message"));
                        return false;
                    }
                    string key = string.Format("PcAttributeDefinitionCollection_GetAllByContainerDefinition_{0}", this.ContainerType);
                    if (ContainerSubType.HasValue)
                    {
                        key += ContainerSubType.ToString();
                    }
                    StaticProxy.AttributeManager.CacheProvider.Invalidate(key);
                    temporaryContext.Transaction.Commit();
                }
                catch (Exception ex)
                {
                    temporaryContext.Transaction.Rollback();
                    validationMessages.Add(StaticProxy.Local.GetString("Admin", "Archive_Error_Message"));
                    StaticProxy.Logger.Log(ex);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Wraps the text in a new list value and appends it through the overload below.
        /// </summary>
        public void AddListValue(string value)
        {
            AddListValue(new ShAttributeListValue(value));
        }

        /// <summary>
        /// Requires ListOfValues to be non-null: a List-type definition, or a collection assigned
        /// beforehand. The index is the new position; with two values already present, the added
        /// one gets Index 2.
        /// </summary>
        public void AddListValue(ShAttributeListValue attributeListValue)
        {
            this.ListOfValues.Add(attributeListValue);
            attributeListValue.Index = this.ListOfValues.Count - 1;
        }

        /// <summary>
        /// Removes only when exactly one value matches the text; zero or duplicate matches leave
        /// the list unchanged. Indexes of the remaining values are not renumbered.
        /// </summary>
        public void RemoveListValue(string value)
        {
            var lstOfValuetoDelete = this.ListOfValues.Where(val => val.Value == value);
            if (lstOfValuetoDelete.Count() == 1)
            {
                var itemToDelete = lstOfValuetoDelete.ToArray()[0];

                ListOfValues.Remove(itemToDelete);
            }
        }

        public void RemoveListValue(ShAttributeListValue attributeListValue)
        {
        }

        /// <summary>
        /// Runs commandText as plain text on the given context's connection and transaction, and
        /// appends one list value per row to the listOfValues field, which the caller must already
        /// have created. Each row needs Index and Value columns; Metadata is read only when
        /// present. Returns true only if rows came back and every Index parsed.
        /// </summary>
        private bool LoadReferenceList(string commandText, DatabaseAccessContext db)
        {
            bool isSuccess = false;

            using (System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand()
            {
                Connection = db.Connection,
                CommandType = System.Data.CommandType.Text,
                CommandText = commandText,
                Transaction = db.Transaction
            })
            {
                using (System.Data.SqlClient.SqlDataReader reader = command.ExecuteReader())
                {
                    if (reader.HasRows)
                    {
                        isSuccess = true;

                        while (reader.Read())
                        {
                            int index = 0;

                            // Index is parsed through its text form, so a DBNull Index becomes an
                            // empty string, fails to parse and marks the whole load as failed.
                            if (int.TryParse(reader["Index"].ToString(), out index))
                            {
                                this.listOfValues.Add(new ShAttributeListValue()
                                {
                                    Index = index,
                                    Value = reader["Value"] as string,
                                    Metadata = reader.HasColumn("Metadata") ? reader["Metadata"] as string : null
                                });
                            }
                            else
                            {
                                isSuccess = false;
                            }
                        }
                    }
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Runs every check and returns all codes found, empty when the definition is valid. Min 5
        /// with Max 2 yields MinIsGreaterThanMax; a Boolean data type with any Min or Max yields
        /// Error.Exception.
        /// </summary>
        public IList<Error> GetErrors()
        {
            IList<Error> errors = new List<Error>();

            if (this.AttributeContainerDefinition == ShAttributeContainerDefinition.Undefined)
            {
                errors.Add(Error.ContainerIsNotDefined);
            }

            if (this.AttributeDataType == AttributeDataType.Undefined)
            {
                errors.Add(Error.DataTypeIsNotDefined);
            }

            if (this.AttributeValueType == AttributeValueType.Undefined)
            {
                errors.Add(Error.ValueTypeIsNotDefined);
            }

            if (this.AttributeDataType == AttributeDataType.Boolean
                && (this.Min.HasValue || this.Max.HasValue))
            {
                errors.Add(Error.Exception);
            }

            if (this.Min != null && this.Max != null && this.Min > this.Max)
            {
                errors.Add(Error.MinIsGreaterThanMax);
            }

            // Loads the stored copy. When container, subtype, data type, reference type or export
            // field differ from it and values already exist for this definition, the change is
            // refused with AttribueIsInUsed.
            ShAttributeDefinition attrDef = new ShAttributeDefinition(this.Id);
            attrDef.Load();
            if (attrDef.ContainerType != this.ContainerType
                || attrDef.ContainerSubType != this.ContainerSubType
                || attrDef.DataType != this.DataType
                || attrDef.ReferenceType != this.ReferenceType
                || attrDef.ExportField != this.ExportField)
            {
                ShAttributeValueCollection attributeValueCollection = new ShAttributeValueCollection(ShAttributeValueCollection.Filter.ByAttributeDefinition, attrDef.Id);
                attributeValueCollection.Load();
                if (attributeValueCollection != null && attributeValueCollection.Count > 0)
                {
                    errors.Add(Error.AttribueIsInUsed);
                }
            }

            return errors;
        }

        /// <summary>
        /// The text must first parse as the definition's typed value. For List type it must then
        /// also be accepted by the list of values; otherwise the typed value's own IsValid decides.
        /// </summary>
        public bool IsValueValid(string strValue)
        {
            Interfaces.IAttributeTypedValue typedValue = Helpers.AttributeHelper.CreateTypedValue(this, strValue);

            if (!typedValue.TryValueFromString(strValue))
            {
                return false;
            }

            if (AttributeValueType == AttributeValueType.List)
            {
                return this.ListOfValues.IsValueValid(strValue);
            }

            return typedValue.IsValid;
        }

        /// <summary>
        /// Unlike the string overload, this does not check the value against the list of values,
        /// even for List type.
        /// </summary>
        public bool IsValueValid(object objValue)
        {
            Interfaces.IAttributeTypedValue typedValue = Helpers.AttributeHelper.CreateTypedValue(this, objValue);

            if (!typedValue.TryValueFromObject(objValue))
            {
                return false;
            }

            return typedValue.IsValid;
        }

        /// <summary>
        /// Single type gives 1 when required, else 0. A required List gives Min, or 0 when Min is
        /// null. Every other value type, ReferenceList included, gives 0.
        /// </summary>
        public int MinValueCount
        {
            get
            {
                if (AttributeValueType == AttributeValueType.Single)
                {
                    if (!IsRequired)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
                else if (AttributeValueType == AttributeValueType.List)
                {
                    if (!IsRequired)
                    {
                        return 0;
                    }
                    else
                    {
                        return this.Min ?? 0;
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// Single type allows exactly one value. List type allows up to Max, unbounded when Max is
        /// null. Every other value type is unbounded.
        /// </summary>
        public int MaxValueCount
        {
            get
            {
                if (AttributeValueType == AttributeValueType.Single)
                {
                    return 1;
                }
                else if (AttributeValueType == AttributeValueType.List)
                {
                    return this.Max ?? int.MaxValue;
                }

                return int.MaxValue;
            }
        }
        #endregion
    }
}
