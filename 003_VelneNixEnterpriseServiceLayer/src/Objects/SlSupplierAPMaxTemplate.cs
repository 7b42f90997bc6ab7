/*
 * Wraps a business-layer SupplierAPMaxTemplate through SlAuditBase, exposing the supplier id and
 * file extension by forwarding to Target. A wrapper is obtained by id, by the
 * BySupplierAndExtension filter with its arguments, or by implicit conversion from an existing
 * business object. This class declares no create, update or archive methods of its own.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.Objects
{
    public class SlSupplierAPMaxTemplate : SlAuditBase<SupplierAPMaxTemplate>, ISinglePrimaryKeyEntity
    {
        #region Properties
        public int Id
        {
            get { return Target.Id; }
        }

        public int SupplierId
        {
            get { return Target.SupplierId; }
            set { Target.SupplierId = value; }
        }

        /// <summary>
        /// Stored exactly as given; this wrapper does not check or normalise the extension's
        /// format.
        /// </summary>
        public string FileExtension
        {
            get { return Target.FileExtension; }
            set { Target.FileExtension = value; }
        }

        #endregion

        #region Ctors

        public SlSupplierAPMaxTemplate()
        {
            
        }

        public SlSupplierAPMaxTemplate(int id)
            : base(id)
        {
            
        }

        /// <summary>
        /// Protected internal, so callers outside this assembly obtain wrappers of existing objects
        /// through the implicit conversion.
        /// </summary>
        protected internal SlSupplierAPMaxTemplate(SupplierAPMaxTemplate supplierAPMaxTemplate)
            : base(supplierAPMaxTemplate)
        {
            
        }

        /// <summary>
        /// The filter is cast to SupplierAPMaxTemplate.Filter by numeric value, so
        /// BySupplierAndExtension, value 0, selects the business member with value 0; args pass
        /// through as given.
        /// </summary>
        public SlSupplierAPMaxTemplate(Filter filter, params object[] args)
        {
            targetEntity = new SupplierAPMaxTemplate((SupplierAPMaxTemplate.Filter)filter, args);
        }
        #endregion

        #region Methods
        #endregion

        #region Operators

        public static implicit operator SupplierAPMaxTemplate(SlSupplierAPMaxTemplate slSupplierAPMaxTemplate)
        {
            return slSupplierAPMaxTemplate == null ? null : slSupplierAPMaxTemplate.Target;
        }

        public static implicit operator SlSupplierAPMaxTemplate(SupplierAPMaxTemplate supplierAPMaxTemplate)
        {
            return supplierAPMaxTemplate == null ? null : new SlSupplierAPMaxTemplate(supplierAPMaxTemplate);
        }

        #endregion

        public enum Filter
        {
            BySupplierAndExtension
        }

        /// <summary>
        /// Lists NotUnique in addition to the usual outcomes, although no method in this class
        /// returns a value of this enum.
        /// </summary>
        public enum ValidationResult
        {
            NoPermission,
            NotUnique,
            Error,
            Success
        }
    }
}
