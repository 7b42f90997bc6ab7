/*
 * Builds a collection of approval rule export rows filtered by application, approval rule object
 * and several optional criteria. The constructor passes its seven arguments through
 * ConvertIntoMethodParams, which turns them into named key/value pairs for the base collection,
 * and then sets LoadMethod to "ByApplicationAndObject". Along with the caller's values, the pairs
 * carry the current UTC time and the whole-hour offset of PcStaticProxy.DefaultTimeZone, both
 * taken when the collection is constructed.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.BusinessLayer.QueryObjects;
using VelneNix.Enterprise.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Enterprise.BusinessLayer.QueryObjectCollections
{
    public class QvApprovalRuleExportByApplicationAndObjectCollection : PersistentEntityCollection<QvApprovalRuleExportByApplicationAndObject>
    {
        #region Inner Classes

        public enum Filter
        {
            ByApplicationAndObject
        }

        /// <summary>
        /// Key names for the parameter pairs handed to the base collection; renaming a constant
        /// here changes the name the loader receives.
        /// </summary>
        internal struct SearchArgs
        {
            // Threshold
            internal const string THRESHOLD = "Threshold";

            // Number of approvers required
            internal const string NUMBER_OF_APPROVERS = "NumberOfApproversRequired";

            // Status
            internal const string STATUS = "Status";

            // Progress Status
            internal const string PROGRESS_STATUS = "ProgressStatus";

            // Department Id
            internal const string DEPARTMENT = "DepartmentId";

            // Rule Id
            internal const string RULE_ID = "RuleId";

            // Archived
            internal const string INCLUDE_ARCHVED = "IncludeArchived";

            // Now date
            internal const string NOW = "Now";

            // Offset
            internal const string OFFSET = "Offset";

            internal const string ISLATESTDEPARTMENT = "IsLatest";

            internal const string APPLICATION_ID = "ApplicationId";

            internal const string APPROVAL_RULE_OBJECT_ID = "ApprovalRuleObjectId";

            internal const string NAME = "Name";

            internal const string APPROVER_ID = "ApproverId";
        }
        #endregion

        /// <summary>
        /// Argument order matters because ConvertIntoMethodParams maps purely by position:
        /// applicationId must come first and approverId seventh. Null nullable arguments are passed
        /// on as null pair values.
        /// </summary>
        public QvApprovalRuleExportByApplicationAndObjectCollection(ApprovalRule.Application applicationId,
            ApprovalRule.ApprovalRuleObject ruleObjectId, decimal? threshold, int? departmentId, string progressStatus,
            string name,
            int? approverId
            ) :
            base(ConvertIntoMethodParams(applicationId, ruleObjectId, threshold, departmentId, progressStatus, name,
                approverId))
        {           
            base.LoadMethod = "ByApplicationAndObject";
        }

        #region Private methods
        /// <summary>
        /// The constructor always supplies seven values, so the seven-argument branch is the one
        /// taken. An empty array returns null, and any other count throws.
        /// </summary>
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(params object[] args)
        {
            if (args.Count() == 0)
                return null;

            List<KeyValuePair<string, object>> results = new List<KeyValuePair<string, object>>();

            // Filter by application 
            if (args.Count() == 7)
            {              

                results.Add(new KeyValuePair<string, object>(SearchArgs.APPLICATION_ID, args[0]));
                results.Add(new KeyValuePair<string, object>(SearchArgs.APPROVAL_RULE_OBJECT_ID, args[1]));
                results.Add(new KeyValuePair<string, object>(SearchArgs.THRESHOLD, args[2]));
                results.Add(new KeyValuePair<string, object>(SearchArgs.DEPARTMENT, args[3]));
                results.Add(new KeyValuePair<string, object>(SearchArgs.PROGRESS_STATUS, args[4]));

                // Offset is the hour part of local minus UTC time. For a zone at UTC+2 it is 2,
                // but for UTC+5:30 .Hours drops the 30 minutes and gives 5, and for UTC-3:30 it
                // gives -3.
                DateTime utcNow = DateTime.UtcNow;
                DateTime dateTimeNow = TimeZoneInfo.ConvertTimeFromUtc(utcNow, PcStaticProxy.DefaultTimeZone);
                // Now is sent in UTC, not local time; the offset travels as its own pair.
                results.Add(new KeyValuePair<string, object>(SearchArgs.NOW, utcNow));
                results.Add(new KeyValuePair<string, object>(SearchArgs.OFFSET, (dateTimeNow - utcNow).Hours));
                // Name and approver id are added after the time values, so the pair order differs
                // from the argument order.
                results.Add(new KeyValuePair<string, object>(SearchArgs.NAME, args[5]));
                results.Add(new KeyValuePair<string, object>(SearchArgs.APPROVER_ID, args[6]));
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
