/*
 * Exposes email audit trail attachments from the business layer to service callers, and every
 * public method follows one pattern. It creates an EmailAuditTrailAttachmentCollection, copies
 * order, direction, page number and page size from the descriptor, then calls Load, NextPage or
 * PreviousPage. On success the items come back as SlEmailAuditTrailAttachment objects through
 * FillList, or as a DataTable from GetAsDataTable. On failure the method returns null and sets
 * RowCount to 0. The class keeps no state of its own, so the descriptor carries the paging
 * position from one call to the next.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.ServiceLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlEmailAuditTrailAttachmentAttachmentCollection
    {
        #region Enumerators

        /// <summary>
        /// The filter is cast by number to EmailAuditTrailAttachmentCollection.Filter, so All maps
        /// to value 0 and BySearchParameters to value 1 there.
        /// </summary>
        public enum Filter
        {
            All,
            BySearchParameters
        }
        #endregion
        #region Constants

        /// <summary>
        /// This is the only sort key defined here. Other OrderBy values go through
        /// SetLoadParameters without any check by this class.
        /// </summary>
        public const string ORDER_BY_ID = "Id";

        #endregion

        #region Public methods

        public static IEnumerable<SlEmailAuditTrailAttachment> Load(SlObjectCollectionDescriptor descriptor)
        {
            EmailAuditTrailAttachmentCollection EmailAuditTrailAttachments = new EmailAuditTrailAttachmentCollection();

            SetLoadParameters(descriptor, EmailAuditTrailAttachments);

            if (EmailAuditTrailAttachments.Load())
            {
                // RowCount is taken from the collection after a successful load. Unlike in the
                // paging methods, the page number is not copied back.
                descriptor.RowCount = EmailAuditTrailAttachments.RowCount;

                return SlEmailAuditTrailAttachmentAttachmentCollection.FillList(EmailAuditTrailAttachments);
            }
            else
            {
                descriptor.RowCount = 0;
                return null;
            }
        }
        public static IEnumerable<SlEmailAuditTrailAttachment> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // With BySearchParameters, args carries whatever values the business collection
            // expects; this class neither counts nor checks them.
            EmailAuditTrailAttachmentCollection EmailAuditTrailAttachments = new EmailAuditTrailAttachmentCollection((EmailAuditTrailAttachmentCollection.Filter)filter, args);

            SlEmailAuditTrailAttachmentAttachmentCollection.SetLoadParameters(descriptor, EmailAuditTrailAttachments);

            if (EmailAuditTrailAttachments.Load())
            {
                descriptor.RowCount = EmailAuditTrailAttachments.RowCount;

                return SlEmailAuditTrailAttachmentAttachmentCollection.FillList(EmailAuditTrailAttachments);
            }
            else
            {
                descriptor.RowCount = 0;
                return null;
            }
        }

        public static IEnumerable<SlEmailAuditTrailAttachment> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            EmailAuditTrailAttachmentCollection EmailAuditTrailAttachments = new EmailAuditTrailAttachmentCollection();

            // The descriptor's current PageNumber is copied in first, so the move starts from the
            // page the caller last received.
            SlEmailAuditTrailAttachmentAttachmentCollection.SetLoadParameters(descriptor, EmailAuditTrailAttachments);

            if (EmailAuditTrailAttachments.NextPage(true))
            {
                descriptor.RowCount = EmailAuditTrailAttachments.RowCount;
                descriptor.PageNumber = EmailAuditTrailAttachments.PageNumber;

                return SlEmailAuditTrailAttachmentAttachmentCollection.FillList(EmailAuditTrailAttachments);
            }
            else
            {
                descriptor.RowCount = 0;
                // Even when the move fails, the collection's page number is stored, so a later
                // call starts from wherever the collection ended up.
                descriptor.PageNumber = EmailAuditTrailAttachments.PageNumber;
                return null;
            }
        }

        public static IEnumerable<SlEmailAuditTrailAttachment> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            EmailAuditTrailAttachmentCollection EmailAuditTrailAttachments = new EmailAuditTrailAttachmentCollection();

            SlEmailAuditTrailAttachmentAttachmentCollection.SetLoadParameters(descriptor, EmailAuditTrailAttachments);

            // Works like NextPage in the other direction, and the descriptor is updated by the
            // same rules on success and failure.
            if (EmailAuditTrailAttachments.PreviousPage(true))
            {
                descriptor.RowCount = EmailAuditTrailAttachments.RowCount;
                descriptor.PageNumber = EmailAuditTrailAttachments.PageNumber;

                return SlEmailAuditTrailAttachmentAttachmentCollection.FillList(EmailAuditTrailAttachments);
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = EmailAuditTrailAttachments.PageNumber;
                return null;
            }
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            EmailAuditTrailAttachmentCollection EmailAuditTrailAttachments = new EmailAuditTrailAttachmentCollection();

            SlEmailAuditTrailAttachmentAttachmentCollection.SetLoadParameters(descriptor, EmailAuditTrailAttachments);

            // Uses the same Load as the list method but also stores PageNumber. It returns the
            // collection's own DataTable conversion instead of service objects.
            if (EmailAuditTrailAttachments.Load())
            {
                descriptor.RowCount = EmailAuditTrailAttachments.RowCount;
                descriptor.PageNumber = EmailAuditTrailAttachments.PageNumber;

                return EmailAuditTrailAttachments.ConvertToDataTable();
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = EmailAuditTrailAttachments.PageNumber;
                return null;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Copies the four sort and paging settings. RowCount is not sent in, because it is only
        /// written back after a load or page move.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, EmailAuditTrailAttachmentCollection EmailAuditTrailAttachments)
        {
            EmailAuditTrailAttachments.OrderBy = descriptor.OrderBy;
            EmailAuditTrailAttachments.OrderDirection = descriptor.OrderDirection;
            EmailAuditTrailAttachments.PageNumber = descriptor.PageNumber;
            EmailAuditTrailAttachments.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Casts each business attachment to the service type and adds it to a new list in
        /// enumeration order. An empty collection yields an empty list.
        /// </summary>
        internal static IEnumerable<SlEmailAuditTrailAttachment> FillList(EmailAuditTrailAttachmentCollection EmailAuditTrailAttachments)
        {
            List<SlEmailAuditTrailAttachment> list = new List<SlEmailAuditTrailAttachment>();

            foreach (BusinessLayer.Objects.EmailAuditTrailAttachment item in EmailAuditTrailAttachments)
            {
                var attachment = (SlEmailAuditTrailAttachment)item;
                list.Add(attachment);
            }

            return list;
        }

        #endregion
    }
}
