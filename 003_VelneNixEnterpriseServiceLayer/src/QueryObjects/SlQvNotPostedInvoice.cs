/*
 * Exposes a not-yet-posted invoice query row as read-only properties, with its money values
 * rounded and its company, terms and supplier given both as int ids and as Guids. It is built
 * empty or around an existing query object, and the implicit operators convert in both directions,
 * keeping null as null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.Base;
using VelneNix.Shared.ServiceLayer.Base;
using VelneNix.Shared.WebCommon.Extensions;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvNotPostedInvoice : SlObject<QvNotPostedInvoice>
    {
        #region Properties

        public int InvoiceId => Target.InvoiceId;

        public string InvoiceNumber => Target.InvoiceNumber;

        public string SupplierName => Target.SupplierName;

        public string SupplierCode => Target.SupplierCode;

        public DateTime? DueDate => Target.DueDate;

        public DateTime? InvoiceDate => Target.InvoiceDate;

        /// <summary>
        /// Only the three money values (Total, Tax and TaxOverride) go through the Round extension.
        /// Dates, ids and codes pass through unchanged.
        /// </summary>
        public decimal Total => Target.Total.Round();

        public decimal Tax => Target.Tax.Round();

        public decimal TaxOverride => Target.TaxOverride.Round();
 
        public int CompanyId => Target.CompanyId;

        public string Terms => Target.Terms;

        public int TermsId => Target.TermsId;

        public Guid InvoiceGuid => Target.InvoiceGuid;
        public Guid CompanyGuid => Target.CompanyGuid;

        public Guid TermsGuid => Target.TermsGuid;
        public Guid SupplierGuid => Target.SupplierGuid;

        #endregion

        #region Constructors

        public SlQvNotPostedInvoice()
        {
            
        }

        public SlQvNotPostedInvoice(QvNotPostedInvoice qvInvoice) : base(qvInvoice)
        {
            
        }

        #endregion

        #region Operators

        public static implicit operator QvNotPostedInvoice(SlQvNotPostedInvoice slqvInvoice)
        {
            return slqvInvoice == null ? null : slqvInvoice.Target;
        }

        /// <summary>
        /// Each conversion allocates a new wrapper around the query object.
        /// </summary>
        public static implicit operator SlQvNotPostedInvoice(QvNotPostedInvoice qvInvoice)
        {
            return qvInvoice == null ? null : new SlQvNotPostedInvoice(qvInvoice);
        }

        #endregion
    }
}
