/*
 * Wraps a business-layer SupplierItemPriceAuditTrail through SlAuditBase, recording a price for a
 * supplier item on a given date. Writable properties forward to Target, while CreatedByName,
 * SupplierName and Code are read-only here and come only from the business object. A wrapper is
 * obtained by id, by the ByItemCodeAndSupplier filter, or by implicit conversion. Create is the
 * only operation, and it maps the business result through EnumMap.ByName.
 */
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Enterprise.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlSupplierItemPriceAuditTrail : SlAuditBase<SupplierItemPriceAuditTrail>
    {
        #region Properties

        public int Id
        {
            get { return Target.Id; }
        }

        public int SupplierItemId
        {
            get { return Target.SupplierItemId; }
            set { Target.SupplierItemId = value; }
        }

        /// <summary>
        /// Nullable, so an entry can be recorded with no price.
        /// </summary>
        public decimal? Price
        {
            get { return Target.Price; }
            set { Target.Price = value; }
        }

        public DateTime Date
        {
            get { return Target.Date; }
            set { Target.Date = value; }
        }

        /// <summary>
        /// CreatedByName, SupplierName and Code have no setters, so callers cannot change them
        /// through this wrapper.
        /// </summary>
        public string CreatedByName
        {
            get { return Target.CreatedByName; }
        }

        public string SupplierName
        {
            get { return Target.SupplierName; }
        }

        public string Code
        {
            get { return Target.Code; }
        }

        /// <summary>
        /// The getter converts the business SupplierItem to SlSupplierItem, and the setter relies
        /// on the conversion back when assigning to Target.
        /// </summary>
        public SlSupplierItem SupplierItem
        {
            get { return (SlSupplierItem)Target.SupplierItem; }
            set { Target.SupplierItem = value; }
        }

        #endregion
        #region Ctors

        public SlSupplierItemPriceAuditTrail()
        {
            
        }

        public SlSupplierItemPriceAuditTrail(int id)
            : base(id)
        {
            
        }

        /// <summary>
        /// The filter is cast to the business Filter by numeric value, so ByItemCodeAndSupplier,
        /// value 0, selects the business member with value 0.
        /// </summary>
        public SlSupplierItemPriceAuditTrail(Filter filter, params object[] args)
        {
            targetEntity = new SupplierItemPriceAuditTrail((SupplierItemPriceAuditTrail.Filter)filter, args);
        }

        /// <summary>
        /// Protected internal, so code outside this assembly wraps existing entries through the
        /// implicit conversion.
        /// </summary>
        protected internal SlSupplierItemPriceAuditTrail(SupplierItemPriceAuditTrail supplierItemPriceAuditTrail)
            : base(supplierItemPriceAuditTrail)
        {
            
        }

        #endregion
        #region Operators

        public static implicit operator SupplierItemPriceAuditTrail(SlSupplierItemPriceAuditTrail slSupplierItemPriceAuditTrail)
        {
            return slSupplierItemPriceAuditTrail == null ? null : slSupplierItemPriceAuditTrail.Target;
        }

        public static implicit operator SlSupplierItemPriceAuditTrail(SupplierItemPriceAuditTrail supplierItemPriceAuditTrail)
        {
            return supplierItemPriceAuditTrail == null ? null : new SlSupplierItemPriceAuditTrail(supplierItemPriceAuditTrail);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The business Create is called with its second argument fixed to false, and messages come
        /// back through the out parameter.
        /// </summary>
        public ValidationResult Create(out List<string> validationMessages)
        {
            return EnumMap.ByName<ValidationResult>(Target.Create(out validationMessages, false));
        }

        #endregion

        #region Enums

        public enum Filter
        {
            ByItemCodeAndSupplier
        }

        /// <summary>
        /// Separates uniqueness failures on code and on supplier from the general Error outcome.
        /// </summary>
        public enum ValidationResult
        {
            NoPermission,
            CodeNotUnique,
            SupplierNotUnique,
            Error,
            Success
        }


        #endregion
    }
}
