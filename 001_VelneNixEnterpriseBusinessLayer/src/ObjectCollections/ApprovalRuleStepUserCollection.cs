namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Objects;
    using VelneNix.Shared.BusinessLayer.Entities.Base;

    /// <summary>
    /// ApprovalRuleStepUserCollection class that represents a collection of <see cref="ApprovalRuleStepUser"/> objects.
    /// </summary>
    /// <seealso cref="PersistentEntityCollection{T}" />
    public class ApprovalRuleStepUserCollection : PersistentEntityCollection<ApprovalRuleStepUser>
    {
        /// <summary>
        /// Initializes a new instance of an uninitialised <see cref="ApprovalRuleStepUserCollection"/>.
        /// No DAO method is set, so nothing would be returned if you initialised a new instance using this constructor.
        /// </summary>
        public ApprovalRuleStepUserCollection() : base() { }

        /// <summary>
        /// Initializes a new instance of a <see cref="ApprovalRuleStepUserCollection"/> with a specified filter.
        /// </summary>
        /// <param name="filter">The filter of the collection.</param>
        /// <param name="args">
        /// Arguments for the query.  Each is paired sequentially with its field in the <see cref="SearchArgs"/> struct. 
        /// Where omitted, defaults are assumed.
        /// </param>
        public ApprovalRuleStepUserCollection(Filter filter, params object[] args) : base(ConvertIntoMethodParams(filter, args))
        {
            // LoadMethod is the filter's member name, so Filter members must match the data-access
            // method names.
            switch (filter)
            {
                case Filter.All:
                    this.LoadMethod = nameof(Filter.All);
                    break;

                case Filter.AllValid:
                    this.LoadMethod = nameof(Filter.AllValid);
                    break;

                case Filter.ByApprovalRuleStep:
                    this.LoadMethod = nameof(Filter.ByApprovalRuleStep);
                    break;

                // Only an undefined cast value lands here, and it loads All.
                default:
                    this.LoadMethod = nameof(Filter.All);
                    break;
            }

            return;
        }

        /// <summary>
        /// For derived collections that supply named parameters themselves.
        /// </summary>
        protected ApprovalRuleStepUserCollection(params KeyValuePair<string, object>[] methodParams) : base(methodParams) { }

        /// <summary>
        /// For derived collections that choose the data-access method by name.
        /// </summary>
        protected ApprovalRuleStepUserCollection(string methodName, params KeyValuePair<string, object>[] methodParams) : base(methodName, methodParams) { }

        /// <summary>
        /// With no args it returns null before any count check, so ByApprovalRuleStep called with
        /// no arguments does not throw.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                // Arguments given with All or AllValid are ignored, and an empty array is
                // returned.
                case Filter.All:
                    {
                        break;
                    }

                case Filter.AllValid:
                    {
                        break;
                    }

                // Exactly one argument, the step id.
                case Filter.ByApprovalRuleStep:
                    {
                        if (
                            (args.Count() != 1)
                        )
                        {
                            throw new Exception("Wrong number of parameters for query.");
                        }

                        methodParams.Add(new KeyValuePair<string, object>(SearchArgs.APPROVAL_RULE_STEP_ID, args[0]));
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
            ByApprovalRuleStep
        }

        internal struct SearchArgs
        {
            /// <summary>
            /// The approval rule step identifier
            /// </summary>
            public const string APPROVAL_RULE_STEP_ID = "ApprovalRuleStepId";
        }
    }
}
