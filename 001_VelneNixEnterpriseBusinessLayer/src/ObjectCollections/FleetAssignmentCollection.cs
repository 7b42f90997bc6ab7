/*
 * Builds a typed collection of FleetAssignment records, either unfiltered or through several
 * searches. The filter constructor runs ConvertIntoMethodParams in its base call to turn
 * positional arguments into named pairs for PersistentEntityCollection, then sets LoadMethod from
 * the Filter. The search filters take long fixed-length argument lists, and
 * ConvertIntoMethodParams replaces null optional fields with DBNull.Value so that each key still
 * carries a value. Revisions does not have its own load name: it loads through ByFleetAssignment,
 * keyed by GroupNumber.
 */
using System;
using System.Collections.Generic;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    public class FleetAssignmentCollection : PersistentEntityCollection<FleetAssignment>
    {
        public enum Filter
        {
            All,
            AllValid,
            BySearchParameters,
            Revisions,
            ByStatus,
            ByFleetAssignmentNumber,
            AllAuthorizedBySearchParameters,
        }

        /// <summary>
        /// CURRENT_USER_ID and STATUS are shared by BySearchParameters and ByStatus; the four role
        /// user ids are used only by ByStatus.
        /// </summary>
        internal struct SearchArgs
        {
            public const string CURRENT_USER_ID = "UserId";
            public const string ASSIGNER_USER_ID = "AssignerUserId";
            public const string APPROVER_USER_ID = "ApproverUserId";
            public const string FORWARDED_USER_ID = "ForwardedUserId";
            public const string REJECTER_USER_ID = "RejecterUserId";

            public const string STATUS = "Status";
            public const string TYPE = "Type";
            public const string ASSIGNMENT_NUMBER = "AssignmentNumber";
            public const string GROUP_NUMBER = "GroupNumber";
            public const string PERSON_NAME = "PersonName";
            public const string PRODUCT_NAME = "ProductName";
            public const string DEPARTMENT_NAME = "DepartmentName";
            public const string LOCATION = "Location";
            public const string ASSIGNMENT_DATE_FROM = "AssignmentDateFrom";
            public const string ASSIGNMENT_DATE_TO = "AssignmentDateTo";
        }

        /// <summary>
        /// Unlike the sibling collections with a bare default constructor, this one sets LoadMethod
        /// to All explicitly.
        /// </summary>
        public FleetAssignmentCollection() : base(Array.Empty<KeyValuePair<string, object>>())
        {
            LoadMethod = "All";
        }

        /// <summary>
        /// The base call converts and count-checks args first, so a bad count throws before
        /// LoadMethod is set.
        /// </summary>
        public FleetAssignmentCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;
                case Filter.AllValid:
                    LoadMethod = "AllValid";
                    break;
                case Filter.BySearchParameters:
                    LoadMethod = "BySearchParameters";
                    break;
                case Filter.ByStatus:
                    LoadMethod = "ByStatus";
                    break;
                // Revisions reuses the ByFleetAssignment load name; the GroupNumber pair from
                // ConvertIntoMethodParams is what selects the rows.
                case Filter.Revisions:
                    LoadMethod = "ByFleetAssignment";
                    break;
                case Filter.ByFleetAssignmentNumber:
                    LoadMethod = "ByFleetAssignmentNumber";
                    break;
                case Filter.AllAuthorizedBySearchParameters:
                    LoadMethod = "AllAuthorizedBySearchParameters";
                    break;
                // Reached only by a Filter value cast from an integer outside the declared
                // members; such a value loads as All.
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        protected FleetAssignmentCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        protected FleetAssignmentCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        /// <summary>
        /// Turns positional args into key/value pairs in a fixed order per filter, throwing when
        /// the count differs from what that filter reads.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // Zero arguments give null for any filter before the switch is reached, so
            // BySearchParameters or ByStatus with no arguments pass null to the base rather than
            // throwing.
            if (args.Count() == 0)
            {
                return null;
            }

            var ret = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;
                case Filter.AllValid:
                    break;
                // Needs exactly ten values in this order: user id, assignment number, person,
                // product, department, location, date from, date to, status, type.
                case Filter.BySearchParameters:
                    if (args.Count() != 10)
                        throw new Exception("Wrong number of parameters!");

                    ret.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_USER_ID, args[0]));
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.ASSIGNMENT_NUMBER, args[1]));
                    // From index 2 on, a null argument is replaced by DBNull.Value; the user id
                    // and assignment number at indexes 0 and 1 are passed through as given, null
                    // included. For example, (5, "FA-1", null, ...) yields
                    // PersonName=DBNull.Value.
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.PERSON_NAME, args[2] ?? DBNull.Value));
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.PRODUCT_NAME, args[3] ?? DBNull.Value));
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT_NAME, args[4] ?? DBNull.Value));
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.LOCATION, args[5] ?? DBNull.Value));
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.ASSIGNMENT_DATE_FROM, args[6] ?? DBNull.Value));
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.ASSIGNMENT_DATE_TO, args[7] ?? DBNull.Value));
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[8] ?? DBNull.Value));
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.TYPE, args[9] ?? DBNull.Value));

                    break;

                // Takes one value, the group number, which is sent under GroupNumber.
                case Filter.Revisions:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");

                    ret.Add(new KeyValuePair<string, object>(SearchArgs.GROUP_NUMBER, args[0]));
                    break;

                // Needs six values: current user, assigner, approver, forwarded user, rejecter,
                // status. For example, (9, null, 3, null, null, 2) yields
                // AssignerUserId=DBNull.Value and ApproverUserId=3.
                case Filter.ByStatus:
                    if (args.Count() != 6)
                        throw new Exception("Wrong number of parameters!");

                    // Only the four role user ids get DBNull.Value substitution; the current user
                    // id and status are passed as given.
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.CURRENT_USER_ID, args[0]));
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.ASSIGNER_USER_ID, args[1] ?? DBNull.Value));
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.APPROVER_USER_ID, args[2] ?? DBNull.Value));
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.FORWARDED_USER_ID, args[3] ?? DBNull.Value));
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.REJECTER_USER_ID, args[4] ?? DBNull.Value));
                    ret.Add(new KeyValuePair<string, object>(SearchArgs.STATUS, args[5]));
                    break;

                // A single assignment number is sent under AssignmentNumber.
                case Filter.ByFleetAssignmentNumber:
                    if (args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");

                    ret.Add(new KeyValuePair<string, object>(SearchArgs.ASSIGNMENT_NUMBER, args[0]));
                    break;
                // A call with no arguments already returned null above, so any call reaching this
                // case has at least one argument and throws; the only call that succeeds passes no
                // arguments.
                case Filter.AllAuthorizedBySearchParameters:
                    if (args.Count() != 0)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    break;
            }

            return ret.ToArray();
        }
    }
}
