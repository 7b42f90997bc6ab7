/*
 * Wraps a QvInvoiceExportToXero invoice header for the service layer and gives access to its line
 * items as SlQvInvoiceItemExportToXero wrappers. Header fields forward to Target. GetItems is the
 * one method with logic: it returns the lines either as they stand or after a fresh load. An
 * instance can also be built from a Filter and arguments, which create the underlying query
 * object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.ServiceLayer.QueryObjectCollections;
using VelneNix.Shared.ServiceLayer.Base;

namespace VelneNix.Enterprise.ServiceLayer.QueryObjects
{
    public class SlQvInvoiceExportToXero : SlObject<QvInvoiceExportToXero>
    {
        #region Enums

        /// <summary>
        /// Members are cast to QvInvoiceExportToXero.Filter by integer value, so their order must
        /// line up with that enum.
        /// </summary>
        public enum Filter
        {
            [Display(Name = "Por identificador de factura", Description = "Por identificador de factura")]
            ByInvoiceId
        }

        #endregion

        #region Properties

        public string SupplierName => Target.SupplierName;
        public string SupplierEmail => Target.SupplierEmail;
        public string InvoiceNumber => Target.InvoiceNumber;
        public DateTime? InvoiceDate => Target.InvoiceDate;
        public DateTime? DueDate => Target.DueDate;
        public string ThreeLetterCode => Target.ThreeLetterCode;
        public decimal Rate => Target.Rate;

        /// <summary>
        /// Returns null, not an empty sequence, in two cases: when Id is 0, or when a reload's
        /// Load() returns false. For example, Id 0 with reload true gives null without loading,
        /// while Id 42 with reload false wraps the current collection without calling Load.
        /// </summary>
        public IEnumerable<SlQvInvoiceItemExportToXero> GetItems(bool reload = false)
        {
            if (Target.Id == 0)
                return null;

            if (!reload)
                return SlQvInvoiceItemExportToXeroCollection.FillList(Target.InvoiceItemExportToXeroCollection);
            return Target.InvoiceItemExportToXeroCollection.Load() ? SlQvInvoiceItemExportToXeroCollection.FillList(Target.InvoiceItemExportToXeroCollection) : null;
        }

        public string SupplierExternalReference => Target.SupplierExternalReference;

        #endregion

        #region Constructors

        public SlQvInvoiceExportToXero()
        { }

        public SlQvInvoiceExportToXero(QvInvoiceExportToXero qvInvoiceExportToXero) : base(qvInvoiceExportToXero)
        { }

        /// <summary>
        /// Chains implicitly to the parameterless base constructor, then assigns targetEntity to
        /// the filtered query object built from filter and args.
        /// </summary>
        public SlQvInvoiceExportToXero(Filter filter, params object[] args) => targetEntity = new QvInvoiceExportToXero((QvInvoiceExportToXero.Filter)filter, args);

        #endregion

        #region Operators

        public static implicit operator QvInvoiceExportToXero(SlQvInvoiceExportToXero slQvInvoiceExportToXero) => slQvInvoiceExportToXero?.Target;
        public static implicit operator SlQvInvoiceExportToXero(QvInvoiceExportToXero qvInvoiceExportToXero) => qvInvoiceExportToXero != null ? new SlQvInvoiceExportToXero(qvInvoiceExportToXero) : null;

        #endregion
    }
}
