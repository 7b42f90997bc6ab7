/*
 * Wraps a business-layer StockItemDistributionDetail for the service layer, forwarding its flags
 * and instance info to Target and exposing its attribute collection through IAttributeContainer.
 * Attribute reads copy the business attributes into a new list of ShSlAttribute, and the
 * searchable, exportable and printable views filter that copy. Writes add to Target.Attributes, or
 * clear it and refill it. Update hands saving to the business object and translates its result
 * into the local ValidationResult enum.
 */
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Attributes.Interfaces;
using VelneNix.Shared.BusinessLayer.Attributes.NonDb;
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlStockItemDistributionDetail : SlObject<StockItemDistributionDetail>,
        IAttributeContainer
    {
        #region properties

        public int Id => Target.Id;

        public int StockItemDistributionId
        {
            get => Target.StockItemDistributionId;
            set => Target.StockItemDistributionId = value;
        }

        public int StockItemInstanceInfoId
        {
            get => Target.StockItemInstanceInfoId;
            set => Target.StockItemInstanceInfoId = value;
        }

        public bool IsActive
        {
            get => Target.IsActive;
            set => Target.IsActive = value;
        }

        public bool IsDeleted
        {
            get => Target.IsDeleted;
            set => Target.IsDeleted = value;
        }

        public bool IsShipped
        {
            get => Target.IsShipped;
            set => Target.IsShipped = value;
        }

        public SlStockItemInstanceInfo StockItemInstanceInfo
        {
            // The getter and setter rely on implicit conversion between the business and service
            // instance-info types, since each side uses its own type.
            get => Target.StockItemInstanceInfo;
            set => Target.StockItemInstanceInfo = value;
        }

        #endregion

        #region IAttributeContainer

        public IEnumerable<ShSlAttribute> GetAttributes()
        {
            // Returns an empty list, not null, when the business object has no attribute
            // collection. Otherwise each attribute is cast to ShSlAttribute into a new list, so
            // the result is a snapshot taken when the method is called.
            var returnValue = new List<ShSlAttribute>();

            if (Target.Attributes != null)
            {
                foreach (ShAttribute attribute in Target.Attributes)
                {
                    var sle = (ShSlAttribute)attribute;
                    returnValue.Add(sle);
                }
            }

            return returnValue;
        }

        public IEnumerable<ShSlAttribute> GetSearchableAttributes()
        {
            // Each filtered view rebuilds the full list through GetAttributes before filtering, so
            // calling several of them repeats the conversion. The Where filter itself runs only
            // when the result is enumerated.
            IEnumerable<ShSlAttribute> searchableAttributes = GetAttributes();

            return searchableAttributes.Where(m => m.IsSearchable);
        }

        public IEnumerable<ShSlAttribute> GetExportableAttributes()
        {
            IEnumerable<ShSlAttribute> searchableAttributes = GetAttributes();

            return searchableAttributes.Where(m => m.IsExportable);
        }

        public IEnumerable<ShSlAttribute> GetPrintableAttributes()
        {
            IEnumerable<ShSlAttribute> searchableAttributes = GetAttributes();

            return searchableAttributes.Where(m => m.IsPrintable);
        }

        public void AddAttributes(IEnumerable<ShSlAttribute> attributes, bool clear = false)
        {
            // With clear set, existing attributes are removed first, so the collection ends up
            // holding just the given ones. Otherwise they are appended, and no duplicate check is
            // made here.
            if (clear)
            {
                Target.Attributes.Clear();
            }

            foreach (ShSlAttribute attribute in attributes)
            {
                Target.Attributes.Add(attribute);
            }
        }

        public void AddAttribute(ShSlAttribute attribute)
        {
            Target.Attributes.Add(attribute);
        }

        public ShAttributeContainerDefinition ContainerDefinition => Target.ContainerDefinition;
        public ShAttributeCollection Attributes => Target.Attributes;

        public void LoadAttributes(bool loadValues = false)
        {
            // Does nothing when there is no attribute collection; otherwise loadValues is passed
            // on to its Load call.
            Attributes?.Load(loadValues);
        }

        #endregion

        #region constructors

        public SlStockItemDistributionDetail()
        {
        }

        public SlStockItemDistributionDetail(int id) : base(id)
        {
        }

        public SlStockItemDistributionDetail(StockItemDistributionDetail stockItemDistributionDetail)
            : base(stockItemDistributionDetail)
        {
        }

        #endregion

        #region actions

        /// <summary>
        /// Update stock item distribution detail
        /// </summary>
        /// <param name="validationMessages">List of validation messages that occured during user property validation</param>
        /// <returns>Validation result of the save</returns>
        public ValidationResult Update(out List<string> validationMessages)
        {
            // The business result is turned into ValidationResult through EnumMap.ByName, and the
            // messages come straight from the business Update.
            return EnumMap.ByName<ValidationResult>(Target.Update(out validationMessages));
        }

        #endregion

        #region operators

        public static implicit operator StockItemDistributionDetail(SlStockItemDistributionDetail slObject)
        {
            return slObject?.Target;
        }

        public static implicit operator SlStockItemDistributionDetail(StockItemDistributionDetail blObject)
        {
            // A null business object converts to a null wrapper; anything else gets a new wrapper.
            return blObject == null ? null : new SlStockItemDistributionDetail(blObject);
        }

        #endregion

        #region subtypes

        public enum ValidationResult
        {
            NoPermission,
            Error,
            Success
        }
        #endregion
    }
}
