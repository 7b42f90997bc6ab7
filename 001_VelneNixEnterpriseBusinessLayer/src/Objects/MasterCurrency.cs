/*
 * Models a MasterCurrency row that exposes only its integer key, which it gets through the id
 * constructor.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A currency from the master list that companies choose their currencies from.
    /// </summary>
    [Table("MasterCurrency")]
    public class MasterCurrency : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;

        #endregion

        #region Constructors

        public MasterCurrency()
        {
        }

        /// <summary>
        /// The only way to set the key from code, since Id has no setter.
        /// </summary>
        public MasterCurrency(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        #endregion
    }
}
