/*
 * Maps the ApplicationVersion table to an entity whose only member in this class is its primary
 * key Id, which the int constructor sets and which stays 0 otherwise.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A released version of an application, with where to download it.
    /// </summary>
    [Table("ApplicationVersion")]
    public class ApplicationVersion : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;

        #endregion

        #region Constructors

        public ApplicationVersion()
        {
        }

        public ApplicationVersion(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read-only: the int constructor is the only code in this class that sets it.
        /// </summary>
        public int Id => id;

        #endregion
    }
}
