/*
 * Maps a general ledger row that holds only its key. A new object keeps Id 0 until built with an
 * id.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A general ledger code that spending is posted to.
    /// </summary>
    [Table("GeneralLedger")]
    public class GeneralLedger : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;

        #endregion

        #region Constructors

        public GeneralLedger()
        {
        }

        public GeneralLedger(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        /// <summary>
        /// There is no setter, so the key can be read but only the constructor taking an id sets it
        /// here.
        /// </summary>
        public int Id => id;

        #endregion
    }
}
