/*
 * Implements the same audit interface by writing one info-level log line instead of storing an
 * entry. It returns true unless the logger throws, in which case the exception is logged and false
 * returned.
 */
using VelneNix.Shared.BusinessLayer.Audit.Enumeration;
using VelneNix.Shared.BusinessLayer.Audit.Interfaces;
using VelneNix.Shared.BusinessLayer.Audit.Managers.Values;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Principals;
using System;

namespace VelneNix.Shared.BusinessLayer.Audit.Managers
{
    public class LogAuditTrailManager : IAuditTrailManager
    {
        #region Properties

        public IAuditTrailValueManager ValueManager { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Defaults to AuditTrailDefaultValueManager, as AuditTrailManager does.
        /// </summary>
        public LogAuditTrailManager() : this(new AuditTrailDefaultValueManager())
        {
        }

        public LogAuditTrailManager(IAuditTrailValueManager valueManager)
        {
            this.ValueManager = valueManager;
        }

        #endregion

        #region Mandatory Executions

        public bool Audit(PersistentEntity persistentEntity, AuditableAction action)
        {
            try
            {
                // Produces text like "Update - <entity text>". Unlike AuditTrailManager, Delete
                // still asks ValueManager for the text, and empty Updates are logged too.
                StaticProxy.Logger.LogInfo($"{action.ToString()} - {this.ValueManager.ToString(persistentEntity)}");

                return (true);
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);

                return (false);
            }
        }

        public bool Audit(PersistentEntity persistentEntity, string auditMessage, AuditableAction action)
        {
            try
            {
                // The message comes first, then the entity text: "Comment - <message>, <entity
                // text>".
                StaticProxy.Logger.LogInfo($"{action.ToString()} - {auditMessage}, {this.ValueManager.ToString(persistentEntity)}");

                return (true);
            }
            catch (Exception ex)
            {
                StaticProxy.Logger.Log(ex);

                return (false);
            }
        }

        #endregion
    }
}
