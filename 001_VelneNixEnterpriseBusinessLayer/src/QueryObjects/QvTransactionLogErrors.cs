/*
 * Exposes rows of the stockroom.qvTransactionLogErrors table as a read-only entity. Each of three
 * private fields is tagged with a column name and is returned unchanged by a getter-only property.
 */
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using System.ComponentModel.DataAnnotations.Schema;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjects
{
    [Table("stockroom.qvTransactionLogErrors")]
    public class QvTransactionLogErrors : VolatileEntity
    {
        #region Private fields

        /// <summary>
        /// Nothing in this class assigns these fields, so their values come from outside it,
        /// matched by the VirtualColumn names.
        /// </summary>
        [VirtualColumn("ErrorCode")]
        private InventoryJobErrorCode errorCode;
        [VirtualColumn("ErrorMessage")]
        private string errorMessage;
        [VirtualColumn("ErrorParameters")]
        private string errorParameters;

        #endregion

        #region Public properties

        public InventoryJobErrorCode ErrorCode
        {
            get
            {
                return errorCode;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
        }

        /// <summary>
        /// Returned exactly as stored; this class does not split or parse the parameter text.
        /// </summary>
        public string ErrorParameters
        {
            get
            {
                return errorParameters;
            }
        }

        #endregion
    }
}
