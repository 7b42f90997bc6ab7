using System.Linq;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.ObjectCollections;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.BusinessLayer.DAL.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;

namespace VelneNix.Enterprise.ServiceLayer.ObjectCollections
{
    #region SlFleetAssignmentReasonCollection    
    /// <summary>
    /// Unlike the other two wrappers this class is static and has no paging, table or AddItems
    /// helpers.
    /// </summary>
    public static class SlFleetAssignmentReasonCollection
    {
        #region Enums

        /// <summary>
        /// Possibles filters in the collection
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// Loads all entities from database
            /// </summary>
            All = 0,
            /// <summary>
            /// Loads all entities by type
            /// </summary>
            ByType = 1,
        }

        #endregion

        #region Methods        
        /// <summary>
        /// Loads the collection using the arguments of the descriptor.
        /// </summary>
        public static IEnumerable<SlFleetAssignmentReason> Load(SlObjectCollectionDescriptor descriptor)
        {
            FleetAssignmentReasonCollection reasons = new FleetAssignmentReasonCollection();

            // Defines load command attributes
            SetLoadParameters(descriptor, reasons);

            // Retrieves data
            bool success = reasons.Load();

            descriptor.RowCount = success ? reasons.RowCount : 0;

            if (!success) return null;

            return FillList(reasons);
        }

        /// <summary>
        /// Loads the collection with a filter using the arguments of the descriptor.
        /// </summary>
        public static IEnumerable<SlFleetAssignmentReason> Load(SlObjectCollectionDescriptor descriptor, SlFleetAssignmentReasonCollection.Filter filter, params object[] args)
        {
            FleetAssignmentReasonCollection reasons = new FleetAssignmentReasonCollection((FleetAssignmentReasonCollection.Filter)filter, args);

            // Defines load command attributes
            SetLoadParameters(descriptor, reasons);

            // Retrieves data
            bool success = reasons.Load();

            descriptor.RowCount = success ? reasons.RowCount : 0;

            if (!success) return null;

            return FillList(reasons);
        }       

        /// <summary>
        /// Loads the collection with a filter.
        /// </summary>
        public static IEnumerable<SlFleetAssignmentReason> Load(SlFleetAssignmentReasonCollection.Filter filter, params object[] args)
        {
            FleetAssignmentReasonCollection reasons = new FleetAssignmentReasonCollection((FleetAssignmentReasonCollection.Filter)filter, args);

            // Retrieves data
            if (!reasons.Load())  return null;

            return FillList(reasons);
        }

        private static void SetLoadParameters(SlObjectCollectionDescriptor descriptor, FleetAssignmentReasonCollection reasons)
        {
            reasons.OrderBy = descriptor.OrderBy;
            reasons.OrderDirection = descriptor.OrderDirection;
            reasons.PageNumber = descriptor.PageNumber;
            reasons.RowsPerPage = descriptor.RowsPerPage;
        }

        /// <summary>
        /// There is no null guard here, unlike the other FillList helpers; a null argument throws
        /// on enumeration.
        /// </summary>
        internal static IEnumerable<SlFleetAssignmentReason> FillList(FleetAssignmentReasonCollection reasons)
        {
            List<SlFleetAssignmentReason> itms = new List<SlFleetAssignmentReason>();            

            foreach (FleetAssignmentReason reason in reasons)
            {
                // Each business reason is added as a service reason, relying on the conversion
                // between the two types.
                itms.Add(reason);
            }

            return itms;
        }        
        #endregion
    }
 
    #endregion    
}
