/*
 * Models one stockroom.ItemControlTag row: an item id plus a tag type that this class exposes for
 * reading only.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Interfaces;

namespace VelneNix.Enterprise.BusinessLayer.Objects
{
    /// <summary>
    /// A control tag (capital, material) set on an item.
    /// </summary>
    [Table("stockroom.ItemControlTag")]
    public class ItemControlTag : PersistentEntity, ISinglePrimaryKeyEntity
    {
        #region Fields

        [Key, Column("Id")]
        private int id;
        [Column("ItemId")]
        private int itemId;
        /// <summary>
        /// Marked VirtualColumn, not Column, and has no setter, so this class never assigns the
        /// type itself.
        /// </summary>
        [VirtualColumn("Type")]
        private ControlTag.TagType type;

        #endregion

        #region Constructors

        public ItemControlTag()
        {
        }

        /// <summary>
        /// Sets only the key; ItemId stays 0 until assigned.
        /// </summary>
        public ItemControlTag(int id)
        {
            this.id = id;
        }

        #endregion

        #region Properties

        public int Id => id;

        public int ItemId
        {
            get { return itemId; }
            set { itemId = value; }
        }

        /// <summary>
        /// Read-only; a new instance reports default(ControlTag.TagType) until the field is filled
        /// elsewhere.
        /// </summary>
        public ControlTag.TagType Type => type;

        #endregion
    }
}
