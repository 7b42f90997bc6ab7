/*
 * Describes a licence change: the action, the modules added and removed, the total licence count
 * and the new status settings.
 */
using VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data;
using System;
using System.Collections.Generic;

namespace VelneNix.Shared.ServiceLayer.Entities.API
{
    public class ShLicenceChangeRequest
    {
        public ChangeAction Action { get; set; }
        
        public List<ShModule> AddedModules { get; set; }
        
        public List<ShModule> RemovedModules { get; set; }
        
        public Int32 TotalNumberOfLicences { get; set; }
        
        /// <summary>
        /// Uses the API-side type, which a ShLicenceStatusSettings converts to implicitly.
        /// </summary>
        public ShApiApplicationLicenceStatusSettings LicenceStatusSettings { get; set; }
        
        /// <summary>
        /// Kill, Change and Renew; nothing in this class checks which of the other fields each
        /// action needs.
        /// </summary>
        public enum ChangeAction
        {
            Kill,
            Change,
            Renew
        }
    }
}
