namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Objects;
    using VelneNix.Shared.BusinessLayer.Entities.Base;

    /// <summary>
    /// Represents a collection of <see cref="ApprovalRuleStep"/> objects.
    /// </summary>
    public class ApprovalRuleStepCollection : PersistentEntityCollection<ApprovalRuleStep>
    {
        /// <summary>
        /// Initializes a new instance of an uninitialised <see cref="ApprovalRuleStepCollection"/>.
        /// No DAO method is set, so nothing would be returned if you initialised a new instance using this constructor.
        /// </summary>
        public ApprovalRuleStepCollection() : base() { }

        /// <summary>
        /// Initializes a new instance of a <see cref="ApprovalRuleStepCollection"/> with a specified filter.
        /// </summary>
        /// <param name="filter">The filter of the collection.</param>
        /// <param name="args">
        /// Arguments for the query.  Each is paired sequentially with its field in the <see cref="SearchArgs"/> struct. 
        /// Where omitted, defaults are assumed.
        /// </param>
        public ApprovalRuleStepCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            // LoadMethod is the filter's enum member name, so renaming a Filter member also
            // renames the data-access method.
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = nameof(Filter.All);
                    break;

                case Filter.AllValid:
                    this.LoadMethod = nameof(Filter.AllValid);
                    break;

                case Filter.ByRule:
                    this.LoadMethod = nameof(Filter.ByRule);
                    break;

                // Only an undefined cast value lands here, and it falls back to All.
                default:
                    this.LoadMethod = nameof(Filter.All);
                    break;
            }

            return;
        }

        /// <summary>
        /// Lets derived collections pass prepared parameters directly, bypassing the filter
        /// mapping.
        /// </summary>
        protected ApprovalRuleStepCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        /// <summary>
        /// Lets derived collections name the data-access method themselves instead of taking it
        /// from a Filter.
        /// </summary>
        protected ApprovalRuleStepCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        /// <summary>
        /// With no args it returns null before the count check, so ByRule with no arguments reaches
        /// the base without a RuleID instead of throwing.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // Any arguments given with All or AllValid are dropped, and an empty array is
                // returned.
                case Filter.All:
                {
                    break;
                }

                case Filter.AllValid:
                {
                    break;
                }

                // Exactly one argument, the rule id.
                case Filter.ByRule:
                {
                    if (
                        (args.Count() != 1)
                    )
                        throw new Exception("Wrong number of parameters for query.");

                    methodParams.Add(new KeyValuePair<string, object>(SearchArgs.RULE_ID, args[0]));
                    break;
                }
            }

            return methodParams.ToArray();
        }

        /// <summary>
        /// Enumerates determine what method will be called when loading the collection
        /// </summary>
        public enum Filter
        {
            All,
            AllValid,
            ByRule,
        }

        /// <summary>
        /// Parameter names are defined per class. This one is "RuleID" with a capital D, unlike
        /// "RuleId" in ApprovalRuleCollection.
        /// </summary>
        internal struct SearchArgs
        {
            public const string RULE_ID = "RuleID";
        }
    }
}
