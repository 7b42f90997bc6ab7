/*
 * Serves works order audit trail entries to the service layer by driving a fresh
 * WorksOrderAuditTrailCollection on each call. The descriptor supplies ordering and paging through
 * SetLoadParameters. After the business load or page move, the descriptor receives the row count
 * and, for page moves and the DataTable export, the resulting page number. Results come back as a
 * list of SlWorksOrderAuditTrail built by FillList, as a DataTable, or as null when nothing was
 * loaded.
 */
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.ServiceLayer.Descriptors;
using System.Collections.Generic;
using System.Data;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    public class SlWorksOrderAuditTrailCollection
    {
        /// <summary>
        /// The four keys differ in casing; SetLoadParameters forwards descriptor.OrderBy as given
        /// and applies no case conversion.
        /// </summary>
        public const string ORDER_BY_DATE = "eventDate";

        public const string ORDER_BY_USER_NAME = "userName";

        public const string ORDER_BY_SYSTEM_COMMENT = "EventSystemComment";

        public const string ORDER_BY_USER_COMMENT = "EventUserComment";

        /// <summary>
        /// The cast in the filtered Load maps members by numeric value, so each member's position,
        /// not its name, picks the business collection's Filter member.
        /// </summary>
        public enum Filter
        {
            All,

            ByWorksOrder,

            ByUser,

            ByEvent
        }

        public static IEnumerable<SlWorksOrderAuditTrail> Load(SlObjectCollectionDescriptor descriptor)
        {
            WorksOrderAuditTrailCollection auditTrailCollection = new WorksOrderAuditTrailCollection();

            SetLoadParameters(descriptor, auditTrailCollection);

            var hasItems = auditTrailCollection.Load();

            descriptor.RowCount = hasItems ? auditTrailCollection.RowCount : 0;

            if (hasItems)
            {
                return FillList(auditTrailCollection);
            }
            else
            {
                // Because an empty load returns null instead of an empty list, callers that
                // enumerate the result directly need a null check.
                return null;
            }
        }

        /// <summary>
        /// The args array is forwarded untouched with the cast filter; because it is a params
        /// array, a call with no extra arguments passes an empty array.
        /// </summary>
        public static IEnumerable<SlWorksOrderAuditTrail> Load(SlObjectCollectionDescriptor descriptor, Filter filter, params object[] args)
        {
            WorksOrderAuditTrailCollection auditTrailCollection = new WorksOrderAuditTrailCollection((WorksOrderAuditTrailCollection.Filter)filter, args);

            SetLoadParameters(descriptor, auditTrailCollection);

            var hasItems = auditTrailCollection.Load();

            descriptor.RowCount = hasItems ? auditTrailCollection.RowCount : 0;

            if (hasItems)
            {
                return FillList(auditTrailCollection);
            }
            else
            {
                return null;
            }
        }

        public static IEnumerable<SlWorksOrderAuditTrail> NextPage(SlObjectCollectionDescriptor descriptor)
        {
            WorksOrderAuditTrailCollection auditTrailCollection = new WorksOrderAuditTrailCollection();

            SetLoadParameters(descriptor, auditTrailCollection);

            bool hasItems = auditTrailCollection.NextPage(true);

            descriptor.RowCount = hasItems ? auditTrailCollection.RowCount : 0;
            descriptor.PageNumber = auditTrailCollection.PageNumber;

            if (hasItems)
            {
                return FillList(auditTrailCollection);
            }
            else
            {
                return null;
            }
        }

        public static IEnumerable<SlWorksOrderAuditTrail> PreviousPage(SlObjectCollectionDescriptor descriptor)
        {
            WorksOrderAuditTrailCollection auditTrailCollection = new WorksOrderAuditTrailCollection();

            SetLoadParameters(descriptor, auditTrailCollection);

            // Mirrors NextPage: parameters are set first, then the move runs, then RowCount and
            // PageNumber are copied back; the page number is copied even when the move finds no
            // items.
            bool hasItems = auditTrailCollection.PreviousPage(true);

            descriptor.RowCount = hasItems ? auditTrailCollection.RowCount : 0;
            descriptor.PageNumber = auditTrailCollection.PageNumber;

            if (hasItems)
            {
                return FillList(auditTrailCollection);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Shares Load's steps but returns ConvertToDataTable's output; when there are no items it
        /// returns null rather than an empty table.
        /// </summary>
        public static DataTable GetAsDataTable(SlObjectCollectionDescriptor descriptor)
        {
            WorksOrderAuditTrailCollection auditTrailCollection = new WorksOrderAuditTrailCollection();

            SetLoadParameters(descriptor, auditTrailCollection);

            bool hasItems = auditTrailCollection.Load();

            descriptor.RowCount = hasItems ? auditTrailCollection.RowCount : 0;
            descriptor.PageNumber = auditTrailCollection.PageNumber;

            if (hasItems)
            {
                return auditTrailCollection.ConvertToDataTable();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Casts each service audit entry back to WorksOrderAuditTrail and adds it to the supplied
        /// collection, clearing that collection first when clear is true.
        /// </summary>
        internal static void AddItems(WorksOrderAuditTrailCollection auditTrailCollection, IEnumerable<SlWorksOrderAuditTrail> auditTrails, bool clear)
        {
            if (auditTrailCollection == null)
            {
                auditTrailCollection = new WorksOrderAuditTrailCollection();
            }

            if (clear)
            {
                auditTrailCollection.Clear();
            }

            foreach (SlWorksOrderAuditTrail auditTrail in auditTrails)
            {
                auditTrailCollection.Add((WorksOrderAuditTrail)auditTrail);
            }
        }

        /// <summary>
        /// Copies all four settings unconditionally, so a descriptor with unset values hands those
        /// values to the business collection as they are.
        /// </summary>
        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, WorksOrderAuditTrailCollection auditTrails)
        {
            auditTrails.OrderBy = descriptor.OrderBy;
            auditTrails.OrderDirection = descriptor.OrderDirection;
            auditTrails.PageNumber = descriptor.PageNumber;
            auditTrails.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// Walks the business collection once and casts each WorksOrderAuditTrail to
        /// SlWorksOrderAuditTrail into a new List, giving callers a detached copy they can
        /// enumerate repeatedly.
        /// </summary>
        internal static IEnumerable<SlWorksOrderAuditTrail> FillList(WorksOrderAuditTrailCollection auditTrails)
        {
            List<SlWorksOrderAuditTrail> list = new List<SlWorksOrderAuditTrail>();

            foreach (WorksOrderAuditTrail item in auditTrails)
            {
                SlWorksOrderAuditTrail slAuditTrail = (SlWorksOrderAuditTrail)item;

                list.Add(slAuditTrail);
            }

            return list;
        }
    }
}
