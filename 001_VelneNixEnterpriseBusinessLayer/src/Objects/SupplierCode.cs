/*
 * Maps the SupplierCode table to an entity that exposes only its key. Id is read-only, so it takes
 * a value only through the id constructor and otherwise stays 0.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A supplier's code in one company.
    /// </summary>
    [Table("SupplierCode")]
    public class SupplierCode : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;

        #endregion

        #region Constructors

        public SupplierCode()
        {
        }

        /// <summary>
        /// Sets the key of an existing row.
        /// </summary>
        public SupplierCode(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        #endregion
    }
}
