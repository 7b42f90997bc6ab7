/*
 * Turns a filter choice and a positional argument list into a named load request for a persistent
 * collection of approval rules. The filter constructor first passes its arguments through
 * ConvertIntoMethodParams, which checks the count for the chosen filter and pairs each value with
 * a SearchArgs key. The base class receives the resulting array, and the constructor body then
 * sets LoadMethod to the filter's member name. The search filter adds the current UTC time and a
 * whole-hour time-zone offset to the caller's values.
 */
namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Objects;
    using Shared;
    using VelneNix.Shared.BusinessLayer.Entities.Base;

    /// <summary>
    /// Represents a collection of <see cref="ApprovalRule"/> objects.
    /// </summary>
    public class ApprovalRuleCollection : PersistentEntityCollection<ApprovalRule>
    {
        /// <summary>
        /// Initializes a new instance of an uninitialised <see cref="ApprovalRuleCollection"/>.
        /// No DAO method is set, so nothing would be returned if you initialised a new instance using this constructor.
        /// </summary>
        public ApprovalRuleCollection() : base() { }

        /// <summary>
        /// Initializes a new instance of a <see cref="ApprovalRuleCollection"/> with a specified filter.
        /// </summary>
        /// <param name="filter">The filter of the collection.</param>
        /// <param name="args">
        /// Arguments for the query.  Each is paired sequentially with its field in the <see cref="SearchArgs"/> struct. 
        /// Where omitted, defaults are assumed.
        /// </param>
        public ApprovalRuleCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            // This runs after the base constructor has already received the converted parameters,
            // so a wrong argument count throws before LoadMethod is ever set. Each branch stores
            // the enum member's name, so renaming a Filter member changes the load method name
            // given to the base class.
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = nameof(Filter.All);
                    break;

                case Filter.AllValid:
                    this.LoadMethod = nameof(Filter.AllValid);
                    break;

                case Filter.BySearchParameters:
                    this.LoadMethod = nameof(Filter.BySearchParameters);
                    break;

                case Filter.PromoteToCurrent:
                    this.LoadMethod = nameof(Filter.PromoteToCurrent);
                    break;

                case Filter.AtLeastOne:
                    this.LoadMethod = nameof(Filter.AtLeastOne);
                    break;

                case Filter.ByThresholdAndDepartment:
                    this.LoadMethod = nameof(Filter.ByThresholdAndDepartment);
                    break;

                case Filter.LastRevision:
                    this.LoadMethod = nameof(Filter.LastRevision);
                    break;

                case Filter.ByDepartment:
                    this.LoadMethod = nameof(Filter.ByDepartment);
                    break;

                // Every defined Filter member has its own case, so only a value cast from an
                // out-of-range integer lands here and falls back to the All load method.
                default:
                    this.LoadMethod = nameof(Filter.All);
                    break;
            }

            return;
        }

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // With no arguments, the count checks below are skipped and null is returned. For
            // example, Filter.ByDepartment with no values reaches the base class with null
            // parameters instead of throwing.
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // All and AllValid accept any number of arguments and ignore them. When there is
                // at least one argument they return an empty array rather than null.
                case Filter.All:
                {
                    break;
                }

                case Filter.AllValid:
                {
                    break;
                }

                case Filter.BySearchParameters:
                {
                    // This is the one.
                    // If you alter this function based on a changed SP parameter, YOU MUST CHECK!

                    if (
                        (args.Count() != 9)
                    )
                        throw new Exception("Wrong number of parameters for query.");

                    // utcNow is read once, so Now and Offset below describe the same instant.
                    DateTime utcNow = DateTime.UtcNow;
                    DateTime dhNow = TimeZoneInfo.ConvertTimeFromUtc(
                        utcNow,
                        PcStaticProxy.DefaultTimeZone);

                    // Positions map in this order: threshold, progress status, department,
                    // include-archived flag, application id, approval rule object id, name and
                    // approver id. The ninth value, the search string, is added last, after the
                    // two computed entries.
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.THRESHOLD, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.PROGRESS_STATUS, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT, args[2]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.INCLUDE_ARCHVED, args[3]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.APPLICATION_ID, args[4]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.APPROVAL_RULE_OBJECT_ID, args[5]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[6]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.APPROVER_ID, args[7]));

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.NOW, utcNow));
                    // Offset is the Hours component of the local-minus-UTC span. A zone at
                    // UTC+10:00 gives 10 and one at UTC-03:00 gives -3. A half-hour zone such as
                    // UTC+05:30 gives 5, because the minutes are dropped.
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (dhNow - utcNow).Hours));

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.SEARCH_STRING, args[8]));
                    break;
                }

                // This filter needs exactly one value, sent as RuleId. The same key is also sent
                // first by the AtLeastOne, ByThresholdAndDepartment and LastRevision branches.
                case Filter.PromoteToCurrent:
                {
                    if (
                        (args.Count() != 1)
                    )
                        throw new Exception("Wrong number of parameters for query.");

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.RULE_ID, args[0]));
                    break;
                }

                case Filter.AtLeastOne:
                {
                    if (
                        (args.Count() != 3)
                    )
                        throw new Exception("Wrong number of parameters for query.");

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.RULE_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.APPLICATION_ID, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.APPROVAL_RULE_OBJECT_ID, args[2]));
                    // A fourth entry is added here: IsLatest is always sent as 0, whatever the
                    // three caller values are.
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.ISLATESTDEPARTMENT, 0));
                    break;
                }

                case Filter.ByThresholdAndDepartment:
                {
                    if (
                        (args.Count() != 5)
                    )
                        throw new Exception("Wrong number of parameters for query.");

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.RULE_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.THRESHOLD, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT, args[2]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.APPLICATION_ID, args[3]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.APPROVAL_RULE_OBJECT_ID, args[4]));
                    break;
                }

                // This builds the same five keys, in the same order, as ByThresholdAndDepartment.
                // The two filters differ only in the LoadMethod name set by the constructor.
                case Filter.LastRevision:
                {
                    if (
                        (args.Count() != 5)
                    )
                        throw new Exception("Wrong number of parameters for query.");

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.RULE_ID, args[0]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.THRESHOLD, args[1]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT, args[2]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.APPLICATION_ID, args[3]));
                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.APPROVAL_RULE_OBJECT_ID, args[4]));
                    break;
                }

                case Filter.ByDepartment:
                {
                    if (
                        (args.Count() != 1)
                    )
                        throw new Exception("Wrong number of parameters for query.");

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT, args[0]));
                    break;
                }
            }

            // Key order in the returned array follows the Add calls above.
            return methodParams.ToArray();
        }

        /// <summary>
        /// Enumerates determine what method will be called when loading the collection
        /// </summary>
        public enum Filter
        {
            /// <summary>
            /// Member names double as the LoadMethod strings set by the constructor. The member
            /// order matters only when an integer is cast to Filter.
            /// </summary>
            All,
            AllValid,
            BySearchParameters,
            PromoteToCurrent,
            AtLeastOne,
            ByThresholdAndDepartment,
            LastRevision,
            ByDepartment,
        }

        /// <summary>
        /// These are the key names under which ConvertIntoMethodParams passes caller values and
        /// computed values to the base class.
        /// </summary>
        internal struct SearchArgs
        {
            public const string THRESHOLD = "Threshold";
            public const string NUMBER_OF_APPROVERS = "NumberOfApproversRequired";
            public const string STATUS = "Status";
            public const string PROGRESS_STATUS = "ProgressStatus";
            public const string DEPARTMENT = "DepartmentId";
            public const string RULE_ID = "RuleId";
            public const string NOW = "Now";
            public const string OFFSET = "Offset";

            /// <summary>
            /// Only the AtLeastOne branch sends this key, always with the value 0.
            /// </summary>
            public const string ISLATESTDEPARTMENT = "IsLatest";

            // Search Activity
            public const string INCLUDE_ARCHVED = "IncludeArchived";
            public const string APPLICATION_ID = "ApplicationId";
            public const string APPROVAL_RULE_OBJECT_ID = "ApprovalRuleObjectId";
            public const string NAME = "Name";
            public const string APPROVER_ID = "ApproverId";
            public const string SEARCH_STRING = "SearchString";
            
        }
    }
}
