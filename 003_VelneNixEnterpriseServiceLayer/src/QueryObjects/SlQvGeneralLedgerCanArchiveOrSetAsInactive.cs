/*
 * Wraps a business-layer query result that says whether a general ledger can be archived or set
 * inactive, and exposes its flag and attachment value read-only through Target. A caller builds it
 * either around an existing business object or from a filter plus arguments, which go straight to
 * the business-layer query. Implicit conversions let the wrapper and the wrapped object stand in
 * for each other, and null maps to null in both directions.
 */
using static VelneNix.Enterprise.BusinessLayer.Objects.Report;
using VelneNix.Enterprise.Common.Infrastructure;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvGeneralLedgerCanArchiveOrSetAsInactive : SlObject<BusinessLayer.QueryObjects.QvGeneralLedgerCanArchiveOrSetAsInactive>
    {
        /// <summary>
        /// The constructor below casts these members by their underlying value to the
        /// business-layer Filter, so their order and values must match that enum's members.
        /// </summary>
        public enum Filter
        {
            ByGeneralLedgerId
        }

        public bool CanArchiveOrSetAsInactive => Target.CanArchiveOrSetAsInactive;
		public BusinessLayer.QueryObjects.QvGeneralLedgerCanArchiveOrSetAsInactive.AttachedToEnum AttachedTo => Target.AttachedTo;

		public SlQvGeneralLedgerCanArchiveOrSetAsInactive()
        { }

        public SlQvGeneralLedgerCanArchiveOrSetAsInactive(BusinessLayer.QueryObjects.QvGeneralLedgerCanArchiveOrSetAsInactive GeneralLedger)
            : base(GeneralLedger)
        { }

        public SlQvGeneralLedgerCanArchiveOrSetAsInactive(Filter filter, params object[] args)
        {
            // The args go through unchanged, so their count and types must be what the
            // business-layer constructor expects for the chosen filter.
            targetEntity = new BusinessLayer.QueryObjects.QvGeneralLedgerCanArchiveOrSetAsInactive((BusinessLayer.QueryObjects.QvGeneralLedgerCanArchiveOrSetAsInactive.Filter)filter, args);
        }

        public static implicit operator BusinessLayer.QueryObjects.QvGeneralLedgerCanArchiveOrSetAsInactive(SlQvGeneralLedgerCanArchiveOrSetAsInactive slQvGeneralLedger)
        {
            return slQvGeneralLedger == null ? null : slQvGeneralLedger.Target;
        }

        public static implicit operator SlQvGeneralLedgerCanArchiveOrSetAsInactive(BusinessLayer.QueryObjects.QvGeneralLedgerCanArchiveOrSetAsInactive qvGeneralLedger)
        {
            // Each conversion from a non-null business object allocates a new wrapper around it.
            return qvGeneralLedger == null ? null : new SlQvGeneralLedgerCanArchiveOrSetAsInactive(qvGeneralLedger);
        }
    }
}
