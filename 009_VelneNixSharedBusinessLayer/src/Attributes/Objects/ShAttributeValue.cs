/*
 * Maps one row of shared.AttributeValue. Each row is the value of one attribute definition for one
 * container, and the container is identified by its numeric id plus its container type name. The
 * raw Value string is the stored form. DateValue is parsed from it for Date and DateTime types,
 * and TypedValue builds a typed view from it through AttributeHelper. The definition, container
 * and typed value are created lazily from their ids and cached, while the container definition is
 * looked up by name on each read. Save and Update skip or delete blank values, and for drop-down
 * lists they copy the matching list value's LocalizationKey into DisplayName before handing off to
 * the base class.
 */
using System;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Attributes.Helpers;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.Enums;

namespace VelneNix.Shared.BusinessLayer.Attributes.Objects
{
    [Table("shared.AttributeValue")]
    public class ShAttributeValue : ShAuditBase
    {
        #region Fields

        [Key]
        [Column("Id")]
        private Int32 id;

        [Column("AttributeDefinitionId")]
        private Int32 attributeDefinitionId;
        [Column("ContainerId")]
        private Int32 containerId;
        [Column("ContainerType")]
        private String containerType;

        [Column("Value")]
        private String value;
        [Column("DateValue")]
        private DateTime? dateValue;
        [Column("DisplayName")]
        private String displayName;
        [Column("Index")]
        private Int32 index;

        [Column("ExportValue")]
        private String exportValue;

        /// <summary>
        /// DataType has no setter in this class, so this field holds whatever it was given
        /// elsewhere; on a freshly constructed object it is null.
        /// </summary>
        [VirtualColumn("DataType")]
        private String dataType;
        [VirtualColumn("ReferenceType")]
        private Int32? referenceType;

        private ShAttributeDefinition attributeDefinition;
        private IAttributeContainer container;
        private IAttributeTypedValue typedValue;

        #endregion

        #region Properties

        public Int32 Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public Int32 AttributeDefinitionId
        {
            get { return this.attributeDefinitionId; }
            set { this.attributeDefinitionId = value; }
        }

        public Int32 ContainerId
        {
            get { return this.containerId; }
            set { this.containerId = value; }
        }

        public String ContainerType
        {
            get { return this.containerType; }
            set { this.containerType = value; }
        }

        public String Value
        {
            get { return this.value; }
            set
            {
                this.value = value;

                // A date is parsed only for nonblank text when DataType is Date or DateTime.
                // DateTime.Parse throws FormatException on text it cannot read. Setting a blank
                // value leaves any earlier DateValue in place.
                if (!String.IsNullOrWhiteSpace(value) && (this.DataType == "Date" || this.DataType == "DateTime"))
                    this.DateValue = DateTime.Parse(value);
            }
        }

        public String ExportValue
        {
            get { return this.exportValue; }
            set { this.exportValue = value; }
        }

        public DateTime? DateValue
        {
            get { return this.dateValue; }
            set { this.dateValue = value; }
        }

        public String DisplayName
        {
            get { return this.displayName; }
            set { this.displayName = value; }
        }

        public String DataType
        {
            get { return this.dataType; }
        }

        public Int32? ReferenceType
        {
            get { return this.referenceType; }
        }

        public Int32 Index
        {
            get { return this.index; }
            set { this.index = value; }
        }

        public ShAttributeDefinition AttributeDefinition
        {
            get
            {
                // Id 0 means no definition and yields null; otherwise the instance built from the
                // id is cached for later calls.
                if (this.attributeDefinition == null && this.attributeDefinitionId != 0)
                {
                    this.attributeDefinition = new ShAttributeDefinition(this.attributeDefinitionId);                 
                }

                return this.attributeDefinition;
            }
            set
            {
                // Keeps AttributeDefinitionId in step with the assigned object, using 0 for null.
                if (value != null)
                {
                    this.attributeDefinitionId = value.Id;
                }
                else
                {
                    this.attributeDefinitionId = 0;
                }

                this.attributeDefinition = value;
            }
        }

        public ShAttributeContainerDefinition AttributeContainerDefinition
        {
            get
            {
                // A null or empty type name returns the Undefined sentinel without a lookup. Any
                // other name is resolved through the container manager on every read, because the
                // result is not cached.
                if (String.IsNullOrEmpty(this.containerType))
                {
                    return ShAttributeContainerDefinition.Undefined;
                }

                return StaticProxy.AttributeManager.ContainerManager.GetContainerByName(this.containerType);
            }
            set
            {
                this.containerType = value.Name;
            }
        }

