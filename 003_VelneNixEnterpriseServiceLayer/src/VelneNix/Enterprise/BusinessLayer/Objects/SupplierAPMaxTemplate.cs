/*
 * Maps one SupplierAPMaxTemplate row to fields through column attributes. It can be created in
 * three ways: empty, with an id, or with a filter and its arguments. Load then picks either the
 * primary-key load or a named lookup depending on which constructor was used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A supplier's invoice file template, one per supplier and file extension.
    /// </summary>
    [Table("SupplierAPMaxTemplate")]
    public class SupplierAPMaxTemplate : ShAuditBase, ISinglePrimaryKeyEntity
    {
        public enum Filter
        {
            BySupplierAndExtension
        }

        [Key, Column("Id")]
        private int id;
        [Column("SupplierId")]
        private int supplierId;
        [Column("FileExtension")]
        private string fileExtension;

        /// <summary>
        /// Nullable and readonly: only the filter constructor sets it, and both other constructors
        /// leave it null.
        /// </summary>
        private readonly Filter? filter;
        private readonly object[] args;

        public SupplierAPMaxTemplate()
        {
        }

        public SupplierAPMaxTemplate(int id)
        {
            this.id = id;
        }

        public SupplierAPMaxTemplate(Filter filter, params object[] args)
        {
            this.filter = filter;
            this.args = args;
        }

        public int Id => id;

        public int SupplierId
        {
            get { return supplierId; }
            set { supplierId = value; }
        }

        public string FileExtension
        {
            get { return fileExtension; }
            set { fileExtension = value; }
        }

        /// <summary>
        /// A known id loads by primary key; otherwise the filter given to the constructor picks the
        /// lookup (supplier id, then file extension).
        /// </summary>
        public override bool Load()
        {
            // A set id wins over any filter. The empty constructor leaves id 0 and filter null, so
            // it also takes this branch.
            if (id != 0 || filter == null)
            {
                return base.Load();
            }

            // Arguments must come in order, supplier id first and then the extension. For example,
            // (Filter.BySupplierAndExtension, 12, "csv") loads with SupplierId=12 and
            // FileExtension="csv"; one or three arguments throw.
            if (args.Length != 2) throw new Exception(WRONG_NUMBER_OF_PARAMETERS);
            // The method name matches the enum member's name, and the parameter names match the
            // columns above.
            return Load("BySupplierAndExtension",
                new KeyValuePair<string, object>("SupplierId", args[0]),
                new KeyValuePair<string, object>("FileExtension", args[1]));
        }
    }
}
