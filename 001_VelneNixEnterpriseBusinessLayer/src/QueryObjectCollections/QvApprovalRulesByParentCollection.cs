/*
 * Builds a collection of approval rules for one parent rule id. The constructor wraps the id as a
 * single "parentRuleId" pair for the base collection and sets LoadMethod to "ByParent".
 */
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvApprovalRulesByParentCollection : PersistentEntityCollection<QvApprovalRule>
    {
        #region Inner Classes

        public enum Filter
        {
            ByParent
        }

        internal struct SearchArgs
        {
            // Parent Rule ID
            internal const string PARENT_RULE_ID = "parentRuleId";
        }
        #endregion

        public QvApprovalRulesByParentCollection(int parentRuleId) :
           base(ConvertIntoMethodParams(parentRuleId))
        {          
            base.LoadMethod = "ByParent";
        }
        
        #region Private Methods
        /// <summary>
        /// The constructor always passes exactly one value, so one pair is produced. An empty array
        /// would return null, and more than one value throws.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
        {
            if (args.Count() == 0)
                return null;

            List<KeyValuePair<string, object>> results = new List<KeyValuePair<string, object>>();

            // Filter by parent 
            if (args.Count() == 1)
            {               

                // This key is lower camel case, unlike the keys of the other collections.
                results.Add(new KeyValuePair<string, object>(SearchArgs.PARENT_RULE_ID, args[0]));
            }
            else
            {
                throw new Exception("Wrong number of parameters!");
            }
            return results.ToArray();
        }
        #endregion
    }
}
