/*
 * Wraps the business-layer QvTermCanArchiveOrSetAsInactive result, exposing whether a term can be
 * archived or set inactive and what it is attached to. It can wrap an existing entity or build one
 * from a Filter value and arguments. Implicit operators convert both ways, with null kept as null.
 */
using BusinessEntities = VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvTermCanArchiveOrSetAsInactive : SlObject<BusinessEntities.QvTermCanArchiveOrSetAsInactive>
    {
        #region Properties

        public bool CanArchiveOrSetAsInactive
        {
            get { return this.Target.CanArchiveOrSetAsInactive; }
        }

        public BusinessEntities.QvTermCanArchiveOrSetAsInactive.AttachedToEnum AttachedTo
        {
            get { return this.Target.AttachedTo; }
        }

        #endregion

        #region Constructors

        public SlQvTermCanArchiveOrSetAsInactive() { }

        public SlQvTermCanArchiveOrSetAsInactive(BusinessEntities.QvTermCanArchiveOrSetAsInactive term)
            : base(term) { }

        /// <summary>
        /// The service Filter is cast to the business Filter by underlying number, so ByTermId must
        /// match the member with the same number there. The args go through unchanged, and the
        /// entity is stored in targetEntity directly rather than through the base constructor.
        /// </summary>
        public SlQvTermCanArchiveOrSetAsInactive(Filter filter, params object[] args)
        {
            this.targetEntity = new BusinessEntities.QvTermCanArchiveOrSetAsInactive((BusinessEntities.QvTermCanArchiveOrSetAsInactive.Filter)filter, args);
        }

        #endregion

        #region Conversion operators

        public static implicit operator BusinessEntities.QvTermCanArchiveOrSetAsInactive(SlQvTermCanArchiveOrSetAsInactive slQvTerm)
        {
            return slQvTerm == null ? null : slQvTerm.Target;
        }

        public static implicit operator SlQvTermCanArchiveOrSetAsInactive(BusinessEntities.QvTermCanArchiveOrSetAsInactive QvTerm)
        {
            return QvTerm == null ? null : new SlQvTermCanArchiveOrSetAsInactive(QvTerm);
        }

        #endregion

        #region Enums

        /// <summary>
        /// The position of ByTermId sets the number passed in the cast above.
        /// </summary>
        public enum Filter
        {
            ByTermId
        }

        #endregion
    }
}
