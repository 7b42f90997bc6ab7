/*
 * Builds ReportColumn collections loaded in full, valid-only, or for one report. Positional
 * arguments pass through ConvertIntoMethodParams into named pairs for the
 * PersistentEntityCollection base, and the public constructor then sets the LoadMethod string for
 * the filter. The protected constructors take prepared pairs directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities.Base;

using VelneNix.Enterprise.BusinessLayer;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections {
    public class ReportColumnCollection: PersistentEntityCollection<ReportColumn> {
        public enum Filter { All, AllValid, ByReport };

        public ReportColumnCollection()
            : base() {
            this.LoadMethod = "All";
        }

        public ReportColumnCollection(ReportColumnCollection.Filter filter, params object[] args)
            : base(ReportColumnCollection.ConvertIntoMethodParams(filter, args)) {
            // Runs after the base constructor, so an argument count error aborts construction
            // first. Values outside the enum fall back to "All".
            switch (filter) {
                case ReportColumnCollection.Filter.All:
                    this.LoadMethod = "All";
                    break;
                case ReportColumnCollection.Filter.AllValid:
                    this.LoadMethod = "AllValid";
                    break;
                case ReportColumnCollection.Filter.ByReport:
                    this.LoadMethod = "ByReport";
                    break;
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        protected ReportColumnCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams) {
        }

        protected ReportColumnCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams) {
        }
        
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(ReportColumnCollection.Filter filter, params object[] args) {
            // No arguments gives null for every filter, so ByReport called bare skips its count
            // check.
            if (args.Count() == 0) {
                return null;
            }

            List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();

            switch (filter) {
                // All and AllValid accept but ignore arguments and yield an empty array.
                case ReportColumnCollection.Filter.All:					
                    break;
                case ReportColumnCollection.Filter.AllValid:					
                    break;
                case ReportColumnCollection.Filter.ByReport:
                    // ByReport needs exactly one argument, the report id, stored under "ReportID"
                    // unchanged; a null is not converted to DBNull.
                    if(args.Count() != 1) 
                        throw new Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>("ReportID", args[0]));
                    break;
            }
            return methodParams.ToArray();
        }

        /// <summary>
        /// The key string here must match the literal the converter writes.
        /// </summary>
        internal struct SearchArgs {
            public const string REPORT_ID = "ReportID";
        }
    }
}
