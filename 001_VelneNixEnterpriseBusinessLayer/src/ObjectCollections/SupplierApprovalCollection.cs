/*
 * Builds a collection of SupplierApproval entities described by a load method name and named
 * parameters. The filter constructor converts loose arguments into pairs through
 * ConvertIntoMethodParams in the base call, then sets LoadMethod to the matching name. The
 * parameterless constructor passes an empty array and sets no LoadMethod. Both supplier filters
 * key the first argument as SupplierId, and BySupplierStepApproved adds an approval rule step id
 * second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities;
using VelneNix.Shared.BusinessLayer.Exceptions;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections
{
    /// <summary>
    /// Collection for SupplierApprovals
    /// </summary>	
    public class SupplierApprovalCollection : PersistentEntityCollection<SupplierApproval>
    {
        #region [ ENUMS ]

        /// <summary>
        /// Enumeration types of filter that can be made on this collection.
        /// </summary>
        public enum Filter
        {
            All,            
            BySupplier,
            BySupplierStepApproved
        }

        #endregion

        #region [ CONSTRUTORES / FINALIZADOR ]

        public SupplierApprovalCollection()
            : base(new KeyValuePair<string, object>[] { })
        { }

        /// <summary>
        /// Example: (Filter.BySupplierStepApproved, 10, 4) gives [("SupplierId", 10),
        /// ("ApprovalRuleStepId", 4)] and LoadMethod "BySupplierStepApproved".
        /// </summary>
        public SupplierApprovalCollection(Filter filter, params object[] args)
            : base(ConvertIntoMethodParams(filter, args))
        {
            switch (filter)
            {
                case Filter.All:
                    LoadMethod = "All";
                    break;

                case Filter.BySupplier:
                    LoadMethod = "BySupplier";
                    break;
                case Filter.BySupplierStepApproved:
                    LoadMethod = "BySupplierStepApproved";
                    break;
                // Reached only for a Filter value outside the declared members.
                default:
                    LoadMethod = "All";
                    break;
            }
        }

        protected SupplierApprovalCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams)
        { }

        protected SupplierApprovalCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams)
        { }

        #endregion

        #region [ METHODS ]

        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(Filter filter, params object[] args)
        {
            // Returns null for an empty argument list before any count check, so a bare BySupplier
            // does not throw. Filter.All with arguments returns an empty array.
            if (args.Count() == 0) return null;

            var methodParams = new List<KeyValuePair<string, object>>();

            switch (filter)
            {
                case Filter.All:
                    break;

                case Filter.BySupplier:
                    // BySupplier accepts exactly one argument; a count mismatch throws a plain
                    // System.Exception.
                    if (args.Count() != 1)
                    {
                        throw new Exception("Wrong number of parameters!");
                    }
                    methodParams.Add(new KeyValuePair<string, object>("SupplierId", args[0]));
                    break;
                case Filter.BySupplierStepApproved:
                    // Exactly two arguments, supplier first and step second. Values pass as given,
                    // so a null stays null rather than becoming DBNull.Value.
                    if (args.Count() != 2)
                    {
                        throw new Exception("Wrong number of parameters for query.");
                    }
                    methodParams.Add(new KeyValuePair<string, object>("SupplierId", args[0]));
                    methodParams.Add(new KeyValuePair<string, object>("ApprovalRuleStepId", args[1]));
                    break;
            }

            return methodParams.ToArray();
        }

        #endregion

        #region [ SUBPROPRIEDADES ]

        internal struct SearchArgs
        {
            internal const string SUPPLIER_ID = "SupplierId";
            internal const string APPROVAL_RULE_STEP_ID = "ApprovalRuleStepId";
        }

        #endregion
    }
}
