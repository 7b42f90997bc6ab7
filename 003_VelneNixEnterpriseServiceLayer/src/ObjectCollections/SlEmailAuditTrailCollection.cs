/*
 * Serves email audit trail records from the business-layer EmailAuditTrailCollection to service
 * callers. It offers list loads, filtered loads, next and previous paging, and a DataTable export.
 * Each call starts from a new business collection configured from the
 * SlObjectCollectionDescriptor, so sort order and page position live only in the descriptor the
 * caller keeps and passes back. FillList turns the results into SlEmailAuditTrail objects, while a
 * false result from the business collection yields null and a RowCount of 0.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;
using VelneNix.Enterprise.ServiceLayer.Objects;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public static class SlEmailAuditTrailCollection
    {
        #region Enumerators

        /// <summary>
        /// Cast by value to EmailAuditTrailCollection.Filter, so adding or reordering members here
        /// changes which business filter a caller gets.
        /// </summary>
        public enum Filter
        {
            All,
            BySearchParameters
        }
        #endregion
        #region Constants

        public const string ORDER_BY_ID = "Id";
        public const string ORDER_BY_GID = "GID";
        public const string ORDER_BY_ENTITY_ID = "EntityId";
        public const string ORDER_BY_ENTITY_TYPE_ID = "EntityTypeId";
        /// <summary>
        /// The brackets quote DateTime, From and To in SQL Server identifier syntax, where FROM is
        /// a reserved word; the other keys are plain names.
        /// </summary>
        public const string ORDER_BY_DATETIME = "[DateTime]";
        public const string ORDER_BY_FROM = "[From]";
        public const string ORDER_BY_TO = "[To]";
        public const string ORDER_BY_SUBJECT = "Subject";

        #endregion

        #region Public methods

        public static IEnumerable<SlEmailAuditTrail> Load(SlObjectCollectionDescriptor descriptor)
        {
            EmailAuditTrailCollection emailAuditTrails = new EmailAuditTrailCollection();

            SetLoadParameters(descriptor, emailAuditTrails);

            if (emailAuditTrails.Load())
            {
                descriptor.RowCount = emailAuditTrails.RowCount;

                return SlEmailAuditTrailCollection.FillList(emailAuditTrails);
            }
            else
            {
                descriptor.RowCount = 0;
                // Null, not an empty sequence, signals that nothing was loaded, and the descriptor
                // reports 0 rows.
                return null;
            }
        }
        public static IEnumerable<SlEmailAuditTrail> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            // args is forwarded as given alongside the cast filter; BySearchParameters depends on
            // the caller supplying what the business collection reads.
            EmailAuditTrailCollection emailAuditTrails = new EmailAuditTrailCollection((EmailAuditTrailCollection.Filter)filter, args);

            SlEmailAuditTrailCollection.SetLoadParameters(descriptor, emailAuditTrails);

            if (emailAuditTrails.Load())
            {
                descriptor.RowCount = emailAuditTrails.RowCount;

                return SlEmailAuditTrailCollection.FillList(emailAuditTrails);
            }
            else
            {
                descriptor.RowCount = 0;
                return null;
            }
        }

        public static IEnumerable<SlEmailAuditTrail> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            EmailAuditTrailCollection emailAuditTrails = new EmailAuditTrailCollection();

            SlEmailAuditTrailCollection.SetLoadParameters(descriptor, emailAuditTrails);

            // On success both RowCount and PageNumber come from the collection, so the descriptor
            // describes the page just returned.
            if (emailAuditTrails.NextPage(true))
            {
                descriptor.RowCount = emailAuditTrails.RowCount;
                descriptor.PageNumber = emailAuditTrails.PageNumber;

                return SlEmailAuditTrailCollection.FillList(emailAuditTrails);
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = emailAuditTrails.PageNumber;
                return null;
            }
        }

        public static IEnumerable<SlEmailAuditTrail> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            EmailAuditTrailCollection emailAuditTrails = new EmailAuditTrailCollection();

            SlEmailAuditTrailCollection.SetLoadParameters(descriptor, emailAuditTrails);

            if (emailAuditTrails.PreviousPage(true))
            {
                descriptor.RowCount = emailAuditTrails.RowCount;
                descriptor.PageNumber = emailAuditTrails.PageNumber;

                return SlEmailAuditTrailCollection.FillList(emailAuditTrails);
            }
            else
            {
                descriptor.RowCount = 0;
                // The page number is stored on failure too, keeping the descriptor in step with
                // the collection's position.
                descriptor.PageNumber = emailAuditTrails.PageNumber;
                return null;
            }
        }

        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            EmailAuditTrailCollection emailAuditTrails = new EmailAuditTrailCollection();

            SlEmailAuditTrailCollection.SetLoadParameters(descriptor, emailAuditTrails);

            if (emailAuditTrails.Load())
            {
                descriptor.RowCount = emailAuditTrails.RowCount;
                descriptor.PageNumber = emailAuditTrails.PageNumber;

                // Returns a DataTable produced by the business collection for the current page
                // settings, instead of SlEmailAuditTrail objects.
                return emailAuditTrails.ConvertToDataTable();
            }
            else
            {
                descriptor.RowCount = 0;
                descriptor.PageNumber = emailAuditTrails.PageNumber;
                return null;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Runs before every Load or page move, because each method starts from a newly created
        /// collection that has none of the caller's settings.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, EmailAuditTrailCollection emailAuditTrails)
        {
            emailAuditTrails.OrderBy = descriptor.OrderBy;
            emailAuditTrails.OrderDirection = descriptor.OrderDirection;
            emailAuditTrails.PageNumber = descriptor.PageNumber;
            emailAuditTrails.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Casts each business EmailAuditTrail to SlEmailAuditTrail in the collection's enumeration
        /// order. Internal, so other classes in this assembly can convert an already loaded
        /// collection.
        /// </summary>
        internal static IEnumerable<SlEmailAuditTrail> FillList(EmailAuditTrailCollection emailAuditTrails)
        {
            List<SlEmailAuditTrail> list = new List<SlEmailAuditTrail>();

            foreach (BusinessLayer.Objects.EmailAuditTrail item in emailAuditTrails)
            {
                var auditTrail = (SlEmailAuditTrail)item;
                list.Add(auditTrail);
            }

            return list;
        }

        #endregion
    }
}