        public IAttributeContainer Container
        {
            get
            {
                // The container is built from AttributeDefinition, which may itself be created
                // from its id at this point, and from containerId. A containerId of 0 yields null.
                if (this.container == null && this.containerId != 0)
                {
                    this.container = AttributeHelper.CreateAttributeContainer(this.AttributeDefinition, this.containerId);
                }

                return this.container;
            }
            set
            {
                // The assigned instance is not stored. When the id or the type name differs, both
                // fields are updated and the cache is cleared, so the next get builds a fresh
                // container through AttributeHelper; when both match, the existing cache is kept.
                if (this.containerId != value.Id || this.containerType != value.ContainerDefinition.Name)
                {
                    this.containerId = value.Id;
                    this.containerType = value.ContainerDefinition.Name;

                    this.container = null;
                }
            }
        }

        public IAttributeTypedValue TypedValue
        {
            get
            {
                // This reads the attributeDefinition field rather than the property, so a typed
                // value is built only once a definition object already exists here. A null Value
                // also yields null.
                if (this.typedValue == null
                    && this.attributeDefinition != null
                    && this.attributeDefinition.AttributeDataType != AttributeDataType.Undefined
                    && this.value != null)
                {
                    this.typedValue = AttributeHelper.CreateTypedValue(this.attributeDefinition, this.value);
                }

                return this.typedValue;
            }
            set
            {
                // The value field is written directly and bypasses the Value setter, so DateValue
                // is not recalculated from the formatted string.
                this.typedValue = value;
                this.value = this.typedValue.ToFormattedString();
            }
        }

        #endregion

        #region Constructors

        public ShAttributeValue() { }

        public ShAttributeValue(Int32 id) 
        {
            this.id = id;
        }

        public ShAttributeValue(IAttributeContainer container)
        {
            // Goes through the Container setter, which starts from id 0 and a null type, so both
            // fields are taken from the given container.
            this.Container = container;
        }

        public ShAttributeValue(IAttributeContainer container, ShAttributeDefinition definition, String value)
            : this(container)
        {
            this.AttributeDefinition = definition;
            this.Value = value;

            // The Value setter checks this object's DataType, which is still null after
            // construction, so the date is parsed here from the definition's DataType instead.
            if (!String.IsNullOrWhiteSpace(value) && (definition.DataType == "Date" || definition.DataType == "DateTime"))
                this.DateValue = DateTime.Parse(value);
        }

        /// <summary>
        /// exportValue is optional and defaults to null; the date handling matches the
        /// three-argument constructor.
        /// </summary>
        public ShAttributeValue(IAttributeContainer container, ShAttributeDefinition definition, String value, String displayName, String exportValue = null)
            : this(container)
        {
            this.AttributeDefinition = definition;
            this.Value = value;
            this.DisplayName = displayName;
            this.ExportValue = exportValue;

            if (!String.IsNullOrWhiteSpace(value) && (definition.DataType == "Date" || definition.DataType == "DateTime"))
                this.DateValue = DateTime.Parse(value);
        }

        #endregion

        #region Methods

        public override Boolean Update()
        {
            // A blank value is not written back; the row is deleted instead, and the result of
            // Delete is returned.
            if (String.IsNullOrWhiteSpace(this.value))
                return base.Delete();

            // Load is called to get the data type, and the AttributeDefinition getter creates the
            // object from AttributeDefinitionId if none is cached.
            this.AttributeDefinition.Load();
            if (this.AttributeDefinition.AttributeDataType == AttributeDataType.DropDownList)
            {
                // The list entry is found by definition id and raw value, and its LocalizationKey
                // becomes the stored DisplayName.
                ShAttributeListValue listValue = new ShAttributeListValue(ShAttributeListValue.Filter.ByAttributeDefinitionAndValue, new Object[] { this.AttributeDefinitionId, this.Value });
                listValue.Load();
                this.DisplayName = listValue.LocalizationKey;
            }

            return base.Update();
        }

        public override Boolean Save()
        {
            // A blank value is never inserted; Save reports success without writing anything.
            if (String.IsNullOrWhiteSpace(this.value))
                return true;

            this.AttributeDefinition.Load();
            // Drop-down values resolve their DisplayName the same way as in Update before the row
            // is saved.
            if (this.AttributeDefinition.AttributeDataType == AttributeDataType.DropDownList)
            {
                ShAttributeListValue listValue = new ShAttributeListValue(ShAttributeListValue.Filter.ByAttributeDefinitionAndValue, new Object[] { this.AttributeDefinitionId, this.Value });
                listValue.Load();
                this.DisplayName = listValue.LocalizationKey;
            }

            return base.Save();
        }
        #endregion
    }
}
