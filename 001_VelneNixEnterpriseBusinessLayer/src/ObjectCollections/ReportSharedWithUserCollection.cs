/*
 * Builds ReportSharedWithUser collections loaded in full or for one report.
 * ConvertIntoMethodParams turns positional arguments into named pairs for the
 * PersistentEntityCollection base, and the public constructor then sets the matching LoadMethod
 * string. The protected constructors bypass that mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Entities.Base;

using VelneNix.Enterprise.BusinessLayer;
using VelneNix.Enterprise.BusinessLayer.Objects;

namespace VelneNix.Enterprise.BusinessLayer.ObjectCollections {
    public class ReportSharedWithUserCollection: PersistentEntityCollection<ReportSharedWithUser> {
        public enum Filter { All, ByReport };

        public ReportSharedWithUserCollection()
            : base() {
            this.LoadMethod = "All";
        }

        public ReportSharedWithUserCollection(ReportSharedWithUserCollection.Filter filter, params object[] args)
            : base(ReportSharedWithUserCollection.ConvertIntoMethodParams(filter, args)) {
            // Runs after the converter, so an exception there prevents LoadMethod from being set.
            // Undeclared filter values load with "All".
            switch (filter) {
                case ReportSharedWithUserCollection.Filter.All:
                    this.LoadMethod = "All";
                    break;
                case ReportSharedWithUserCollection.Filter.ByReport:
                    this.LoadMethod = "ByReport";
                    break;
                default:
                    this.LoadMethod = "All";
                    break;
            }
        }

        protected ReportSharedWithUserCollection(params KeyValuePair<string, object>[] methodParams)
            : base(methodParams) {
        }

        protected ReportSharedWithUserCollection(string methodName, params KeyValuePair<string, object>[] methodParams)
            : base(methodName, methodParams) {
        }

        
        private static KeyValuePair<string, object>[] ConvertIntoMethodParams(ReportSharedWithUserCollection.Filter filter, params object[] args) {
            // No arguments gives null for both filters, so ByReport without an id passes no count
            // check.
            if (args.Count() == 0) {
                return null;
            }

            List<KeyValuePair<string, object>> methodParams = new List<KeyValuePair<string, object>>();

            switch (filter) {
                // All with arguments produces an empty array, not null.
                case ReportSharedWithUserCollection.Filter.All:					
                    break;
                case ReportSharedWithUserCollection.Filter.ByReport:
                    // ByReport requires one argument; for example, (12) yields ReportID = 12.
                    if(args.Count() != 1)
                        throw new Exception("Wrong number of parameters!");
                    methodParams.Add(new KeyValuePair<string, object>("ReportID", args[0]));
                    break;				
            }
            return methodParams.ToArray();
        }

        /// <summary>
        /// The key string here matches the literal the converter writes, so a rename must change
        /// both.
        /// </summary>
        internal struct SearchArgs {
            public const string REPORT_ID = "ReportID";
        }
    }
}
