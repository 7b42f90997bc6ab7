/*
 * Wraps the business-layer QvTaxCanArchiveOrSetAsInactive result, exposing whether a tax can be
 * archived or set inactive and what it is attached to. It can wrap an existing entity or build one
 * from a Filter value and arguments. Implicit operators convert both ways, with null kept as null.
 */
using BusinessEntities = VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvTaxCanArchiveOrSetAsInactive : SlObject<BusinessEntities.QvTaxCanArchiveOrSetAsInactive>
    {
        #region Properties

        public bool CanArchiveOrSetAsInactive
        {
            get { return this.Target.CanArchiveOrSetAsInactive; }
        }

        public BusinessEntities.QvTaxCanArchiveOrSetAsInactive.AttachedToEnum AttachedTo
        {
            get { return this.Target.AttachedTo; }
        }

        #endregion

        #region Constructors

        public SlQvTaxCanArchiveOrSetAsInactive() { }

        public SlQvTaxCanArchiveOrSetAsInactive(BusinessEntities.QvTaxCanArchiveOrSetAsInactive Tax)
            : base(Tax) { }

        /// <summary>
        /// The service Filter is cast to the business Filter by underlying number, so ByTaxId must
        /// match the member with the same number there. The args go through unchanged, and the
        /// entity is stored in targetEntity directly rather than through the base constructor.
        /// </summary>
        public SlQvTaxCanArchiveOrSetAsInactive(Filter filter, params object[] args)
        {
            this.targetEntity = new BusinessEntities.QvTaxCanArchiveOrSetAsInactive((BusinessEntities.QvTaxCanArchiveOrSetAsInactive.Filter)filter, args);
        }

        #endregion

        #region Conversion operators

        public static implicit operator BusinessEntities.QvTaxCanArchiveOrSetAsInactive(SlQvTaxCanArchiveOrSetAsInactive slQvTax)
        {
            return slQvTax == null ? null : slQvTax.Target;
        }

        public static implicit operator SlQvTaxCanArchiveOrSetAsInactive(BusinessEntities.QvTaxCanArchiveOrSetAsInactive QvTax)
        {
            return QvTax == null ? null : new SlQvTaxCanArchiveOrSetAsInactive(QvTax);
        }

        #endregion

        #region Enums

        /// <summary>
        /// The position of ByTaxId sets the number passed in the cast above.
        /// </summary>
        public enum Filter
        {
            ByTaxId
        }

        #endregion
    }
}
