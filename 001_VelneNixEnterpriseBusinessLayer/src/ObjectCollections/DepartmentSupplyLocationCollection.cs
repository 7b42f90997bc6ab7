/*
 * Builds collections of DepartmentSupplyLocation entities, which the base
 * PersistentEntityCollection loads through a named load method plus a list of name/value
 * parameters. The filter constructor first turns the caller's loose arguments into those pairs via
 * ConvertIntoMethodParams and hands them to the base constructor. Only after that does it pick the
 * LoadMethod string, which is spelled exactly like the matching Filter member. The pair names come
 * from SearchArgs.
 */
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections {
    public class DepartmentSupplyLocationCollection : PersistentEntityCollection<VelneNix.Enterprise.BusinessLayer.Objects.DepartmentSupplyLocation> {

        public DepartmentSupplyLocationCollection()
            : base() {
            // With no filter, no parameters are given and the collection loads with "All".
            this.LoadMethod = "All";
        }

        /// <summary>
        /// ConvertIntoMethodParams runs inside the base call, so a wrong argument count throws
        /// before LoadMethod is set. Example: Filter.ByDepartment with 7 passes one pair,
        /// DepartmentId=7, and then selects "ByDepartment".
        /// </summary>
        public DepartmentSupplyLocationCollection(DepartmentSupplyLocationCollection.Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args)) {
            switch (filter) {
                case Filter.All:
                    this.LoadMethod = "All";
                    break;
                case Filter.BySupplyLocation:
                    this.LoadMethod = "BySupplyLocation";
                    break;
                case Filter.ByDepartment:
                    this.LoadMethod = "ByDepartment";
                    break;
                case Filter.DefaultLocationByDepartment:
                    this.LoadMethod = "DefaultLocationByDepartment";
                    break;
                // Reached only by an integer cast to Filter that is not a declared member; it
                // loads as "All".
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        /// <summary>
        /// Lets derived types pass already-named pairs, or an explicit method name, without going
        /// through the Filter mapping.
        /// </summary>
        protected DepartmentSupplyLocationCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams) { }

        protected DepartmentSupplyLocationCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams) { }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(DepartmentSupplyLocationCollection.Filter filter, params object[] args) {
            // An empty argument list returns null before any count check, so a filter that needs
            // an argument does not throw here when given none.
            if (args.Count() == 0) return null;
            switch (filter) {
                case Filter.All:
                    return new KeyValuePair<string, object>[0];
                case Filter.BySupplyLocation:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");
                    return new[] { new KeyValuePair<string, object>(SearchArgs.LOCATION_ID, args[0]) };
                case Filter.ByDepartment:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");
                    return new[] { new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[0]) };
                case Filter.DefaultLocationByDepartment:
                    if (args.Count() != 1) throw new Exception("Wrong number of parameters!");
                    // Requires one caller argument but sends two pairs: the department id, and the
                    // current user's id as read at construction time.
                    return new[] { new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_ID, args[0]), new KeyValuePair<string, object>(SearchArgs.CURRENT_USER_ID, Objects.User.CurrentUser.Id) };
                default:
                    return new KeyValuePair<string, object>[0];
            }
        }

        /// <summary>
        /// Key names for the pairs built in ConvertIntoMethodParams.
        /// </summary>
        internal struct SearchArgs {
            public const string LOCATION_ID = "LocationId";
            public const string DEPARTMENT_ID = "DepartmentId";
            public const string CURRENT_USER_ID = "CurrentUserId";
        }
        public enum Filter {
            All,
            BySupplyLocation,
            ByDepartment,
            DefaultLocationByDepartment
        }
    }
}
