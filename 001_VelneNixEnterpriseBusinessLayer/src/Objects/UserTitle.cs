using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A title users can be given.
    /// </summary>
    [Table("UserTitle")]
    public class UserTitle : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;

        [Column("Name")]
        private string name;

        #endregion

        #region Constructors

        public UserTitle()
        {
        }

        public UserTitle(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        /// <summary>
        /// The title's name, which UserTitleCollection looks titles up by.
        /// </summary>
        public string Name { get => name; set => name = value; }

        #endregion
    }
}
