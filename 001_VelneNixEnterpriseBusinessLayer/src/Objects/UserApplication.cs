using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// An application a user may use.
    /// </summary>
    [Table("UserApplication")]
    public class UserApplication : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;

        #endregion

        #region Constructors

        public UserApplication()
        {
        }

        public UserApplication(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        #endregion
    }
}
