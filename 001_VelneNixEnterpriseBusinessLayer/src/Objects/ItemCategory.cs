/*
 * Models one ItemCategory row, which pairs an item id with a category id by plain integer columns
 * and holds no object references.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// Links an item to a category.
    /// </summary>
    [Table("ItemCategory")]
    public class ItemCategory : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("CategoryId")]
        private int categoryId;
        [Column("ItemId")]
        private int itemId;

        #endregion

        #region Constructors

        public ItemCategory()
        {
        }

        /// <summary>
        /// Sets only the key; CategoryId and ItemId stay 0 until assigned.
        /// </summary>
        public ItemCategory(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read-only here, so the key can be set only through this constructor or by whatever fills
        /// the field.
        /// </summary>
        public int Id => id;

        public int CategoryId
        {
            get { return categoryId; }
            set { categoryId = value; }
        }

        public int ItemId
        {
            get { return itemId; }
            set { itemId = value; }
        }

        #endregion
    }
}
